/*
 * Builds and animates a deformable character body. Two 13 by 13 grid meshes cut from one texture
 * atlas make the body, and eye, brow and mouth atlas sprites hang beneath it as children. create
 * or init sets up the meshes, the sprites and a table of target shapes (jb_composit forms); after
 * that, explore is meant to run once per frame. explore steers rotation from the owning
 * trintakle's tentacle connections, advances the current cmpr_anim, blends the working form fcom_c
 * toward fcom_n (mixed with fcom_s by fsi_k), rebuilds every vertex through pnt_by_pcm and eases
 * the face sprites toward the blended values. Animations start only through make_animation, which
 * can refuse, while FixedUpdate separately springs the top mesh back over the bottom one.
 */
using System;
using UnityEngine;


#pragma warning disable 109
/// <summary>
/// Nearly all fields are filled by init, init_forms and init_compress, and the explore_* steps pass
/// state to each other through fields such as fcom_n, fcom_s, fsi_k, scl_r and scl_h, which later
/// steps in the same frame read. The order inside explore therefore matters.
/// </summary>
[Serializable]
public class jujube_body : MonoBehaviour
{
	/// <summary>
	/// Owning trintakle, possibly null. With null, init starts in a_free instead of a_show and
	/// explore skips explore_pose_animator. The a_smile, pulls and teleport branches read it
	/// directly, so they expect it to be set.
	/// </summary>
	public trintakle trin;
	
	/// <summary>
	/// Receives the force pulses of a_pulls1 and a_pulls2. explore_anim_eyes reads its velocity
	/// while it is not kinematic.
	/// </summary>
	public Rigidbody prigid;
	
	/// <summary>
	/// Parent of the bottom mesh at local z -0.1. SetVisible parks it at z 999 to hide it.
	/// </summary>
	public Transform tf_bot;
	
	/// <summary>
	/// Parent of the top mesh at local z -0.3, 0.2 nearer along -z than the bottom form. It carries
	/// r_top and the whole face sprite tree.
	/// </summary>
	public Transform tf_top;
	
	public Mesh mesh_b;
	
	public Mesh mesh_t;
	
	/// <summary>
	/// Vertex buffers of sg_xc*sg_yc = 169 entries, indexed r + 13*c with r running along x and c
	/// along y. explore_form rewrites every entry each frame and reassigns the buffer to its mesh.
	/// </summary>
	public Vector3[] vls_b;
	
	public Vector3[] vls_t;

    /// <summary>
    /// Parent of every face sprite, a child of the top form. Its local y follows the form's eys_h,
    /// and explore_pose_animator turns its world rotation separately from the body.
    /// </summary>
    public atlas atl_eyegray;
	
	public atlas atl_leye;
	
	public atlas atl_reye;
	
	public atlas atl_leyb;
	
	public atlas atl_reyb;
	
	public atlas atl_lbrow;
	
	public atlas atl_rbrow;
	
	public atlas atl_mounth;

    /// <summary>
    /// Index 0 is the normal mouth sheet; index 1 is the food sheet, which only a_candy switches
    /// to.
    /// </summary>
    public UnityEngine.Texture2D[] tex_mounth;
	
	/// <summary>
	/// Rigidbodies added to atl_leyb and atl_reyb with Unity's default settings, so gravity acts on
	/// them. explore_anim_eyes clamps them to an ellipse around each eye every frame, and make_dead
	/// makes them kinematic.
	/// </summary>
	public Rigidbody rb_leyb;
	
	public Rigidbody rb_reyb;
	
	public float rby_k;
	
	public atlas atl_ded_body;
	
	public atlas atl_ded_elcity;
	
	public TrailRenderer trtrace;
	
	/// <summary>
	/// Form table built by init_compress, 24 entries. A group's forms occupy jbcom_first[g] up to
	/// jbcom_first[g] + jbcom_cnt[g] - 1.
	/// </summary>
	public jb_composit[] jbcoms;
	
	public int[] jbcom_first;
	
	public int[] jbcom_cnt;
	
	/// <summary>
	/// Pixel sizes of the two atlas cutouts. explore_form multiplies the normalized point from
	/// pnt_by_pcm by these and by fscl.
	/// </summary>
	public Vector2 bot_sz;
	
	public Vector2 top_sz;
	
	/// <summary>
	/// Half extents in world units of each cutout shrunk by 34 pixels (32 vertically for the top).
	/// For the bottom that is (163, 177) * 0.5 * fscl.
	/// </summary>
	public Vector2 abot_sz;
	
	public Vector2 atop_sz;
	
	public Vector2 acrn_sz;
	
	/// <summary>
	/// Gravity-free rigidbody on the top form. FixedUpdate pulls it back over the bottom form, so
	/// the top layer lags and settles.
	/// </summary>
	public Rigidbody r_top;
	
	public particler pcr_pot;
	
	public particler pcr_trc;
	
	/// <summary>
	/// Particle timer shared by the free and tensed3 poses. It is reset to a small negative random
	/// value after each spawn.
	/// </summary>
	public float pot_tm;
	
	/// <summary>
	/// Body scale set by SetScale, also used to size the trail in the teleport and free branches.
	/// </summary>
	public float g_scl;
	
	/// <summary>
	/// Overall x and y scale used at the end of pnt_by_pcm. explore resets it to (1, 1) each frame,
	/// then show, bubble, breathing and fear modify it in that frame.
	/// </summary>
	public Vector2 scl_r;
	
	/// <summary>
	/// Per-frame bulge offsets added in pnt_by_pcm. x and z shift the sideways bulge at the xk 0
	/// and xk 1 ends (z is subtracted); y and w do the same for the vertical bulge at the yk 0 and
	/// yk 1 ends. Setting z = -x, as both writers do, moves the whole sideways bulge by x.
	/// </summary>
	public Vector4 scl_h;
	
	public bool is_visible;
	
	/// <summary>
	/// World units per atlas pixel: 0.03125 * 0.25 * entity.gscl. With gscl 1 that is 1/128, so the
	/// 197-pixel bottom form spans about 1.54 units.
	/// </summary>
	public float fscl;
	
	/// <summary>
	/// Working form, a separate object created in init_compress. setfrom and lerp_vh change it in
	/// place, and the mesh and face read only from it.
	/// </summary>
	public jb_composit fcom_c;
	
	/// <summary>
	/// Target form for this frame, usually reassigned from jbcoms by the current pose or animation
	/// before explore_form blends toward it.
	/// </summary>
	public jb_composit fcom_n;
	
	/// <summary>
	/// Secondary form handed with fsi_k to lerp_vh. It keeps its last value until an animation
	/// branch sets it again.
	/// </summary>
	public jb_composit fcom_s;

    [NonSerialized]
	public static int sg_xc = 13;

    [NonSerialized]
	public static int sg_yc = 13;
	
	/// <summary>
	/// Weight passed to lerp_vh with fcom_s. explore_pose_animator zeroes it each frame while trin
	/// is alive, and the teleport, smile and stretch branches then set it.
	/// </summary>
	public float fsi_k;
	
	/// <summary>
	/// Pose chosen from the number of connected tentacles. explore_anim_free picks forms and moods
	/// from it.
	/// </summary>
	public j_pose c_pose;
	
	/// <summary>
	/// trin's velocity. With one or two connections it is re-expressed relative to the pin
	/// direction; tensed1 reads it for the bounce bubble and the sideways bulge.
	/// </summary>
	public Vector2 pvel;
	
	/// <summary>
	/// Target heading in radians. π/2 means upright, because the body's z angle is rta in degrees
	/// minus 90.
	/// </summary>
	public float rta;
	
	/// <summary>
	/// Heading in radians that a_batut applies as the z rotation each frame.
	/// </summary>
	public float pdir;
	
	public cmpr_anim c_anm;
	
	/// <summary>
	/// Seconds since the current animation started. make_animation resets it; death animations park
	/// it at -100 to stop further work.
	/// </summary>
	public float atm;
	
	/// <summary>
	/// Mood timer. It stays negative while waiting and reaching 0 triggers a mood pick in
	/// explore_anim_free.
	/// </summary>
	public float tm_wait;
	
	/// <summary>
	/// Alternates between 0 and 1 each time the free pose is entered, choosing between the two
	/// forms of group 1.
	/// </summary>
	public int flightform;
	
	/// <summary>
	/// Positive: seconds until the next blink. Negative: time left with the eyes closed. SetVisible
	/// leaves the atl_leyb sprites alone while it is not positive.
	/// </summary>
	public float blink_tm;
	
	/// <summary>
	/// is_brow_arr is requested anew each frame; is_brow_arr1 remembers the applied state, so the
	/// anchors are changed only on a transition.
	/// </summary>
	public bool is_brow_arr;
	
	public bool is_brow_arr1;
	
	/// <summary>
	/// Velocity push waiting for the eye sprites. An x value of -999 marks it empty.
	/// </summary>
	public Vector2 mdf_ldv;
	
	public Vector2 mdf_rdv;
	
	/// <summary>
	/// Peak upward pvel.y seen while tensed, used to size the bubble once the bounce turns. It is
	/// -1 after a bubble fires.
	/// </summary>
	public float bub_bx_hv;
	
	public float an_bbl_pw;
	
	public float an_bbl_fq;
	
	/// <summary>
	/// atm_bbl0 is the bubble's full length and atm_bbl the time left; the squash fades as their
	/// ratio falls.
	/// </summary>
	public float atm_bbl0;
	
	public float atm_bbl;
	
	/// <summary>
	/// Unit vector perpendicular to the line between the two pins, set when a_pulls2 starts and
	/// used as its force direction.
	/// </summary>
	public Vector2 t2bbl_o;
	
	/// <summary>
	/// Breathing cycle length (1.9 s) and amplitude (0.034); setting brth_h to 0 turns breathing
	/// off.
	/// </summary>
	public float breathe_t0;
	
	public float brth_t;
	
	public float brth_h;
	
	public float wch_tm;
	
	/// <summary>
	/// Entity the fear and hungry faces look at, set when those animations start.
	/// </summary>
	public entity wch_aim;
	
	public int wch_cnd;
	
	/// <summary>
	/// Freezes the blended shape. While it is set, explore_form copies dbg_fcm_v and dbg_fcm_h into
	/// fcom_c instead of the reverse, and explore_face stops easing.
	/// </summary>
	public bool is_dbg_lockform;
	
	public Vector2[] dbg_fcm_v;
	
	public Vector2[] dbg_fcm_h;
	
	/// <summary>
	/// Forces fcom_n to jbcoms[dbg_setform] each frame before blending; dbg_setform is a raw table
	/// index (0..23).
	/// </summary>
	public bool is_dbg_setform;
	
	public int dbg_setform;

    /// <summary>
    /// When set, neither make_immediateform nor explore_face writes positions for atl_leyb and
    /// atl_reyb, so only their rigidbodies and the ellipse clamp move them.
    /// </summary>
    public bool is_stoneeye;
	
	/// <summary>
	/// Factory for a body parented under _trin, or at the root when _trin is null.
	/// </summary>
	public static jujube_body create(trintakle _trin)
	{
		GameObject go = new GameObject();

        go.name = "jujube body";
		if (_trin)
		{
			go.transform.parent = _trin.transform;
		}
		go.transform.localPosition = new Vector3(0, 0, 0);
		jujube_body body = (jujube_body) go.AddComponent(typeof(jujube_body));

        // trin must be set before init, because init chooses a_show or a_free from it.
        body.trin = _trin;
		body.init();
		return body;
	}
	
	/// <summary>
	/// Moves f0 toward f1 by at most dl without overshooting. For example, fmf(0.9, 1, 0.3) gives 1
	/// and fmf(5, 1, 0.3) gives 4.7.
	/// </summary>
	public static float fmf(float f0, float f1, float dl)
	{
		if (f0 < f1)
		{
			f0 += dl;
			if (f0 > f1)
				f0 = f1;
		}
		else if (f0 > f1)
		{
			f0 -= dl;
			if (f0 < f1)
				f0 = f1;
		}
		return f0;
	}
	
	/// <summary>
	/// Steps angle a0 toward a1 by dl degrees along the shorter way. a1 is first wrapped to
	/// -180..180, and a0 is unwrapped to within 180 of it. Example: a localEulerAngles value of 350
	/// toward -10 becomes -10 after one subtraction of 360, instead of turning back through 180.
	/// </summary>
	public static float ama(float a0, float a1, float dl)
	{
		while (a1 < - 180)
			a1 += 360;
		
		while (a1 > 180)
			a1 -= 360;
		
		if (a0 < a1)
		{
			while (a0 < a1 - 180)
				a0 += 360;
			
			a0 += dl;
			if (a0 > a1)
				a0 = a1;
		}
		else if (a0 > a1)
		{
			while (a0 > a1 + 180)
				a0 -= 360;
			
			a0 -= dl;
			if (a0 < a1)
				a0 = a1;
		}
		return a0;
	}
	
	/// <summary>
	/// Per-component version of fmf, so x and y each advance by up to dl. The step is not a
	/// distance along the line between the points.
	/// </summary>
	public static Vector2 vmv(Vector2 v0, Vector2 v1, float dl)
	{
		if (v0.x < v1.x)
		{
			v0.x = v0.x + dl;
			if (v0.x > v1.x)
				v0.x = v1.x;
		}
		else if (v0.x > v1.x)
		{
			v0.x = v0.x - dl;
			if (v0.x < v1.x)
				v0.x = v1.x;
		}
		
		if (v0.y < v1.y)
		{
			v0.y = v0.y + dl;
			if (v0.y > v1.y)
				v0.y = v1.y;
		}
		else if (v0.y > v1.y)
		{
			v0.y = v0.y - dl;
			if (v0.y < v1.y)
				v0.y = v1.y;
		}
		return v0;
	}
	
	/// <summary>
	/// Linear blend taking a fraction dk of the remaining gap per call. With the 0.28 used in
	/// explore_face, two calls close 1 - 0.72² ≈ 48% of it.
	/// </summary>
	public static Vector2 vmmv(Vector2 v0, Vector2 v1, float dk)
	{
		v0 = v0 * (1f - dk) + v1 * dk;
		return v0;
	}

    /// <summary>
    /// Piecewise-linear remap that sends 0 to 0, fk to 0.5 and 1 to 1. For example, fsh(0.21, 0.42)
    /// = 0.25 and fsh(0.71, 0.42) = 0.75. It moves where a sine of it times π peaks.
    /// </summary>
    public static float fsh(float fl, float fk)
	{
		if (fl < fk)
		{
			fl = fl / fk * 0.5f;
		}
		else
		{
			fl = 0.5f + (fl - fk) / (1f - fk) * 0.5f;
		}
		return fl;
	}

    /// <summary>
    /// Maps a grid coordinate (xk, yk in 0..1) to a point of the deformed shape. The corners cmp_v
    /// are blended bilinearly and halved, so corners at ±1 reproduce the undeformed grid of
    /// init_forms. The bulges from cmp_h are then added, and scl_r scales the result.
    /// </summary>
    public virtual Vector2 pnt_by_pcm(float xk, float yk) 
	{
		float fcy0 = 1f - xk;
		float fcy1 = 1f - yk;
		Vector2[] aptr4 = fcom_c.cmp_v;
		Vector2[] aptr5 = fcom_c.cmp_h;
		// Horizontal bulge, blended between the left and right edge values by xk. The sine of
		// fsh(yk, hpk) is 0 at yk 0 and 1, so the top and bottom rows never get pushed sideways.
		float fch3 = (aptr5[0].x + scl_h.x) * fcy0 + (aptr5[2].x - scl_h.z) * xk;
		// Vertical bulge, blended by yk between cmp_h[3] and cmp_h[1], with the peak set by vpk
		// along x.
		float fch4 = (aptr5[3].x + scl_h.y) * fcy1 + (aptr5[1].x - scl_h.w) * yk;
		// The y of each cmp_h entry is where along the other axis the bulge peaks: the sine
		// reaches 1 where fsh returns 0.5, that is, at yk = hpk or xk = vpk.
		float hpk = aptr5[0].y * fcy0 + aptr5[2].y * xk;
		float vpk = aptr5[3].y * fcy1 + aptr5[1].y * yk;
		float hbulge = Mathf.Sin(fsh(yk, hpk) * Mathf.PI) * fch3;
		float vbulge = Mathf.Sin(fsh(xk, vpk) * Mathf.PI) * fch4;
		// cmp_v[0] and cmp_v[3] are the yk 0 corners at xk 0 and 1; cmp_v[1] and cmp_v[2] are the
		// yk 1 corners.
		Vector2 edge_b = aptr4[0] * fcy0 + aptr4[3] * xk;
		Vector2 edge_t = aptr4[1] * fcy0 + aptr4[2] * xk;
		Vector2 pnt = (edge_b * fcy1 + edge_t * yk) * 0.5f + new Vector2(hbulge, vbulge);
		return new Vector2(pnt.x * scl_r.x, pnt.y * scl_r.y);
	}
	
	/// <summary>
	/// Setup order matters. init_forms creates the meshes and sprites, and init_compress creates
	/// jbcoms and fcom_c; both must exist before fcom_n, fcom_s and make_animation are used, since
	/// make_animation snaps the face and sets the mouth atlas.
	/// </summary>
	public virtual void init()
	{
		is_visible = true;
		g_scl = 1;
		atm = 0;
		// The first blink comes 1.5 to 3.5 s after creation.
		blink_tm = 1.5f + UnityEngine.Random.value * 2f;
		bot_sz = new Vector2(197, 211);
		top_sz = new Vector2(168, 179);
		float px_k = 0.03125f;
		float spr_scl = 0.25f * entity.gscl;
		// Example: with entity.gscl 1, fscl = 0.03125 * 0.25 = 1/128.
		fscl = px_k * spr_scl;
		breathe_t0 = 1.9f;
		brth_h = 0.034f;
		brth_t = 0;
		c_pose = j_pose.p_static;
		fsi_k = 0;
		dbg_fcm_v = new Vector2[4];
		dbg_fcm_h = new Vector2[4];
		init_forms();
		init_compress();
		fcom_n = jbcoms[jbcom_first[0]];
		fcom_s = jbcoms[jbcom_first[0]];
		if (trin)
		{
			make_animation(cmpr_anim.a_show);
		}
		else
		{
			make_animation(cmpr_anim.a_free);
		}
		// In help mode no particlers or trail are made, so pcr_pot, pcr_trc and trtrace stay null;
		// SetLayer and explore_anim_free check for that.
		if(!world.w.is_helpmode)
		{
        	pcr_pot = particler.create(new Vector3(0, 0, 0), 10, 0, 1000);
	        pcr_pot.transform.parent = transform;
	        pcr_pot.transform.localPosition = new Vector3(0, 0, -3);
	        pcr_trc = particler.create(new Vector3(0, 0, 0), 11, 0, 1000);
	        pcr_trc.transform.parent = transform;
	        pcr_trc.transform.localPosition = new Vector3(0, 0, 1);
	        UnityEngine.GameObject trace_go =
	            (UnityEngine.GameObject)
	                GameObject.Instantiate(Resources.Load("objs/_takles/trtrail"));
	        trace_go.name = "rail trace";
	        trace_go.transform.parent = this.transform;
	        trace_go.transform.localPosition = new Vector3(0, 0, 0.4f);
	        trtrace = (TrailRenderer) trace_go.GetComponent(typeof(TrailRenderer));
		}
	}
	
	/// <summary>
	/// Builds the two textured grid meshes and every face sprite. The bottom and top forms sample
	/// different regions of the same atlas texture and share the shader choice, and the face tree
	/// hangs under the top form.
	/// </summary>
	public virtual void init_forms()
	{
		int r;
		int c;
		int i;
		float v;
		float u;
		Vector2 bt_ofs = new Vector2(0, 211);
		Vector2 tp_ofs = new Vector2(344, 179);
		int cl_xc = sg_xc - 1;
		float tx_sz = 512;
		GameObject gox = new GameObject();
		gox.name = "bottom form";
		tf_bot = gox.transform;
		tf_bot.parent = transform;
		tf_bot.localPosition = new Vector3(0, 0, -0.1f);

        // On PVR texture packs the alpha comes from a separate mask texture, so a mask shader is
        // used and both materials get _Mask as well as _MainTex.
        string tex_n = world.w.is_helpmode ? "char_atl_training" : "char_atl";
        Texture2D txmain = texpack.tex4name(tex_n);
        Texture2D mask_txmain = null;
        Shader sh_add_a = null;
        if (!texpack.is_pvr)
        {
        	sh_add_a = Shader.Find("Added/SimpleAlpha" + (world.w.is_helpmode ? "" : "0"));
        }
        else
        {
        	mask_txmain = texpack.a_tex4name(tex_n);
        	sh_add_a = Shader.Find("Castom/AlfaMask" + (world.w.is_helpmode ? "_col" : ""));
        }
        MeshRenderer mr_b = (MeshRenderer) gox.AddComponent(typeof(MeshRenderer));
        mr_b.castShadows = false;
        mr_b.receiveShadows = false;
        mr_b.material = new Material(sh_add_a);
        mr_b.material.SetTexture("_MainTex", txmain);
        if (mask_txmain)
        {
        	mr_b.material.SetTexture("_Mask", mask_txmain);
        }
        mesh_b = new Mesh();
        ((MeshFilter) gox.AddComponent(typeof(MeshFilter))).mesh = mesh_b;
        abot_sz = new Vector2(bot_sz.x - 34, bot_sz.y - 34) * 0.5f * fscl;
        vls_b = new Vector3[sg_xc * sg_yc];
        Vector2[] uvs_b = new Vector2[sg_xc * sg_yc];
        int[] tris_b = new int[(sg_xc - 1) * (sg_yc - 1) * 6];
        for (r = 0; r < sg_xc; r++)
        {
            for (c = 0; c < sg_yc; c++)
            {
                i = r + sg_xc * c;
                // v and u run 0..1 across the grid. Vertices are centered on the origin, and the
                // UVs cut a 197×211 pixel block at the left of the top rows of a 512 texture. For
                // r = 12, c = 12 that gives UV (197/512, 1).
                v = (0 + r) / (-1f + sg_xc);
                u = (0 + c) / (-1f + sg_yc);
                vls_b[i] = new Vector2(bot_sz.x * (v - 0.5f), bot_sz.y * (u - 0.5f)) * fscl;
                uvs_b[i] = new Vector2((bt_ofs.x + bot_sz.x * v) / tx_sz,
                    (tx_sz - bt_ofs.y + bot_sz.y * u) / tx_sz);
            }
        }
        // Two triangles per cell, 12*12*6 = 864 indices. cl_xc is the cell count per row, so the
        // cell at (r, c) starts at (r + 12c)*6.
        r = 0;
        while (r < cl_xc)
        {
            c = 0;
            while (c < sg_yc - 1)
            {
                int tri_idx = (r + c * cl_xc) * 6;
                i = r + c * sg_xc;
                tris_b[tri_idx + 0] = i;
                // i + sg_xc is the vertex one step along c, so each cell becomes triangles (i,
                // i+13, i+14) and (i, i+14, i+1). Cell (0, 0) gives (0, 13, 14) and (0, 14, 1).
                tris_b[tri_idx + 1] = i + sg_xc;
                tris_b[tri_idx + 2] = i + sg_xc + 1;
                tris_b[tri_idx + 3] = i;
                tris_b[tri_idx + 4] = i + sg_xc + 1;
                tris_b[tri_idx + 5] = i + 1;
                c++;
            }

            r++;
        }
        mesh_b.vertices = vls_b;
        mesh_b.uv = uvs_b;
        mesh_b.triangles = tris_b;
        GameObject gox2 = new GameObject();
        gox2.name = "top form";
        tf_top = gox2.transform;
        tf_top.parent = transform;
        tf_top.localPosition = new Vector3(0, 0, -0.3f);
        MeshRenderer mr_t = (MeshRenderer) gox2.AddComponent(typeof(MeshRenderer));
        mr_t.castShadows = false;
        mr_t.receiveShadows = false;
        mr_t.material = new Material(sh_add_a);
        mr_t.material.SetTexture("_MainTex", txmain);
        if (mask_txmain)
        {
        	mr_t.material.SetTexture("_Mask", mask_txmain);
        }
        mesh_t = new Mesh();
        ((MeshFilter) gox2.AddComponent(typeof(MeshFilter))).mesh = mesh_t;
        atop_sz = new Vector2(top_sz.x - 36, top_sz.y - 32) * 0.5f * fscl;
        vls_t = new Vector3[sg_xc * sg_yc];
        Vector2[] uvs_t = new Vector2[sg_xc * sg_yc];
        int[] tris_t = new int[(sg_xc - 1) * (sg_yc - 1) * 6];
        for (r = 0; r < sg_xc; r++)
        {
            for (c = 0; c < sg_yc; c++)
            {
                i = r + sg_xc * c;
                v = (0 + r) / (-1f + sg_xc);
                u = (0 + c) / (-1f + sg_yc);
                // Same grid for the top form. Its UVs span x from 344/512 to 512/512 and the top
                // 179 pixel rows.
                vls_t[i] = new Vector2(top_sz.x * (v - 0.5f), top_sz.y * (u - 0.5f)) * fscl;
                uvs_t[i] = new Vector2((tp_ofs.x + top_sz.x * v) / tx_sz,
                    (tx_sz - tp_ofs.y + top_sz.y * u) / tx_sz);
            }
        }
        r = 0;
        while (r < cl_xc)
        {
            c = 0;
            while (c < sg_yc - 1)
            {
                int tri_idx = (r + c * cl_xc) * 6;
                i = r + c * sg_xc;
                tris_t[tri_idx + 0] = i;
                tris_t[tri_idx + 1] = i + sg_xc;
                tris_t[tri_idx + 2] = i + sg_xc + 1;
                tris_t[tri_idx + 3] = i;
                tris_t[tri_idx + 4] = i + sg_xc + 1;
                tris_t[tri_idx + 5] = i + 1;
                c++;
            }

            r++;
        }
        mesh_t.vertices = vls_t;
        mesh_t.uv = uvs_t;
        mesh_t.triangles = tris_t;
        // The top form's rigidbody has gravity off, so only FixedUpdate's spring and whatever
        // moves the parent displace it.
        r_top = (Rigidbody) gox2.AddComponent(typeof(Rigidbody));
        r_top.useGravity = false;
        atl_eyegray = atlas.create(gox2.transform, new Vector3(0, 0, 0), null, 1);
        atl_eyegray.make_atlasset(0, new Vector2(197, 112), new Vector2(1, 1), new Vector2(1, 1), new Vector2(0, 0));
        atl_eyegray.SetScale(0.25f * entity.gscl);
        atl_eyegray.transform.localPosition = new Vector3(0, 0.1f, -0.1f);
        // The right-side sprites are copies of the left ones, mirrored by an x scale of -1, except
        // atl_reyb, which is not mirrored.
        atl_leye = atlas.create(atl_eyegray.transform, new Vector3(0, 0, 0), txmain, 2);
        atl_leye.Set2tex_alpha(mask_txmain);
        if (world.w.is_helpmode)
        {
        	atl_leye.SetColorizedShader();
        }
        atl_leye.make_atlasset(0, new Vector2(243, 220), new Vector2(74, 100), new Vector2(1, 1), new Vector2(37, 50));
        atl_leye.make_atlasset(1, new Vector2(438, 279), new Vector2(74, 100), new Vector2(1, 1), new Vector2(37, 50));
        atl_leye.SetScale(0.25f * entity.gscl);
        atl_reye = atlas.copy_from(atl_leye);
        atl_leye.transform.localPosition = new Vector3(-0.35f, -0.07f, -0.1f);
        atl_reye.transform.localPosition = new Vector3(0.35f, -0.07f, -0.1f);
        atl_reye.transform.localScale = new Vector3(-1, 1, 1);
        atl_leyb = atlas.create(atl_eyegray.transform, new Vector3(0, 0, 0), txmain, 1);
        atl_leyb.Set2tex_alpha(mask_txmain);
        if (world.w.is_helpmode)
        {
        	atl_leyb.SetColorizedShader();
        }
        atl_leyb.make_atlasset(0, new Vector2(197, 166), new Vector2(46, 46), new Vector2(1, 1), new Vector2(23, 23));
        atl_leyb.SetScale(0.25f * entity.gscl);
        atl_reyb = atlas.copy_from(atl_leyb);
        atl_leyb.transform.localPosition = new Vector3(-0.35f, -0.15f, -0.2f);
        // These rigidbodies keep default gravity; explore_anim_eyes keeps them inside the eye
        // ellipses.
        rb_leyb = (Rigidbody) atl_leyb.gameObject.AddComponent(typeof(Rigidbody));
        atl_reyb.transform.localPosition = new Vector3(0.35f, -0.15f, -0.2f);
        rb_reyb = (Rigidbody) atl_reyb.gameObject.AddComponent(typeof(Rigidbody));
        atl_lbrow = atlas.create(atl_eyegray.transform, new Vector3(0, 0, 0), txmain, 1);
        atl_lbrow.Set2tex_alpha(mask_txmain);
        if (world.w.is_helpmode)
        {
        	atl_lbrow.SetColorizedShader();
        }
        atl_lbrow.make_atlasset(0, new Vector2(344, 206), new Vector2(60, 27), new Vector2(1, 1), new Vector2(30, 13));
        atl_lbrow.SetScale(0.25f * entity.gscl);
        atl_rbrow = atlas.copy_from(atl_lbrow);
        atl_lbrow.transform.localPosition = new Vector3(-0.4f, 0.8f, -0.2f);
        atl_rbrow.transform.localPosition = new Vector3(0.4f, 0.8f, -0.2f);
        atl_rbrow.transform.localScale = new Vector3(-1, 1, 1);
        tex_mounth = new Texture2D[2];
        tex_mounth[0] = texpack.tex4name("mouth_anim_atl");
        tex_mounth[1] = texpack.tex4name("Mouth_anim_food_atl");
        // Mouth atlas sets: 0 for no animation, 1 for hungry, 2 for smile, 3 for fear and 4 for
        // candy. make_animation selects one on each successful start.
        atl_mounth = atlas.create(atl_eyegray.transform, new Vector3(0, 0, 0), tex_mounth[0], 5);
        atl_mounth.make_atlasset(0, new Vector2(0, 0), new Vector2(1, 1), new Vector2(1, 1), new Vector2(1, 1));
        atl_mounth.make_atlasset(1, new Vector2(0, 114), new Vector2(97, 114), new Vector2(10, 3), new Vector2(44, 55));
        atl_mounth.make_atlasset(2, new Vector2(0, 452), new Vector2(127, 90), new Vector2(8, 2), new Vector2(62, 46));
        atl_mounth.make_atlasset(3, new Vector2(0, 647), new Vector2(77, 82), new Vector2(5, 1), new Vector2(38, 38));
        atl_mounth.make_atlasset(4, new Vector2(0, 238), new Vector2(320, 226), new Vector2(3, 3), new Vector2(177, 193));
        atl_mounth.SetScale(0.25f * entity.gscl);
        atl_mounth.transform.localPosition = new Vector3(0, -0.7f, -0.1f);
    }
	
	/// <summary>
	/// Builds the form table. jbcom_cnt holds how many forms each animation owns, and jbcom_first holds
	/// its first index. Running sums give jbcom_first = 0,1,3,4,5,6,7,8,12,... for 24 forms in total, so
	/// group 1 has 2 forms and group 7 has 4.
	/// </summary>
	public virtual void init_compress()
	{
		// Number of form groups. The cases below cover groups 0 to 19.
		int grp_cnt = 20;
		Vector2[] p_v4 = new Vector2[4];
		Vector2[] p_v5 = new Vector2[4];
		Vector2[] p_v6 = new Vector2[4];
		Vector2[] p_v7 = new Vector2[4];
		jbcom_first = new int[grp_cnt];
		jbcom_cnt = new int[grp_cnt];
		int frm_cnt = 0;
		int r;
		for (r = 0; r < grp_cnt; r++)
		{
			switch (r)
			{
				case 0: jbcom_cnt[r] = 1; break;
				case 1: jbcom_cnt[r] = 2; break;
				case 2: jbcom_cnt[r] = 1; break;
				case 3: jbcom_cnt[r] = 1; break;
				case 4: jbcom_cnt[r] = 1; break;
				case 5: jbcom_cnt[r] = 1; break;
				case 6: jbcom_cnt[r] = 1; break;
				case 7: jbcom_cnt[r] = 4; break;
				case 8: jbcom_cnt[r] = 1; break;
				case 9: jbcom_cnt[r] = 1; break;
				case 10: jbcom_cnt[r] = 1; break;
				case 11: jbcom_cnt[r] = 1; break;
				case 12: jbcom_cnt[r] = 1; break;
				case 13: jbcom_cnt[r] = 1; break;
				case 14: jbcom_cnt[r] = 1; break;
				case 15: jbcom_cnt[r] = 1; break;
				case 16: jbcom_cnt[r] = 1; break;
				case 17: jbcom_cnt[r] = 1; break;
				case 18: jbcom_cnt[r] = 1; break;
				case 19: jbcom_cnt[r] = 1; break;
			}
			// jbcom_first has to be filled before it is used as an offset below. Changing one count
			// shifts the start index of every later group.
			jbcom_first[r] = frm_cnt;
			frm_cnt += jbcom_cnt[r];
		}
		jbcoms = new jb_composit[frm_cnt];
		// Every group's first slot defaults to the a_static form. Groups 6, 11 and 12 are not
		// overwritten by the switch and keep it.
		jb_composit static_frm = jb_composit.jb4anim(cmpr_anim.a_static, 0);
		int frm_idx = 0;
		for (r = 0; r < grp_cnt; r++)
		{
			frm_idx = jbcom_first[r];
			jbcoms[frm_idx] = static_frm;
			switch (r)
			{
				case 0:
					// The group number is cast to cmpr_anim, so each group's forms come from the
					// animation with that underlying value; reordering the enum changes which
					// forms a group holds.
					jbcoms[frm_idx] = jb_composit.jb4anim((cmpr_anim) r, 0);
					break;
				case 2:
					jbcoms[frm_idx] = jb_composit.jb4anim((cmpr_anim) r, 0);
					break;
				case 3:
					jbcoms[frm_idx] = jb_composit.jb4anim((cmpr_anim) r, 0);
					break;
				case 4:
					jbcoms[frm_idx] = jb_composit.jb4anim((cmpr_anim) r, 0);
					break;
				case 5:
					jbcoms[frm_idx] = jb_composit.jb4anim((cmpr_anim) r, 0);
					break;
				case 1:
					jbcoms[frm_idx + 0] = jb_composit.jb4anim((cmpr_anim) r, 0);
					jbcoms[frm_idx + 1] = jb_composit.jb4anim((cmpr_anim) r, 1);
					break;
				case 7:
					jbcoms[frm_idx + 0] = jb_composit.jb4anim((cmpr_anim) r, 0);
					jbcoms[frm_idx + 1] = jb_composit.jb4anim((cmpr_anim) r, 1);
					jbcoms[frm_idx + 2] = jb_composit.jb4anim((cmpr_anim) r, 2);
					jbcoms[frm_idx + 3] = jb_composit.jb4anim((cmpr_anim) r, 3);
					break;
				case 8:
					jbcoms[frm_idx] = jb_composit.jb4anim((cmpr_anim) r, 0);
					break;
				case 13:
					jbcoms[frm_idx] = jb_composit.jb4anim((cmpr_anim) r, 0);
					break;
				case 14:
					jbcoms[frm_idx] = jb_composit.jb4anim((cmpr_anim) r, 0);
					break;
				case 15:
					jbcoms[frm_idx] = jb_composit.jb4anim((cmpr_anim) r, 0);
					break;
				case 16:
					jbcoms[frm_idx] = jb_composit.jb4anim((cmpr_anim) r, 0);
					break;
				case 17:
					jbcoms[frm_idx] = jb_composit.jb4anim((cmpr_anim) r, 0);
					break;
				case 18:
					jbcoms[frm_idx] = jb_composit.jb4anim((cmpr_anim) r, 0);
					break;
				case 19:
					jbcoms[frm_idx] = jb_composit.jb4anim((cmpr_anim) r, 0);
					break;
				case 9:
					jbcoms[frm_idx] = jb_composit.jb4anim((cmpr_anim) r, 0);
					break;
				case 10:
					jbcoms[frm_idx] = jb_composit.jb4anim((cmpr_anim) r, 0);
					break;
			}
		}
		Vector2 zerov = new Vector2(0, 0);
		Vector2 ident = new Vector2(1, 1);
		// Two zero vectors, two identity scales and zeros elsewhere, with fresh 4-element cmp
		// arrays that explore_form and the debug copy write into.
		fcom_c = new jb_composit(new Vector2[4],new Vector2[4],0,zerov,ident,zerov,ident,zerov,0,zerov,0,zerov,0,zerov,0);
	}
	
	/// <summary>
	/// Hides by pushing both meshes to z 999 and hiding the face sprites. It acts only when the
	/// state changes, and atl_leyb and atl_reyb are left hidden during a blink so the blink's end
	/// can show them.
	/// </summary>
	public virtual void SetVisible(bool _is)
	{
		if (is_visible != _is)
		{
			is_visible = _is;
			tf_top.localPosition = new Vector3(0, 0, is_visible ? -0.3f : 999);
			tf_bot.localPosition = new Vector3(0, 0, is_visible ? -0.1f : 999);
			atl_eyegray.SetVisible(is_visible);
			atl_leye.SetVisible(is_visible);
			atl_reye.SetVisible(is_visible);
			if (blink_tm > 0)
			{
				atl_leyb.SetVisible(is_visible);
				atl_reyb.SetVisible(is_visible);
			}
			atl_lbrow.SetVisible(is_visible);
			atl_rbrow.SetVisible(is_visible);
		}
	}
	
	/// <summary>
	/// Scales the body in x and y only. The trail width follows, so g_scl 0.5 gives start and end
	/// widths of 1.0 and 0.6.
	/// </summary>
	public virtual void SetScale(float _gscl)
	{
		g_scl = _gscl;
		transform.localScale = new Vector3(g_scl, g_scl, 1);
		trtrace.startWidth = g_scl * 2f;
		trtrace.endWidth = g_scl * 1.2f;
	}
	
	/// <summary>
	/// Replaces the main texture on both meshes and the face sprites. Reading renderer.material
	/// gives each renderer its own material instance.
	/// </summary>
	public virtual void SetTexture(Texture2D _tx)
	{
		tf_bot.renderer.material.mainTexture = _tx;
		tf_top.renderer.material.mainTexture = _tx;
		atl_eyegray.SetTexture(_tx);
		atl_leye.SetTexture(_tx);
		atl_reye.SetTexture(_tx);
		atl_leyb.SetTexture(_tx);
		atl_reyb.SetTexture(_tx);
		atl_lbrow.SetTexture(_tx);
		atl_rbrow.SetTexture(_tx);
	}
	
	/// <summary>
	/// Moves every child renderer to layer _lr. The trail and particlers are touched only outside
	/// help mode, where they exist.
	/// </summary>
	public virtual void SetLayer(int _lr)
	{
		tf_bot.gameObject.layer = _lr;
		tf_top.gameObject.layer = _lr;
		atl_eyegray.gameObject.layer = _lr;
		atl_leye.gameObject.layer = _lr;
		atl_reye.gameObject.layer = _lr;
		atl_leyb.gameObject.layer = _lr;
		atl_reyb.gameObject.layer = _lr;
		atl_lbrow.gameObject.layer = _lr;
		atl_rbrow.gameObject.layer = _lr;
		atl_mounth.gameObject.layer = _lr;
		if (!world.w.is_helpmode) {
			trtrace.gameObject.layer = _lr;
			pcr_pot.prs.gameObject.layer = _lr;
			pcr_trc.prs.gameObject.layer = _lr;
	  }
	}
	
	/// <summary>
	/// Starts animation _nan if its conditions hold and returns whether it did. Only then are c_anm
	/// set, atm zeroed, tm_wait set to -3 (at least 3 s before the next mood) and the mouth atlas
	/// set changed; a refused call changes only what its own case touched.
	/// </summary>
	public virtual bool make_animation(cmpr_anim _nan)
	{
		bool is_make = true;
		Vector2 pos;
		entity aim = null;
		int mth_set = 0;
		switch (_nan)
		{
			case cmpr_anim.a_show:
				// Snaps to the first of group 7's four forms; explore_anim then steps through the
				// others.
				make_immediateform(jbcom_first[7]);
				break;

            case cmpr_anim.a_batut:
                make_immediateform(jbcom_first[8]);
                break;

            case cmpr_anim.a_candy:
				atl_mounth.SetTexture(tex_mounth[1]);
				mth_set = 4;
				break;

            case cmpr_anim.a_smile:
                // Refuses if any tentacle is attached to a wall_circle_h; the loop stops at the
                // first one found.
                jtakle[] takles = trin.takles;
                int takle_cnt = takles.Length;
                int ti = 0;
                while (ti < takle_cnt && is_make !=false)
                {
                    jtakle jt = takles[ti];
                    is_make = !(jt && jt.jt_conne && jt.jt_conne.tp == w_type.wall_circle_h);
                    ti++;
                }
                if (is_make)
                {
                    atl_mounth.SetTexture(tex_mounth[0]);
                    atl_mounth.transform.localScale = new Vector3(1, 1, 1);
                    atl_mounth.transform.localPosition = new Vector3(0.44f, -0.78f, -0.1f);
                    mth_set = 2;
                }
                break;

            case cmpr_anim.a_fear:
				is_make = false;
				pos = transform.position;
				// Needs a nearby danger; without one nothing else changes and false is returned.
				aim = entity.find_neardanger(pos);
				if (aim)
				{
					wch_aim = aim;
					is_make = true;
					atl_mounth.SetTexture(tex_mounth[0]);
					atl_mounth.transform.localScale = new Vector3(1, 1, 1);
					atl_mounth.transform.localPosition = new Vector3(0, -1.09f, -0.1f);
					mth_set = 3;
				}
				break;

            case cmpr_anim.a_hungry:
                is_make = false;
                pos = transform.position;
                aim = entity.find_candy(pos);
                if (aim)
                {
                    wch_aim = aim;
                    is_make = true;
                    Vector2 to_aim = wch_aim.transform.position - transform.position;
                    // World-space angle to the candy. Within 45° (π/4) of +x gives side -1, so the
                    // mouth is mirrored at x -0.5; a candy straight above (π/2) gives side 1 and x
                    // 0.5.
                    float ang = Mathf.Atan2(to_aim.y, to_aim.x);
                    while (ang < - Mathf.PI)
                        ang += 6.2831855f;

                    while (ang > Mathf.PI)
                        ang -= 6.2831855f;

                    float side = Mathf.Abs(ang) >= 0.7853982f ? 1 : -1;
                    atl_mounth.SetTexture(tex_mounth[0]);
                    atl_mounth.transform.localScale = new Vector3(side, 1, 1);
                    atl_mounth.transform.localPosition = new Vector3(side * 0.5f, -0.85f, -0.1f);
                    mth_set = 1;
                }
                break;

            case cmpr_anim.a_spyeyes:
                // Always refused, so picking it in explore_anim_free just waits for another pick.
                is_make = false;
                break;

            case cmpr_anim.a_pulls1:
                is_make = (trin.jt_conn_cnt == 1);
                break;

            case cmpr_anim.a_pulls2:
                is_make = (trin.jt_conn_cnt == 2);
                if (is_make)
                {
                    int pin_n = 0;
                    Vector2 pin_a = new Vector2();
                    Vector2 pin_b = new Vector2();
                    // Takes the first two tentacles with a jt_connb and orders their pins by x.
                    // Pins at (0, 0) and (2, 0) give direction (1, 0), which is rotated to t2bbl_o
                    // = (0, -1).
                    for (int i = 0; i < trin.n_takles && pin_n < 2; i++)
                    {
                        jtakle jt = trin.takles[i];
                        if (jt.jt_connb)
                        {
                            if (pin_n == 0)
                                pin_a = jt.jt_connb.position;

                            if (pin_n == 1)
                                pin_b = jt.jt_connb.position;

                            pin_n++;
                        }
                    }
                    if (pin_b.x < pin_a.x)
                    {
                        Vector2 swp = pin_a;
                        pin_a = pin_b;
                        pin_b = swp;
                    }
                    this.t2bbl_o = (pin_b - pin_a).normalized;
                    this.t2bbl_o = new Vector2(this.t2bbl_o.y, - this.t2bbl_o.x);
                }
                break;

            case cmpr_anim.a_elcity_death:
                // Zeroes the rotation and swaps the body for two overlay sprites from the electro
                // sheet, which explore_anim animates.
                this.transform.eulerAngles = new Vector3(0, 0, 0);
                this.SetVisible(false);
                this.atl_ded_body = atlas.create(this.transform, new Vector3(0, 0, 0), texpack.tex4name("electro_anim_atl"), 1);
                this.atl_ded_body.make_atlasset(0, new Vector2(349, 732), new Vector2(197, 233), new Vector2(2, 1), new Vector2(98, 130));
                this.atl_ded_body.SetScale(0.25f * entity.gscl);
                this.atl_ded_body.transform.localPosition = new Vector3(0, 0, 0);
                this.atl_ded_elcity = atlas.create(this.transform, new Vector3(0, 0, 0), texpack.tex4name("electro_anim_atl"), 1);
                this.atl_ded_elcity.make_atlasset(0, new Vector2(0, 366), new Vector2(338, 366), new Vector2(3, 2), new Vector2(169, 183));
                this.atl_ded_elcity.SetScale(0.25f * entity.gscl);
                this.atl_ded_elcity.transform.localPosition = new Vector3(0, 0, 0.1f);
                break;

            case cmpr_anim.a_spike_death:
                this.SetVisible(false);
                this.atl_ded_body = atlas.create(this.transform, new Vector3(0, 0, 0), texpack.tex4name("electro_anim_atl"), 1);
                this.atl_ded_body.make_atlasset(0, new Vector2(0, 1003), new Vector2(198, 244), new Vector2(4, 1), new Vector2(99, 122));
                this.atl_ded_body.SetScale(0.25f * entity.gscl);
                this.atl_ded_body.transform.localPosition = new Vector3(0, 0, 0);
                this.atl_ded_body.transform.localEulerAngles = new Vector3(0, 0, 0);
                break;

            case cmpr_anim.a_teleport_out:
                make_immediateform(jbcom_first[10]);
                break;
        }

        if (is_make)
        {
            this.c_anm = _nan;
            this.atm = 0;
            this.tm_wait = -3;
            this.atl_mounth.SetAtlas(mth_set);
        }
 
		return is_make;
	}
	
	/// <summary>
	/// Jumps to form _frm with no easing. The working form and target are set, every face sprite
	/// transform is written from the form, and explore_form rebuilds the mesh in the same call.
	/// </summary>
	public virtual void make_immediateform(int _frm)
	{
		fcom_c.setfrom(jbcoms[_frm]);
		fcom_n = jbcoms[_frm];
		atl_eyegray.transform.localPosition = new Vector3(0, fcom_c.eys_h, -0.1f);
		atl_leye.transform.localPosition = new Vector3(fcom_c.eyel_p.x, fcom_c.eyel_p.y, -0.1f);
		atl_leye.transform.localScale = new Vector3(fcom_c.eyel_s.x, fcom_c.eyel_s.y, 1);
		atl_reye.transform.localPosition = new Vector3(fcom_c.eyer_p.x, fcom_c.eyer_p.y, -0.1f);
		atl_reye.transform.localScale = new Vector3(fcom_c.eyer_s.x, fcom_c.eyer_s.y, 1);
		if(!is_stoneeye)
		  atl_leyb.transform.localPosition = new Vector3(fcom_c.eybl_p.x, fcom_c.eybl_p.y, -0.2f);
        atl_leyb.transform.localScale = new Vector3(fcom_c.eybl_s, fcom_c.eybl_s, 1);
        if(!is_stoneeye)
		  atl_reyb.transform.localPosition = new Vector3(fcom_c.eybr_p.x, fcom_c.eybr_p.y, -0.2f);
        atl_reyb.transform.localScale = new Vector3(fcom_c.eybr_s, fcom_c.eybr_s, 1);
        atl_lbrow.transform.localPosition = new Vector3(fcom_c.brwl_p.x, fcom_c.brwl_p.y, -0.2f);
		atl_lbrow.transform.localEulerAngles = new Vector3(0, 0, fcom_c.brwl_r);
		atl_rbrow.transform.localPosition = new Vector3(fcom_c.brwr_p.x, fcom_c.brwr_p.y, -0.2f);
		atl_rbrow.transform.localEulerAngles = new Vector3(0, 0, fcom_c.brwr_r);
		explore_form();
	}
	
	/// <summary>
	/// Starts a squash wobble. explore_anim adds sin(t*_bfq)*_bpw, faded by the time left, to
	/// scl_r.x and subtracts it from scl_r.y. For (0.23, 18, 1.5) the first peak is at t ≈ 0.087 s,
	/// where x ≈ 1.22 and y ≈ 0.78.
	/// </summary>
	public virtual void make_bubble(float _bpw, float _bfq, float _blt)
	{
		an_bbl_pw = _bpw;
		an_bbl_fq = _bfq;
		atm_bbl0 = _blt;
		atm_bbl = _blt;
	}
	
	/// <summary>
	/// Spawns _cnt debris sprites at the body's position under entity.amb_onlevel rather than under
	/// this body. _txn 0 uses the black sheet, and 1 or 2 the normal sheet.
	/// </summary>
	public virtual void make_dropparts(int _cnt, int _txn)
	{
        Texture2D atparts = null;
        atlas part0 = null;
        atlas part = null;
        Vector2 pos = transform.position;
        switch (_txn)
        {
            case 0:
                atparts = texpack.tex4name("parts_black");
                break;

            case 1:
            case 2:
                atparts = texpack.tex4name("parts");
                break;
        }
        for (int i = 0; i < _cnt; i++)
        {
            if (i == 0)
            {
                // Only the first part is built from scratch, with a random scale of 0.4 to 0.6;
                // later parts are copies of it.
                part0 = atlas.create(entity.amb_onlevel.transform, new Vector3(0, 0, 0), atparts, 1);
                part0.make_atlasset(0, new Vector2(0, 85), new Vector2(85, 85), new Vector2(3, 3), new Vector2(42, 42));
                part0.SetScale(0.6f - UnityEngine.Random.value * 0.2f);
                part = part0;
            }
            else
            {
                part = atlas.copy_from(part0);
            }
            part.transform.position = pos;
            int cadr = (int)(UnityEngine.Random.value * 9);
            // For _txn 2, frames 5 and 8 are replaced by 4 and 7.
            if (_txn == 2 && (cadr == 5 || cadr == 8))
            {
                cadr--;
            }
            part.SetCadr(cadr);
            fall_szero.create_at(part.gameObject, 0.3f + UnityEngine.Random.value * 0.2f, 0.3f + UnityEngine.Random.value * 0.5f);
            float ang = UnityEngine.Random.value * Mathf.PI * 2f;
            // Random direction at 3 to 10 units per second, with a spin of -15 to 15.
            Vector2 vel = new Vector2(Mathf.Cos(ang), Mathf.Sin(ang)) * (3 + UnityEngine.Random.value * 7);
            Rigidbody rb = (Rigidbody)part.gameObject.AddComponent(typeof(Rigidbody));
            rb.velocity = vel;
            rb.angularVelocity = new Vector3(0, 0, UnityEngine.Random.value * 30 - 15);
        }
	}
	
	/// <summary>
	/// Stops the trail and pins the eye sprites' rigidbodies so physics no longer moves them.
	/// </summary>
	public virtual void make_dead()
	{
		trtrace.enabled = false;
		rb_leyb.isKinematic = true;
		rb_reyb.isKinematic = true;
	}
	
	/// <summary>
	/// Cycles through coins, spikes and elcity entities in entity.objs order. It returns the first
	/// match after _from, or the first match overall when _from is null, last or absent; it returns
	/// null only when no match exists. For [coinA, spikeB, coinC], spikeB gives coinC and coinC
	/// gives coinA.
	/// </summary>
	public virtual entity find_watchable(entity _from)
	{
		entity found = null;
		entity first = null;
        bool is_past = !_from;
        UnityScript.Lang.Array objs = entity.objs;
        int length = objs.length;

        for (int i = 0; i < length && !found; i++)
        {
            entity ent = (entity)objs[i];
            if ((bool)ent)
            {
                switch (ent.tp)
                {
                    case w_type.coin:
                    case w_type.spike:
                    case w_type.elcity:
                        if (!(bool)first)
                        {
                            first = ent;
                        }
                        if (is_past)
                        {
                            found = ent;
                        }
                        // is_past is set after the found check, so _from itself is never returned
                        // while another match follows it.
                        if (ent == _from)
                        {
                            is_past = true;
                        }
                        break;
                }
            }
        } 

        if (!(bool)found) found = first; 

        return found;
	}
	
	/// <summary>
	/// Per-frame driver. scl_r and scl_h are reset first because explore_anim only modifies them,
	/// then pose, animation, mesh and face run in that order, each reading what the previous one
	/// set.
	/// </summary>
	public virtual void explore()
	{
		scl_r = new Vector2(1, 1);
		scl_h = new Vector4(0, 0, 0, 0);
		if (!(!trin))
		{
			explore_pose_animator();
		}
		explore_anim();
		explore_form();
		explore_face();
	}
	
	/// <summary>
	/// Picks the pose from the connection count and turns the body toward rta at 540°/s. The face
	/// group turns at 370°/s toward the body's angle or toward upright (0°) in world space.
	/// </summary>
	public virtual void explore_pose_animator()
	{
		if (trin.is_alive)
		{
			float deltaTime = Time.deltaTime;
			fsi_k = 0;
			int jt_conn_cnt = trin.jt_conn_cnt;
			jtakle[] takles = trin.takles;
			int takle_cnt = takles.Length;
			jtakle jt1 = null;
			jtakle jt2 = null;
			pvel = trin.rigidbody.velocity;
			rta = 1.5707964f;
			if (jt_conn_cnt == 0)
			{
				if (!trin.rigidbody.isKinematic && trin.is_alive)
				{
					if (c_pose != j_pose.p_free)
					{
						// flightform flips only on entering the free pose, so consecutive flights
						// alternate between the two group-1 forms.
						flightform = (flightform + 1) % 2;
					}
					c_pose = j_pose.p_free;
					rta = Mathf.Atan2(pvel.y, pvel.x);
				}
				else
				{
					c_pose = j_pose.p_static;
				}
			}
			else if (jt_conn_cnt == 1)
			{
				c_pose = j_pose.p_tensed1;
				int ti = 0;
				while (ti < takle_cnt && (!jt1))
				{
					if (takles[ti].jt_connb)
					{
						jt1 = takles[ti];
					}
					ti++;
				}
				// Assumes one tentacle has jt_connb whenever jt_conn_cnt is 1. Otherwise jt1
				// stays null here.
				Vector2 to_pin = jt1.pin_pos() - (Vector2) trin.transform.position;
				rta = Mathf.Atan2(to_pin.y, to_pin.x);
				// pvel becomes velocity relative to the pin direction: moving straight away from
				// the pin (vel_a = π) gives (0, |v|), and moving straight toward it gives (0,
				// -|v|).
				float vel_a = Mathf.Atan2(pvel.y, pvel.x) - rta;
                pvel = new Vector2(-Mathf.Sin(vel_a), -Mathf.Cos(vel_a)) * pvel.magnitude;
			}
			else if (jt_conn_cnt == 2)
			{
				c_pose = j_pose.p_tensed2;
				int ti = 0;
				while (ti < takle_cnt && ((!jt1) || (!jt2)))
				{
					if (!jt1)
					{
						if (takles[ti].jt_connb)
						{
							jt1 = takles[ti];
						}
					}
					else if (takles[ti].jt_connb)
					{
						jt2 = takles[ti];
					}
					ti++;
				}
				Vector2 pin_d = jt1.pin_pos() - jt2.pin_pos();
				// With two pins the body faces along the perpendicular of the line between them.
				rta = Mathf.Atan2(pin_d.y, pin_d.x) + 1.5707964f;
				float vel_a = Mathf.Atan2(pvel.y, pvel.x) - rta;
                pvel = new Vector2(-Mathf.Sin(vel_a), -Mathf.Cos(vel_a)) * pvel.magnitude;
			}
			else if (jt_conn_cnt == 3)
			{
				c_pose = j_pose.p_tensed3;
			}
			float turn_spd = 540f;
			// The body's z angle is rta in degrees minus 90. The unwrap keeps z within 180 of the
			// target, so a reading of 350 heading to -10 turns 20 degrees rather than 340.
			float aim_z = rta * 180f / Mathf.PI - 90f;
			while (aim_z < - 180)
				aim_z += 360;
			while (rta > 180)
				rta -= 360;
			float z = transform.eulerAngles.z;
			while (z < aim_z - 180)
				z += 360;
			while (z > aim_z + 180)
				z -= 360;
			if (z < aim_z)
			{
				z += deltaTime * turn_spd;
				if (z > aim_z)
					z = aim_z;
			}
			else if (z > aim_z)
			{
				z -= deltaTime * turn_spd;
				if (z < aim_z)
					z = aim_z;
			}
			transform.eulerAngles = new Vector3(0, 0, z);
			turn_spd = 370f;
			float eye_z = 0;
			// In the free pose or while any tentacle is pulled, the face turns with the body;
			// otherwise it turns back upright in world space.
			if (c_pose == j_pose.p_free || jtakle.tpulling != null)
			{
				eye_z = z;
			}
			float z2 = atl_eyegray.transform.eulerAngles.z;
			while (z2 < eye_z - 180)
				z2 += 360;
			while (z2 > eye_z + 180)
				z2 -= 360;
			if (z2 < eye_z)
			{
				z2 += deltaTime * turn_spd;
				if (z2 > eye_z)
					z2 = eye_z;
			}
			else if (z2 > eye_z)
			{
				z2 -= deltaTime * turn_spd;
				if (z2 < eye_z)
					z2 = eye_z;
			}
			atl_eyegray.transform.eulerAngles = new Vector3(0, 0, z2);
		}
	}
	
	/// <summary>
	/// Advances the current animation, then handles brow anchors, blinking, bubble squash and
	/// breathing, and finally the eye sprites. The whole second half is skipped once trin is dead.
	/// </summary>
	public virtual void explore_anim()
	{
		float deltaTime = Time.deltaTime;
		atm += deltaTime;
		is_brow_arr = false;
		float fk = 0;
		cmpr_anim anm = this.c_anm;
		switch (anm)
		{
			case cmpr_anim.a_static:
			case cmpr_anim.a_tensed1:
			case cmpr_anim.a_tensed2:
			case cmpr_anim.a_tensed3:
			case cmpr_anim.a_flight:
			case cmpr_anim.a_aim1:
				break;

			default:
				if (anm == cmpr_anim.a_free)
				{
					explore_anim_free();
				}
				else if (anm == cmpr_anim.a_show)
				{
					// Until trin is available and started, atm is held at 0, so fk and the body
					// scale stay 0 (the body is collapsed).
					if (trin.is_available && trin.is_started)
					{
						float show_t = 0.62f;
						fk = atm / show_t;
						if (fk > 1)
						{
							fk = 1;
							make_animation(cmpr_anim.a_free);
							Vector2 pos = transform.position;
							particler.create(new Vector3(pos.x, pos.y, 0.5f), 6, 28, 2);
							if (!world.w.is_helpmode)
							{
								particler pcr = particler.create(new Vector3(pos.x, pos.y, -4.2f), 10, (int)(16 + UnityEngine.Random.value * 3), 1.5f);
								pcr.prs.startSpeed = pcr.prs.startSpeed * 1.2f;
								pcr.prs.startLifetime = 1.9f;
							}
							make_bubble(0.23f, 18, 1.5f);
						}
						else
						{
							// fk < 1 here, so frm stays in 0..3 and within the 4 forms of group
							// 7.
							int frm = (int) (fk * 4);
							fcom_n = jbcoms[jbcom_first[7] + frm];
						}
						// For fk below 0.5 the body drops from 1.3 above its parent. At fk 0.25,
						// drop_k is 0.5 and y is 0.65; from fk 0.5 on it sits at 0.
						float drop_k = fk >= 0.5f ? 0 : 1f - fk * 2;
						transform.localPosition = new Vector3(0, 1.3f * drop_k, 0);
					}
					else
					{
						atm = 0;
					}
					scl_r = new Vector2(fk, fk);
					atl_eyegray.transform.localScale = new Vector3(fk, fk, 1);
				}
				else if (anm == cmpr_anim.a_batut)
				{
					fcom_n = jbcoms[jbcom_first[8]];
					// pdir is in radians and converted to degrees. After 0.1 s the body returns to
					// a_free.
					transform.eulerAngles = new Vector3(0, 0, pdir * 180f / Mathf.PI);
					if (atm > 0.1f)
					{
						make_animation(cmpr_anim.a_free);
					}
				}
				else if (anm == cmpr_anim.a_teleport_in)
				{
					is_brow_arr = true;
					fcom_n = jbcoms[jbcom_first[1]];
					fcom_s = jbcoms[jbcom_first[9]];
					float tp_t = 1.2f;
					fk = atm / tp_t;
					// fsi_k ramps 0→1 during the first 15% of the 1.2 s, holds at 1, then ramps
					// back to 0 over the last 30%. Example: fk 0.85 gives 0.5.
					if (fk < 1)
					{
						if (fk < 0.15f)
							fsi_k = fk / 0.15f;
						else if (fk > 0.7f)
							fsi_k = (1f - fk) / 0.3f;
						else
							fsi_k = 1;
					}
					else
					{
						make_animation(cmpr_anim.a_free);
					}
					// The trail narrows to 0.9 × g_scl while fsi_k is 1. Touching a wall or
					// connecting a tentacle ends the animation early.
					if(trtrace) trtrace.startWidth = g_scl * (2f - fsi_k * 1.1f);
					if (jtakle.twalling || trin.jt_conn_cnt > 0)
					{
						make_animation(cmpr_anim.a_free);
					}
				}
				else if (anm == cmpr_anim.a_teleport_out)
				{
					is_brow_arr = true;
					fcom_n = jbcoms[jbcom_first[10]];
					fcom_s = jbcoms[jbcom_first[1]];
					float tp_t = 0.7f;
					if (atm < tp_t)
					{
						fk = atm / tp_t;
						// fk*4π turns the right-side sprite offset through two full circles of
						// radius 0.69 over the 0.7 s.
						float ang = fk * Mathf.PI * 4f;
						fcom_n.eybr_p = fcom_n.eybr_p + new Vector2(Mathf.Cos(ang), Mathf.Sin(ang)) * 0.69f;
						fsi_k = fk;
					}
					else
					{
						fsi_k = 1;
						make_animation(cmpr_anim.a_free);
					}
					if(trtrace) trtrace.startWidth = g_scl * (1f + fsi_k * 1f);
				}
				else if (anm == cmpr_anim.a_elcity_death)
				{
					if (atm >= 0)
					{
						if (atm < 0.6f)
						{
							// Frames step every 0.08 s for 0.6 s (frames 0 to 7). The body overlay
							// cycles 2 frames and the electric overlay 4.
							int cadr = (int) (atm / 0.08f);
							atl_ded_body.SetCadr(cadr % 2);
							atl_ded_elcity.SetCadr(cadr % 4);
						}
						else
						{
							// atm of -100 stops this branch for about 100 s; the body and overlays
							// are hidden and 5 to 8 parts drop for random values below 1.
							atm = - 100;
							SetVisible(false);
							atl_ded_body.SetVisible(false);
							atl_ded_elcity.SetVisible(false);
							make_dropparts((int) (5 + UnityEngine.Random.value * 4),0);
						}
					}
				}
				else if (anm == cmpr_anim.a_spike_death)
				{
					if (atm >= 0)
					{
						if (atm < 0.4f)
						{
							// Frames 0 to 3, one per 0.1 s, then the same hide-and-drop step with
							// the normal parts sheet.
							atl_ded_body.SetCadr((int) (atm / 0.1f));
						}
						else
						{
							atm = - 100;
							SetVisible(false);
							atl_ded_body.SetVisible(false);
							make_dropparts((int) (6 + UnityEngine.Random.value * 4),1);
						}
					}
				}
				else if (anm == cmpr_anim.a_candy)
				{
					float fcadr = atm / 0.1f;
					int cadr = (int) fcadr;
					// Seven frames at 0.1 s on the food mouth set, so a_candy lasts 0.7 s.
					if (cadr < 7)
					{
						atl_mounth.SetCadr(cadr);
					}
					else
					{
						make_animation(cmpr_anim.a_free);
					}
				}
				else if (anm == cmpr_anim.a_smile)
				{
					fcom_n = jbcoms[jbcom_first[2]];
					fcom_s = jbcoms[jbcom_first[14]];
					float fcadr = atm / 0.06f;
					int cadr = (int) fcadr;
					// The smile plays frames 0..13 and then back down, 27 steps of 0.06 s. From
					// frame 8 the mouth holds and the right eye winks, closed while fcadr > 8,
					// while the brows tilt by up to 3 steps.
					if (cadr < 27)
					{
						if (cadr > 13)
						{
							cadr = 26 - cadr;
							fcadr = 26 - fcadr;
						}
						// fsi_k rises to 1 over the first 4 frames and back down at the end.
						// Example: atm 1.0 gives fcadr 16.67, mirrored to 9.33, so the wink is
						// closed and the brows sit 1.33 steps in, with the left brow at 26.7°.
						fsi_k = (0 + fcadr) / 4f;
						if (fsi_k > 1)
							fsi_k = 1;

						if (cadr >= 8)
						{
							cadr = 8;
							bool is_wink = fcadr > 8;
							atl_reye.SetAtlas(!is_wink ? 0 : 1);
							atl_reyb.SetVisible(!is_wink);
							fcadr -= 8;
							if (fcadr < 0)
								fcadr = 0;
							if (fcadr > 3)
								fcadr = 3;
							fcom_s.brwl_p = new Vector2(- 0.5f - 0.04f * fcadr, 0.62f + 0.03f * fcadr);
							fcom_s.brwl_r = 20 + fcadr * 5;
							// The brows are written straight to their transforms as well as to
							// fcom_s, so they show this value even before explore_face eases them.
							atl_lbrow.transform.localPosition = new Vector3(fcom_s.brwl_p.x, fcom_s.brwl_p.y, -0.2f);
							atl_lbrow.transform.localEulerAngles = new Vector3(0, 0, fcom_s.brwl_r);
							fcom_s.brwr_p = new Vector2(0.45f, 0.61f - 0.05f * fcadr);
							fcom_s.brwr_r = - 25 + fcadr * 10;
							atl_rbrow.transform.localPosition = new Vector3(fcom_s.brwr_p.x, fcom_s.brwr_p.y, -0.2f);
							atl_rbrow.transform.localEulerAngles = new Vector3(0, 0, fcom_s.brwr_r);
						}
						atl_mounth.SetCadr(cadr);
					}
					else
					{
						make_animation(cmpr_anim.a_free);
					}
				}
				else if (anm == cmpr_anim.a_hungry)
				{
					fcom_n = jbcoms[jbcom_first[16]];
					float fcadr = atm / 0.1f;
					int cadr = (int) fcadr;
					if (cadr < 25)
					{
						atl_mounth.SetCadr(cadr);
						Vector2 aim_d = new Vector2(0, - 1);
						if (wch_aim)
						{
							aim_d = wch_aim.transform.position - transform.position;
							aim_d.Normalize();
						}
						// The 2.5 s are split into 12 phases of about 0.21 s. The face rises to
						// 0.7, pulses between 0.7 and 1 three times, holds at 0.7 and then falls
						// to 0. Example: atm 0.3 gives phase 1 with pfb 0.44, so fk = 0.44 × 0.3 +
						// 0.7 ≈ 0.83.
						fk = atm / 2.5f;
						cadr = (int)Mathf.Floor(fk * 12);
						float pfb = fk * 12 - cadr;
						float hold_k = 0.7f;
						float pulse_k = 1f - hold_k;
						switch (cadr)
						{
							case 0:
								fk = pfb * hold_k;
								break;

							case 1:
								fk = pfb * pulse_k + hold_k;
								break;

							case 2:
								fk = 1f - pfb * pulse_k;
								break;

							case 3:
								fk = pfb * pulse_k + hold_k;
								break;

							case 4:
								fk = 1f - pfb * pulse_k;
								break;

							case 5:
								fk = pfb * pulse_k + hold_k;
								break;

							case 6:
								fk = 1f - pfb * pulse_k;
								break;

							case 7:
							case 8:
							case 9:
							case 10:
								fk = hold_k;
								break;

							case 11:
								fk = hold_k * (1f - pfb);
								break;
						}
						// Shifts both bulges 0.07 toward the candy. With no target, aim_d stays
						// (0, -1) and the bulge goes downward.
						this.scl_h.x = aim_d.x * 0.07f;
						this.scl_h.y = aim_d.y * 0.07f;
						this.scl_h.z = - aim_d.x * 0.07f;
						this.scl_h.w = - aim_d.y * 0.07f;
						aim_d *= fk;
						fcom_n.eyel_p = new Vector2(- 0.35f + aim_d.x * 0.72f, - 0.07f + aim_d.y * 0.36f);
						fcom_n.eyer_p = new Vector2(0.35f + aim_d.x * 0.72f, - 0.07f + aim_d.y * 0.36f);
						atl_leye.transform.localPosition = new Vector3(fcom_n.eyel_p.x, fcom_n.eyel_p.y, -0.1f);
						atl_reye.transform.localPosition = new Vector3(fcom_n.eyer_p.x, fcom_n.eyer_p.y, -0.1f);
						// The atl_leyb sprites move further than the eyes (0.98 against 0.72 in x)
						// and so look toward the target.
						fcom_n.eybl_p = new Vector2(- 0.35f + aim_d.x * 0.98f, - 0.07f + aim_d.y * 0.72f);
						fcom_n.eybr_p = new Vector2(0.35f + aim_d.x * 0.98f, - 0.07f + aim_d.y * 0.72f);
						fcom_n.brwl_p = new Vector2(- 0.51f - 0.28f * fk, 0.7f + 0.34f * fk);
						fcom_n.brwr_p = new Vector2(0.51f + 0.28f * fk, 0.7f + 0.34f * fk);
					}
					else
					{
						make_animation(cmpr_anim.a_free);
					}
				}
				else if (anm == cmpr_anim.a_fear)
				{
					fcom_n = jbcoms[jbcom_first[15]];
					float fear_t = 1.6f;
					// fk rises to 0.56, falls back to 0, climbs to the peak again and falls, so
					// the fear face pulses twice in 1.6 s. After division it spans 0..1 and the
					// mouth uses frames 0..5.
					if (atm < fear_t)
					{
						fk = atm;
						if (fk > fear_t * 0.5f)
							fk = fear_t - fk;

						if (fk > fear_t * 0.5f * 0.7f)
							fk = fear_t * 0.5f * 1.4f - fk;

						fk /= fear_t * 0.5f * 0.7f;
						// At the peak (fk 1) the body stretches 18% taller.
						scl_r.y = scl_r.y * (1 + fk * 0.18f);
						int cadr = (int) (fk * 5);
						atl_mounth.SetCadr(cadr);
						Vector2 aim_d = new Vector2(0, - 1);
						if (wch_aim)
						{
							aim_d = wch_aim.transform.position - transform.position;
							aim_d.Normalize();
						}
						aim_d = new Vector2(aim_d.x * 0.16f, aim_d.y * 0.33f);
						fcom_n.eybl_p = new Vector2(- 0.37f + aim_d.x, - 0.07f + aim_d.y);
						fcom_n.eybr_p = new Vector2(0.37f + aim_d.x, - 0.07f + aim_d.y);
						fcom_n.brwl_p = new Vector2(- 0.51f - 0.16f * fk, 0.7f + 0.28f * fk);
						fcom_n.brwr_p = new Vector2(0.51f + 0.16f * fk, 0.7f + 0.28f * fk);
					}
					else
					{
						make_animation(cmpr_anim.a_free);
					}
				}
				else
				{
					if (anm == cmpr_anim.a_spyeyes)
						break;
					if (anm == cmpr_anim.a_pulls1)
					{
						// Steps of 0.1 s. Upward and downward force pulses on prigid alternate
						// with gaps, and the animation ends after 2.4 s, when a tentacle is pulled
						// or when the connection count changes.
						int step = (int) (atm * 10f);
						if (step > 23 || (bool) jtakle.tpulling || trin.jt_conn_cnt != 1)
							make_animation(cmpr_anim.a_free);
						else if (step > 0 && step < 3)
							prigid.AddForce(new Vector3(0, 9, 0));
						else if (step > 5 && step < 7)
							prigid.AddForce(new Vector3(0, - 9, 0));
						else if (step > 8 && step < 12)
							prigid.AddForce(new Vector3(0, 10, 0));
						else if (step > 13 && step < 16)
							prigid.AddForce(new Vector3(0, - 9, 0));
						else if (step > 17 && step < 20)
							prigid.AddForce(new Vector3(0, 4, 0));
						else if (step > 20 && step < 23)
							prigid.AddForce(new Vector3(0, - 4, 0));
					}
					else if (anm == cmpr_anim.a_pulls2)
					{
						int step = (int) (atm * 10f);
						if (step >= 20 || (bool) jtakle.tpulling || trin.jt_conn_cnt != 2)
							make_animation(cmpr_anim.a_free);
						else
						{
							// Pulses along ±t2bbl_o at 22 × 0.6, 1, 1.5, 1.5 and 0.9 force units,
							// over 2 s.
							Vector2 push = this.t2bbl_o * 22f;
							if (step > 0 && step < 3)
								prigid.AddForce(new Vector3(push.x, push.y, 0) * 0.6f);
							else if (step > 4 && step < 7)
								prigid.AddForce(new Vector3(- push.x, - push.y, 0));
							else if (step > 8 && step < 11)
								prigid.AddForce(new Vector3(push.x, push.y, 0) * 1.5f);
							else if (step > 12 && step < 15)
								prigid.AddForce(new Vector3(- push.x, - push.y, 0) * 1.5f);
							else if (step > 16 && step < 19)
								prigid.AddForce(new Vector3(push.x, push.y, 0) * 0.9f);
						}
					}
				}
				break;
		}
		if (!(!trin) && !trin.is_alive)
		{
			return;
		}
		if (is_brow_arr)
		{
			if (!is_brow_arr1)
			{
				is_brow_arr1 = true;
				// 0.8 and 0.5555556 are 48/60 and 15/27 of the 60×27 brow cell. The normal anchor
				// (0.5, 0.4814815) is 30/60 and 13/27, the anchor given for the brow set in
				// init_forms.
				Vector2 pos = new Vector2(0.8f, 0.5555556f);
				atl_lbrow.SetAnchor(pos);
				atl_rbrow.SetAnchor(pos);
				atl_rbrow.transform.localScale = new Vector3(1, 1, 1);
			}
		}
		else if (is_brow_arr1)
		{
			is_brow_arr1 = false;
			Vector2 pos = new Vector2(0.5f, 0.4814815f);
			atl_lbrow.SetAnchor(pos);
			atl_rbrow.SetAnchor(pos);
			atl_rbrow.transform.localScale = new Vector3(-1, 1, 1);
		}
		if (blink_tm < 0)
		{
			blink_tm += deltaTime;
			if (blink_tm > 0)
			{
				// Eyes reopen after 0.14 s closed, and the next blink is scheduled 1.5 to 3.5 s
				// ahead.
				blink_tm = 1.5f + UnityEngine.Random.value * 2f;
				atl_leye.SetAtlas(0);
				atl_reye.SetAtlas(0);
				atl_leyb.SetVisible(true);
				atl_reyb.SetVisible(true);
			}
		}
		else if (blink_tm > 0)
		{
			blink_tm -= deltaTime;
			if (blink_tm < 0)
			{
				blink_tm = - 0.14f;
				atl_leye.SetAtlas(1);
				atl_reye.SetAtlas(1);
				atl_leyb.SetVisible(false);
				atl_reyb.SetVisible(false);
			}
		}
		if (atm_bbl > 0)
		{
			atm_bbl -= deltaTime;
			if (atm_bbl <= 0)
			{
				atm_bbl = 0;
			}
			else
			{
				// fk is the fraction of the wobble still left, so the squash fades linearly to
				// nothing.
				fk = atm_bbl / atm_bbl0;
				float bbl_t = atm_bbl0 - atm_bbl;
				float bbl_d = Mathf.Sin(bbl_t * an_bbl_fq) * an_bbl_pw * fk;
				scl_r = new Vector2(scl_r.x + bbl_d, scl_r.y - bbl_d);
			}
		}
		if (brth_h > 0)
		{
			brth_t += deltaTime;
			while (brth_t > breathe_t0)
				brth_t -= breathe_t0;
			fk = brth_t / breathe_t0;
			// fsh puts half the cycle at 42%, so the widening phase takes about 0.8 s of the 1.9 s
			// and the narrowing about 1.1 s. At the start of a cycle brth_d is -0.034: 3.4%
			// narrower and taller.
			float brth_d = - Mathf.Cos(fsh(fk, 0.42f) * Mathf.PI * 2f) * brth_h;
			scl_r = new Vector2(scl_r.x * (1f + brth_d), scl_r.y * (1f - brth_d));
		}
		explore_anim_eyes();
	}
	
	/// <summary>
	/// Keeps each atl_leyb sprite inside an ellipse of half-axes 0.18 by 0.36 (times the eye's form
	/// scale) around its eye. Both positions are local to atl_eyegray, so they compare directly. An
	/// overshoot is clamped to the rim and turned into a velocity back toward the eye.
	/// </summary>
	public virtual void explore_anim_eyes()
	{
		float deltaTime = Time.deltaTime;
		Vector2 ofs;
		Vector2 nofs;
		Vector2 back;
		float dist;
		Vector2 rad = new Vector2(0.18f, 0.36f);
		Vector2 vel_l = rb_leyb.velocity;
		Vector2 vel_r = rb_reyb.velocity;
		Vector2 pos_l = rb_leyb.transform.localPosition;
		Vector2 pos_r = rb_reyb.transform.localPosition;
		Vector2 eye_l = atl_leye.transform.localPosition;
		Vector2 eye_r = atl_reye.transform.localPosition;
		Vector2 rad_l = new Vector2(rad.x * fcom_c.eyel_s.x, rad.y * fcom_c.eyel_s.y);
        Vector2 rad_r = new Vector2(rad.x * fcom_c.eyer_s.x, rad.y * fcom_c.eyer_s.y);
        Vector3 wp_l = rb_leyb.transform.position;
		Vector3 wp_r = rb_reyb.transform.position;
		// Debug.DrawLine shows only in the editor's Scene view.
		Debug.DrawLine(wp_l, atl_leye.transform.position, Color.red);
		Debug.DrawLine(wp_r, atl_reye.transform.position, Color.red);
		ofs = pos_l - eye_l;
		// Dividing by the radii turns the ellipse into a unit circle: dist above 1 means outside.
		// Example: dist 1.1 gives a push of twice the world offset back to the eye.
		nofs = new Vector2(ofs.x / rad_l.x, ofs.y / rad_l.y);
		dist = nofs.magnitude;

		if (dist > 1)
		{
			nofs /= dist;
			nofs = new Vector2(nofs.x * rad_l.x, nofs.y * rad_l.y);
			pos_l = eye_l + nofs;
			back = atl_leye.transform.position - wp_l;
			// The push-back grows with how far outside the pupil went, along the pupil-to-eye
			// vector. The -999 value in x means no push is pending.
			mdf_ldv = back * (dist - 1) / 0.05f;
		}
		ofs = pos_r - eye_r;
        nofs = new Vector2(ofs.x / rad_r.x, ofs.y / rad_r.y);
        dist = nofs.magnitude;

		if (dist > 1)
		{
			nofs /= dist;
			nofs = new Vector2(nofs.x * rad_r.x, nofs.y * rad_r.y);
			pos_r = eye_r + nofs;
			back = atl_reye.transform.position - wp_r;
			mdf_rdv = back * (dist - 1) / 0.05f;
		}
		rb_leyb.transform.localPosition = new Vector3(pos_l.x, pos_l.y, -0.2f);
		rb_reyb.transform.localPosition = new Vector3(pos_r.x, pos_r.y, -0.2f);
		Vector2 body_vel = new Vector2(0, 0);
		if (prigid && !prigid.isKinematic)
		{
			body_vel = prigid.velocity;
		}
        float keep_k = 0.4f;
        float push_k = 1f - keep_k;
		// A pending push is mixed in at 60% weight and then cleared with -999. Both velocities are
		// then damped to 40%, so the sprites settle quickly.
		if (mdf_ldv.x > - 900)
		{
            vel_l = vel_l * keep_k + mdf_ldv * push_k;
			mdf_ldv.x = - 999;
		}
		if (mdf_rdv.x > - 900)
		{
            vel_r = vel_r * keep_k + mdf_rdv * push_k;
			mdf_rdv.x = - 999;
		}
        rb_leyb.velocity = vel_l * 0.4f;
        rb_reyb.velocity = vel_r * 0.4f;
	}
	
	/// <summary>
	/// Chooses target forms for the free animation from the pose, adds pose effects (brow swing,
	/// trail particles, stretch blend, bounce bubble, sideways bulge, wandering tensed3 face) and
	/// starts a mood animation once tm_wait reaches 0.
	/// </summary>
	public virtual void explore_anim_free()
	{
		bool can_mood = false;
		bool is_stretched = false;
		float deltaTime = Time.deltaTime;
		j_pose pose = this.c_pose;
		int pick;
		float num2;
		switch (pose)
		{
			case j_pose.p_static:
				fcom_n = jbcoms[jbcom_first[0]];
				break;
			case j_pose.p_free:
				if (flightform == 0)
				{
					fcom_n = jbcoms[jbcom_first[1] + 1];
				}
				else
				{
					fcom_n = jbcoms[jbcom_first[1] + 0];
					is_brow_arr = true;
					// Brows swing ±24° at 22 rad/s in this flight form.
					float brw_sw = Mathf.Sin(atm * 22) * 24;
					fcom_n.brwl_r = 27 + brw_sw;
					fcom_n.brwr_r = 20 + brw_sw;
					atl_lbrow.transform.localEulerAngles = new Vector3(0, 0, fcom_n.brwl_r);
					atl_rbrow.transform.localEulerAngles = new Vector3(0, 0, fcom_n.brwr_r);
				}
                if (!world.w.is_helpmode)
                {
                    // pot_tm gains 10 per second and restarts just below 0, so a trail particle
                    // spawns every 0.1 to 0.12 s.
                    pot_tm += deltaTime * 10f;
                    if (pot_tm > 1)
                    {
                        pot_tm = - UnityEngine.Random.value * 0.2f;
                        pcr_trc.gen(1);
                    }
                }
                if (trtrace && trtrace.startWidth != g_scl * 2f)
                {
                    trtrace.startWidth = g_scl * 2f;
                }
                break;

            case j_pose.p_tensed1:
                fcom_n = jbcoms[jbcom_first[2]];
                if (jtakle.tpulling != null)
                {
                    num2 = jtakle.stretch_k_from(!world.w.is_helpmode ? control.mp : help_sym.mp);
                    float strch0 = 0.35f;
                    is_stretched = num2 > strch0;
                    if (is_stretched)
                    {
                        fcom_n = jbcoms[jbcom_first[5]];
                        fcom_s = jbcoms[jbcom_first[2]];
                        // fsi_k goes from 1 at stretch 0.35 to 0 at stretch 1. A stretch of 0.675
                        // gives 0.5.
                        fsi_k = 1f - (num2 - strch0) / (1f - strch0);
                    }
                }
                else
                {
                    can_mood = true;
                    // The peak upward speed is recorded while above 1.4. Once pvel.y falls below
                    // it, a bubble fires. Example: peak 5 gives 3.6, and make_bubble(0.184, 21.92,
                    // 0.788).
                    if (this.pvel.y >= this.bub_bx_hv)
                    {
                        if (this.pvel.y > 1.4f)
                        {
                            this.bub_bx_hv = this.pvel.y;
                        }
                    }
                    else if (this.bub_bx_hv > 0)
                    {
                        this.bub_bx_hv -= 1.4f;
                        if (this.bub_bx_hv > 10)
                        {
                            this.bub_bx_hv = 10;
                        }
                        this.make_bubble(0.04f + this.bub_bx_hv * 0.04f, 23 - this.bub_bx_hv * 0.3f, 0.5f + this.bub_bx_hv * 0.08f);
                        this.bub_bx_hv = -1;
                    }
                }
                // Sideways speed bends the body: pvel.x 5 gives 0.1, and anything past ±8.5 clamps
                // to ±0.17.
                this.scl_h.x = this.pvel.x / 50f;
                num2 = 0.17f;
                if (this.scl_h.x < -num2)
                {
                    this.scl_h.x = -num2;
                }
                if (this.scl_h.x > num2)
                {
                    this.scl_h.x = num2;
                }
                this.scl_h.z = -this.scl_h.x;
                break;

            case j_pose.p_tensed2:
                this.fcom_n = this.jbcoms[this.jbcom_first[3]];
                can_mood = true;
                break;

            case j_pose.p_tensed3:
                this.fcom_n = this.jbcoms[this.jbcom_first[4]];
                // The two atl_leyb sprites circle at different speeds around their form positions,
                // radius 0.19, and each brow wobbles on its own frequencies.
                float eyl_a = this.atm * 2.7f;
                float eyr_a = 1.9f - this.atm * 2.9f;
                this.fcom_n.eybl_p = this.fcom_n.eybl_p + new Vector2(Mathf.Cos(eyl_a), Mathf.Sin(eyl_a)) * 0.19f;
                this.fcom_n.eybr_p = this.fcom_n.eybr_p + new Vector2(Mathf.Cos(eyr_a), Mathf.Sin(eyr_a)) * 0.19f;
                float bl_ra = this.atm * 1.9f;
                float bl_ya = this.atm * 2.1f;
                float bl_xa = this.atm * 1.3f;
                float br_ra = this.atm * 2.8f;
                float br_ya = this.atm * 2.5f;
                float br_xa = this.atm * 1.2f;
                this.fcom_n.brwl_r = this.fcom_n.brwl_r + Mathf.Cos(bl_ra) * 6f;
                this.fcom_n.brwl_p = this.fcom_n.brwl_p + new Vector2(Mathf.Cos(bl_xa) * 0.03f, Mathf.Cos(bl_ya) * 0.12f);
                this.fcom_n.brwr_r = this.fcom_n.brwr_r + Mathf.Cos(br_ra) * 9f;
                this.fcom_n.brwr_p = this.fcom_n.brwr_p + new Vector2(Mathf.Cos(br_xa) * 0.07f, Mathf.Cos(br_ya) * 0.08f);
                if (!world.w.is_helpmode)
                {
                    this.pot_tm += deltaTime * 6.3f;
                    if (this.pot_tm > 1)
                    {
                        this.pot_tm = -UnityEngine.Random.value * 0.2f;
                        this.pcr_pot.gen(1);
                    }
                }
                break;
        }

        if (can_mood)
        {
            this.tm_wait += deltaTime;
            // tensed2 always tries a_pulls2. Otherwise one of seven picks is tried; a pick of 0 or
            // a refusal leaves tm_wait at or above 0, so a new pick is tried next frame.
            if (this.tm_wait >= 0)
            {
                if (this.c_pose == j_pose.p_tensed2)
                {
                    this.make_animation(cmpr_anim.a_pulls2);
                }
                else
                {
                    pick = (int)(UnityEngine.Random.value * 7f);
                    bool is_make = false;

                    switch (pick)
                    {
                        case 0:
                            break;

                        case 1:
                            is_make = make_animation(cmpr_anim.a_smile);
                            break;

                        case 2:
                            is_make = make_animation(cmpr_anim.a_fear);
                            break;

                        case 3:
                            is_make = make_animation(cmpr_anim.a_hungry);
                            break;

                        case 4:
                            is_make = make_animation(cmpr_anim.a_spyeyes);
                            break;

                        case 5:
                            is_make = make_animation(cmpr_anim.a_pulls1);
                            break;

                        case 6:
                            is_make = make_animation(cmpr_anim.a_pulls2);
                            break;
                    }
                }
            }
        }
        else
        {
            // Leaving a mood-capable pose rearms the wait at 3 to 6 s.
            this.tm_wait = -3 - UnityEngine.Random.value * 3;
        }
    }

    /// <summary>
    /// Blends fcom_c toward its target and rebuilds every vertex of both meshes from the same
    /// normalized points: 169 pnt_by_pcm calls, scaled by each form's pixel size. Vertices get z 0.
    /// </summary>
    public virtual void explore_form()
	{
		float deltaTime = Time.deltaTime;
		bool is_rebuild = false;
		int i;
		if (!is_dbg_lockform)
		{
			if (is_dbg_setform)
			{
				fcom_n = jbcoms[dbg_setform];
			}
			fcom_c.lerp_vh(fcom_n, true, fcom_s, fsi_k);
			i = 0;
			while (i < 4)
			{
				// Keeps the debug arrays in step with the live shape, so locking freezes the
				// current shape and lets those arrays be edited.
				dbg_fcm_v[i] = fcom_c.cmp_v[i];
				dbg_fcm_h[i] = fcom_c.cmp_h[i];
				i++;
			}
		}
		else
		{
			i = 0;
			while (i < 4)
			{
				fcom_c.cmp_v[i] = dbg_fcm_v[i];
				fcom_c.cmp_h[i] = dbg_fcm_h[i];
				i++;
			}
		}

        is_rebuild = true;
        if (is_rebuild)
        {
            for (int r = 0; r < sg_xc; r++)
            {
                for (int c = 0; c < sg_yc; c++)
                {
                    i = r + c * sg_xc;
                    float fcx = (0 + r) / (-1f + sg_xc);
                    float fcy = (0 + c) / (-1f + sg_yc);
                    Vector2 pnt = pnt_by_pcm(fcx, fcy);
                    vls_b[i] = new Vector2(bot_sz.x * pnt.x, bot_sz.y * pnt.y) * fscl;
                    vls_t[i] = new Vector2(top_sz.x * pnt.x, top_sz.y * pnt.y) * fscl;
                }
            }
            mesh_b.vertices = vls_b;
            mesh_t.vertices = vls_t;
        }
    }
	
	/// <summary>
	/// Eases each face sprite from its current transform toward the values in fcom_c. Because it
	/// starts from the transforms, writes made earlier in the frame (smile brows, hungry eyes) are
	/// kept and eased from.
	/// </summary>
	public virtual void explore_face()
	{
		float deltaTime = Time.deltaTime;
		// Rates per second: group height 16, eye position 0.64, scales 1.6, brow position 1.6 and
		// brow angle 224°. The atl_leyb positions instead close 28% of the gap each frame.
		float step = 1.6f * deltaTime;
		Vector2 grp_p = atl_eyegray.transform.localPosition;
		Vector2 leye_p = atl_leye.transform.localPosition;
		Vector2 leye_s = atl_leye.transform.localScale;
		Vector2 reye_p = atl_reye.transform.localPosition;
		Vector2 reye_s = atl_reye.transform.localScale;
		Vector2 leyb_p = atl_leyb.transform.localPosition;
		float leyb_s = atl_leyb.transform.localScale.y;
		Vector2 reyb_p = atl_reyb.transform.localPosition;
		float reyb_s = atl_reyb.transform.localScale.y;
		Vector2 lbrow_p = atl_lbrow.transform.localPosition;
		float lbrow_r = atl_lbrow.transform.localEulerAngles.z;
		Vector2 rbrow_p = atl_rbrow.transform.localPosition;
		float rbrow_r = atl_rbrow.transform.localEulerAngles.z;
		if (!is_dbg_lockform)
		{
			grp_p = vmv(grp_p, new Vector2(0, fcom_c.eys_h), step * 10f);
            leye_p = vmv(leye_p, fcom_c.eyel_p, step * 0.4f);
            leye_s = vmv(leye_s, fcom_c.eyel_s, step);
            reye_p = vmv(reye_p, fcom_c.eyer_p, step * 0.4f);
            reye_s = vmv(reye_s, fcom_c.eyer_s, step);
            leyb_p = vmmv(leyb_p, fcom_c.eybl_p,0.28f);
            leyb_s = fmf(leyb_s, fcom_c.eybl_s, step);
            reyb_p = vmmv(reyb_p, fcom_c.eybr_p,0.28f);
            reyb_s = fmf(reyb_s, fcom_c.eybr_s, step);
            lbrow_p = vmv(lbrow_p, fcom_c.brwl_p, step);
            lbrow_r = ama(lbrow_r, fcom_c.brwl_r, step * 140f);
            rbrow_p = vmv(rbrow_p, fcom_c.brwr_p, step);
            rbrow_r = ama(rbrow_r, fcom_c.brwr_r, step * 140f);
        }
		atl_eyegray.transform.localPosition = new Vector3(grp_p.x, grp_p.y, -0.1f);
		atl_leye.transform.localPosition = new Vector3(leye_p.x, leye_p.y, -0.1f);
		atl_leye.transform.localScale = new Vector3(leye_s.x, leye_s.y, 1);
		atl_reye.transform.localPosition = new Vector3(reye_p.x, reye_p.y, -0.1f);
		atl_reye.transform.localScale = new Vector3(reye_s.x, reye_s.y, 1);
		if(!is_stoneeye)
		   atl_leyb.transform.localPosition = new Vector3(leyb_p.x, leyb_p.y, -0.2f);
        atl_leyb.transform.localScale = new Vector3(leyb_s, leyb_s, 1);
        if(!is_stoneeye)
		   atl_reyb.transform.localPosition = new Vector3(reyb_p.x, reyb_p.y, -0.2f);
        atl_reyb.transform.localScale = new Vector3(reyb_s, reyb_s, 1);
		atl_lbrow.transform.localPosition = new Vector3(lbrow_p.x, lbrow_p.y, -0.2f);
		atl_lbrow.transform.localEulerAngles = new Vector3(0, 0, lbrow_r);
		atl_rbrow.transform.localPosition = new Vector3(rbrow_p.x, rbrow_p.y, -0.2f);
		atl_rbrow.transform.localEulerAngles = new Vector3(0, 0, rbrow_r);
	}

    /// <summary>
    /// Spring for the top form: 30% of the xy gap to the bottom form is removed per physics step,
    /// and 70% of the old velocity is kept. Example: a gap of 0.1 at dt 0.02 adds -1.5, that is
    /// 0.03 per step. The Vector2 conversion drops the z difference between the layers.
    /// </summary>
    public virtual void FixedUpdate()
    {
        Vector2 gap = tf_top.position - tf_bot.position;
        float fixedDeltaTime = Time.fixedDeltaTime;
        Vector2 vel = r_top.velocity;
        vel = vel * 0.7f - gap / fixedDeltaTime * 0.3f;
        r_top.velocity = vel;
    }

    /// <summary>
    /// Applies alpha aa to both meshes and the face sprites with white tint. aa 0.5 gives half
    /// transparency where the shaders use the material color.
    /// </summary>
    public virtual void make_a(float aa)
    {
        Color white = new Color(1, 1, 1, aa);
        tf_bot.renderer.material.color = white;
        tf_top.renderer.material.color = white;
        atl_eyegray.arenderer.material.color = white;
        atl_leye.arenderer.material.color = white;
        atl_reye.arenderer.material.color = white;
        atl_leyb.arenderer.material.color = white;
        atl_reyb.arenderer.material.color = white;
        atl_lbrow.arenderer.material.color = white;
        atl_rbrow.arenderer.material.color = white;
    }
}
