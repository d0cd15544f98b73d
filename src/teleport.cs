/*
 * Implements a paired portal. init reads the portal's angle, swing speed and swing range from XML,
 * builds its sprites, and links it both ways to another teleport with the same mirr_id. Each
 * frame, Update swings the portal, checks whether trintakle.w's last step crossed the portal line,
 * and if so hides the body, waits tl_tm, then puts it at the mirror with its position and velocity
 * rotated. The mirror's j_tm is then set so it ignores the arriving body for a while.
 */
using UnityEngine;
using System.Globalization;

[System.Serializable]
public class teleport : entity 
{	
	
	
	public atlas atl, atl_flash;
		
	/// <summary>
	/// Flash clock in seconds and the frame now shown; SetCadr is only called when the frame
	/// changes.
	/// </summary>
	public float blink_tm;
	public int blink_cr;	
	public Transform pcr_perm;
	
	
	/// <summary>
	/// Partner portal, set on both sides when the second of a pair runs init.
	/// </summary>
	public teleport mirr;	
	public int mirr_id;
	
	public Vector2 tl_pos;
	public float tl_rot;
	public Vector2 tl_vel;
	/// <summary>
	/// Delay before the hidden body reappears at tl_pos with tl_rot and tl_vel.
	/// </summary>
	public float tl_tm;
	public float vel;
	public float srot;
	/// <summary>
	/// Swing range measured from srot, sign-flipped like rot; its sign picks which side of srot the
	/// swing covers, and zero leaves the swing unbounded.
	/// </summary>
	public float mdan;
	/// <summary>
	/// While positive, this portal does not test the body; the exit portal gets st_j_tm.
	/// </summary>
	public float j_tm;
	[System.NonSerialized]
	public static float st_j_tm = 0.7f;
	
	public override entity init (System.Xml.XmlAttributeCollection ac)		
	{		
		
		// Angles are negated from the XML value and parsed culture-invariant so the decimal point
		// reads the same in every locale.
		if (ac["rot"]!=null) rot = - float.Parse(ac["rot"].Value, CultureInfo.InvariantCulture);
		srot = rot;
		if (ac["mirr_id"] != null) mirr_id = int.Parse (ac["mirr_id"].Value);
		if (ac["vel"] != null) vel = float.Parse(ac["vel"].Value, CultureInfo.InvariantCulture) / world.game_timescale;
		
		if (ac["dan"]!=null) mdan = - float.Parse(ac["dan"].Value, CultureInfo.InvariantCulture);
		
		// Sprite frame is mirr_id modulo 4, so ids 1 and 5 both show frame 1.
		int hmr = mirr_id % 4;
		
		if (!is_helpmode)
		{
			atl = atlas.create_single (transform, 
					texpack.tu_byname("teleport"),new Vector2(2, 2),new Vector2(0.5f, 0.72f) 	);			
			atl.SetCadr(hmr);		
			
			
			atl_flash = atlas.create (transform, new Vector3(0, 0, 0), 
					Resources.Load("tex/objects/tp_anim_particle", typeof(Texture2D)) as Texture2D, 1);
			atl_flash.make_atlasset(0,new Vector2(0, 170),new Vector2(256, 170), 
					new Vector2(1*2, 1*3), new Vector2(135, 37));
			atl_flash.SetScale(0.25f * gscl);
			atl_flash.SetShader(Shader.Find ("Added/Additive"));
			atl_flash.transform.position = new Vector3 (0, 0, -0.1f);
			
			pcr_perm = (Instantiate (Resources.Load("objs/_particles/par_drops_a_tel") as GameObject) as GameObject).transform;
			pcr_perm.parent = transform;
			pcr_perm.localPosition = new Vector3 (0, 0, 0.5f);			
		}
		else
		{	
			atl = atlas.create_single (transform, texpack.tu_byname("teleport_training"),
				new Vector2(1, 1),new Vector2(0.5f, 0.69f) 	);			
			atl.SetColorizedShader();
		}
		
		
		
		
		transform.position = world.v3accurate(new Vector3(ps.x, ps.y, 1 ) );
		transform.eulerAngles = new Vector3 (0, 0, rot);
		
		
		
		entity e=null;
		bool stl=false;
		
		// Stops at the first teleport in objs with the same mirr_id and sets mirr on both sides.
		for (int i=0; i < objs.length && !stl; i++)
		{
			e = objs[i] as entity;
			if (e && e.tp==w_type.teleport && (e as teleport).mirr_id == mirr_id )
			{
				mirr = e as teleport;
				(e as teleport).mirr = this;
				stl = true;
			}	
		}		
		j_tm = 0;
		
		return this;
		
	}
	
	public virtual void Update ()		
	{
		float dt = Time.deltaTime;		
		trintakle jw = trintakle.w;
		
		if (vel != 0)
		{
			// The angle moves vel*dt*10 degrees per frame; once outside srot..srot+mdan it steps
			// back twice that amount and vel flips, so with srot 0 and mdan 30 it turns around
			// just past 30.
			rot += vel * dt*10;
			
			bool bsl;
			if (mdan > 0) 
				bsl = rot > srot + mdan || rot < srot;
			else bsl = (mdan < 0)?rot < srot + mdan || rot > srot : false;
			if (bsl)
			{
				rot -= vel * dt*10*2;
				vel = -vel;
			}
			
			transform.eulerAngles = new Vector3 (0, 0, rot);
		}
		
		
		if (j_tm > 0) j_tm -= dt;
		else 
		{
			// Tests only a body that is available and has no attachments; a hidden body is
			// unavailable, so the 0.5 s transfer cannot trigger again.
			if (trintakle.w.jt_conn_cnt==0 && trintakle.w.is_available) 
			{
				Vector2 pp1 = jw.transform.position,
						pp2 = jw.rigidbody.velocity,
						pt = jw.ppos1,
						lp = transform.position;
				
				
				// The portal is a 3.4-unit segment through its centre, along its rotation.
				float ra = transform.eulerAngles.z * Mathf.PI / 180;
				Vector2 l2 = new Vector2(Mathf.Cos(ra), Mathf.Sin(ra) ) * 1.7f;
				Debug.DrawLine(lp-l2,lp+l2, Color.green);
				
				// The body's last step runs from its current position back to ppos1, its position
				// one frame earlier.
				if (logic.intersect (lp-l2, lp+l2, pp1, pt) ) 
				{
					
					Vector2 np = pt-pp1;
					// dd is the angle between the reversed step and the portal normal; only a body
					// arriving within 90 degrees from the normal side passes.
					float dd = logic.a_norm (Mathf.Atan2 (np.y,np.x) - Mathf.PI/2 - ra);					
					if (Mathf.Abs(dd) < Mathf.PI/2)
					{
						Vector2 mp = mirr.transform.position - transform.position;
						// Exit point: the body's offset from this portal, rotated by dd, added to
						// the mirror's position.
						Vector2 np2 = lp + mp + logic.vrot(pp1-lp, dd );
						
						
						// dd now holds the angle between the portals plus 180 degrees; with equal
						// portal angles the velocity is simply reversed.
						dd = (mirr.transform.eulerAngles.z - transform.eulerAngles.z) * Mathf.PI / 180 + Mathf.PI;
					
						
						tl_vel = logic.vrot(pp2, dd );
						tl_pos = np2;
						tl_rot =  dd;
						
						tl_tm = 0.5f;
						trintakle.w.make_hide (true);
						sounds.play(snd.steleport_ation);
						
						make_chpok ();
					}
				}
				else  if (jw.jbody.c_anm == cmpr_anim.a_free  &&
						  logic.intersect (lp-l2, lp+l2, pp1, pp1+pp2*0.7f) )
				{				
				
				
					Vector2 np = pt-pp1;
					float dd = logic.a_norm (Mathf.Atan2 (np.y,np.x) - Mathf.PI/2 - ra);					
					if (Mathf.Abs(dd) < Mathf.PI/2 && !jtakle.twalling && trintakle.w.jt_conn_cnt == 0)
					{
						jw.jbody.make_animation(cmpr_anim.a_teleport_in);
						acheivement.acheive(ach_n.ache_Teleportation_Fan);
						acheivement.acheive(ach_n.ache_Teleportation_Master);
					}
				}
				
			}			
		}
		
		if (tl_tm > 0)
		{
			tl_tm -= dt;
			// Unhide comes first so make_teleportation's position wins over the restored hid_pos.
			if (tl_tm <=0)
			{
				tl_tm = 0;
				jw.make_hide(false);
				jw.make_teleportation (tl_pos, tl_rot );
				jw.come_thru_tlprt (mirr_id);
				jw.rigidbody.velocity = tl_vel;
				
				
				// Turns the body so its up axis follows the velocity: (1,0) gives -90 degrees.
				jw.jbody.transform.eulerAngles = new Vector3 (0, 0, -Mathf.Atan2 (tl_vel.x, tl_vel.y) * 180 / Mathf.PI);
				
				jw.jbody.make_animation(cmpr_anim.a_teleport_out);
				
				
				// Stops the mirror from sending the body straight back.
				mirr.j_tm = st_j_tm;
				mirr.make_chpok();
				sounds.play(snd.steleport_ation1);
				
			}
		}
		
		if (!is_helpmode && blink_tm >= 0)
		{
			// Runs at 90 to 100 percent of real time so flashes drift apart; frames last 0.1 s and
			// wrap after frame 6.
			blink_tm += dt * (0.9f + Random.value*0.1f);
			int bc = (int)(blink_tm / 0.1f);
			if (bc < 0 || bc > 6)
			{
				bc = 0; 
				blink_tm = 0;
			}
			if (blink_cr != bc)
			{
				blink_cr = bc;
				atl_flash.SetCadr(blink_cr);
			}
		}		
	}
	
	
	public virtual void make_chpok()
	{
		Vector2 pp = transform.position;
		if (!is_helpmode)
		{
			// Burst sits at z -1.8 in front of the portal, turned with its angle.
			particler p = particler.create(new Vector3(pp.x, pp.y, -1.8f), 8, 20, 1.3f);
			p.transform.eulerAngles = new Vector3(0, 0, rot);
		}
	}	
		
		
	
	public override void make_a (float aa)
	{
		atl.renderer.material.color = new Color (1, 1, 1, aa);
	}
}
