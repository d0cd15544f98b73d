/*
 * Drives one rope built from a fixed pool of jointed chain segments that hang off a base body
 * (jt_bass). The rope grows and shrinks one segment at a time as its tip is dragged by the
 * pointer, latched to a wall, steered toward a ghost offset, or pinned to an entity. init_trin
 * must run first, because it builds the pool, the trace and the atlas that the other methods use.
 * explore is the per-step driver: it measures the rope, runs behave_pulling, handles hold timers,
 * cuts and over-stretch, then calls explore_trace to preview a jump arc. The static fields
 * tpulling and twalling name the one dragged instance and the one wall-latching instance shared by
 * all instances, and the tw_* fields describe that latch.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;


[Serializable]
public class jtakle:MonoBehaviour
{
         /// <summary>
         /// Minimum segment count that explore keeps while the rope is not attached; it defaults to
         /// 0, so a free rope can shrink away completely.
         /// </summary>
         [System.NonSerialized]
        public static int chains_free_min_cnt;
		/// <summary>
		/// Minimum segment count while attached; tj_attach tops the rope up to this count before
		/// pinning it.
		/// </summary>
		[System.NonSerialized]
		public static int chains_min_cnt=7;
		/// <summary>
		/// Pool size and the upper bound on chains_cnt; with the defaults the full rope length is
		/// 0.41 * 13 = 5.33.
		/// </summary>
		[System.NonSerialized]
		public static int chains_max_cnt=13;
		/// <summary>
		/// Spacing between neighbouring segments and the unit behind every length threshold in this
		/// class.
		/// </summary>
		[System.NonSerialized]
		public static float chain_len=0.41f;
		/// <summary>
		/// Seconds a wall latch counts down in behave_pulling before it turns into a real
		/// attachment.
		/// </summary>
		[System.NonSerialized]
		public static float tw_time_start=0.6f;
		/// <summary>
		/// Used in the trace object's name and passed to make_attach, so it should differ between
		/// instances.
		/// </summary>
		public int thisj_idx=0;
		public Joint jt;
		public Transform trin;
		public Transform jt_bass;
		public Transform jt_connb;
		public entity jt_conne;
		/// <summary>
		/// Offset of the pinned tip from the attach point at the moment of attaching; explore
		/// multiplies it by 0.7 each step and zeroes it below 0.1, so a length of 1 reaches zero on
		/// the seventh step and the tip eases onto the point.
		/// </summary>
		public Vector2 jt_anc;
		public Vector2 jtf_anc;
		/// <summary>
		/// Straight distance from the base to the last segment, written by explore.
		/// </summary>
		public float jt_len;
		/// <summary>
		/// True once jt_len reaches 0.41 * 12 * 0.97, about 4.77 with the defaults; it selects the
		/// long-jump branch in make_trelease and enables explore_trace.
		/// </summary>
		public bool is_maxlen;
		/// <summary>
		/// While set, explore runs behave_pulling toward jt_bass plus ghost_p.
		/// </summary>
		public bool is_as_ghost;
		public Vector2 ghost_p;
		public wtrace trc_p;
		public Vector2[] trcp_vs;
		/// <summary>
		/// Ramp from 0 to 1 as the straight length goes from 60% to 100% of the full rope length;
		/// it scales jump timing and the sprite width.
		/// </summary>
		public float stretch_jk;
		public Vector2 jump_dir;
		public bool is_fullstretch;
		public bool is_breakinrest;
		/// <summary>
		/// Countdown set to 1 + chains_cnt on release and decremented once per explore step.
		/// </summary>
		public int is_just_released;
		/// <summary>
		/// Blocks pointer pulling after a release or detach until explore finds the rope shrunk to
		/// its minimum length.
		/// </summary>
		public bool is_released;

		[System.NonSerialized]
		public static float col_width=0.2f;
		[System.NonSerialized]
		public static float col_lenk=2f;
		[System.NonSerialized]
		public static float jmp_pow=1.31f;

		public float break_len;
		public Vector2 mid_vel;

		/// <summary>
		/// 1 minus the summed segment path length over the full length, clamped to 0.02..1.
		/// </summary>
		public float stretch_k;
		/// <summary>
		/// hold_tm counts down from hold_tm0; while it is nonzero explore raises the minimum length
		/// and detaches when the time runs out. Both are reset to zero here and in tj_detach.
		/// </summary>
		public float hold_tm0;
		public float hold_tm;
		
		/// <summary>
		/// chains is allocated once at chains_max_cnt; only the prefix [0, chains_cnt) is active,
		/// and the rest sits kinematic with its sprite parked away.
		/// </summary>
		public jtakle_chain[] chains;
		public int chains_cnt=0;
		/// <summary>
		/// Smoothed point list built by make_cnpcalc.
		/// </summary>
		public Vector2[] cnp;
		public float[] cn_lens;
		/// <summary>
		/// Always chains[chains_cnt - 1], or null when no segment is active.
		/// </summary>
		public jtakle_chain chain_last;
		
		public Vector2[] vcs;
		
		public atlas al_takl;
		/// <summary>
		/// Added to the base distance that Update must exceed before it shows the sprite.
		/// </summary>
		public float dmn_l;
		/// <summary>
		/// Cycles 0, 1, 2 so that successive first segments play three different pull sounds in
		/// turn.
		/// </summary>
		public int spull_ind;
		/// <summary>
		/// The one instance currently dragged by the pointer; it is shared by every instance and
		/// cleared on release or attach.
		/// </summary>
		[System.NonSerialized]
		public static jtakle tpulling;
        /// <summary>
        /// The one instance latching to a wall; tw_wall, tw_walle, tw_anc and tw_time describe that
        /// latch.
        /// </summary>
        [System.NonSerialized]
        public static jtakle twalling;
        [System.NonSerialized]
        public static Transform tw_wall;
        [System.NonSerialized]
        public static entity tw_walle;
        [System.NonSerialized]
        public static Vector3 tw_anc;
        [System.NonSerialized]
        public static float tw_time=0;
        /// <summary>
        /// Set by explore_trace when it draws a jump preview.
        /// </summary>
        [System.NonSerialized]
        public static bool is_jumpready=false;
		public float j_velv;
		public bool is_show_vels;

        /// <summary>
        /// Links the visible transform and prepares all pooled state. Every segment is created up
        /// front, so adding and removing segments later only toggles joints, kinematic flags and
        /// sprite positions.
        /// </summary>
        public virtual void init_trin(GameObject b_go)
		{
			trin=b_go.transform;
			Vector2 bas_p=jt_bass.position;

		    chains_cnt=0;
		    chains=new jtakle_chain[chains_max_cnt];
		    for (int i=0;i<chains_max_cnt;i++)
		    {
		        chains[i]=jtakle_chain.create_jc(this,new Vector3(0,0,0));
		        chains[i].gameObject.name="jtakle_ch_"+i;
		    }
		    chain_last=null;
		    // The trace holds 24 points, which explore_trace fills with a predicted arc.
		    trc_p=wtrace.create_trace(Color.white,"trn_potential_jt"+thisj_idx);
		    trc_p.transform.position=new Vector3(0,0,-1.8f);
		    trcp_vs=new Vector2[ 24];
		    trc_p.apply_vls(trcp_vs);
            Vector2 texdim = new Vector2(286, 90);
            float at_rezy = 0, at_rezh = 45;
            float at_rezx = texdim.x - at_rezy - at_rezh;
            string tn = null;
            // Help mode uses the training texture with a colorized shader; otherwise the normal
            // character atlas is loaded.
            if (trintakle.w.is_helpmode == false)
            {
                tn = "char_atl";
                al_takl.SetTexture(texpack.tex4name(tn));
                al_takl.Set2tex_alpha(texpack.a_tex4name(tn));
            }
            else
            {
                tn = "char_atl_training";
                al_takl.SetTexture(texpack.tex4name(tn));
                al_takl.Set2tex_alpha(texpack.a_tex4name(tn));
                 al_takl.SetColorizedShader();
            }
            al_takl.make_atlasset(0, new Vector2(6, 385), new Vector2(419, 125), new Vector2(1, 1), new Vector2(0, 0 + 62));
            al_takl.SetVisible(false);
		    // Starts detached, with no hold timer and no release state.
		    hold_tm=0;
		    hold_tm0=0;
		    is_fullstretch=false;
		    is_breakinrest=false;
		    is_just_released=0;
		    is_released=false;
		    jt_connb=null;
		    jt_conne=null;
		}

		
		/// <summary>
		/// Activates the next pooled segment one chain_len from the current tip toward dv and joins
		/// it to the tip. It does nothing once the pool is full.
		/// </summary>
		public virtual void make_add_chain(Vector2 dv)
		{
            if (chains_cnt == chains_max_cnt)
                return;
			bool is_c0=chains_cnt>0;

			// The new segment hangs off the last active segment, or off the base when none is
			// active.
			Transform chp=is_c0?chain_last.trigid.transform:jt_bass;
			Vector2 chp_p=chp.position;
			Vector2 ddv=dv-chp_p;
		    // If dv sits exactly on the tip, the direction falls back to the one from the base,
		    // and finally to straight up, so normalising never divides by zero.
		    if (ddv.magnitude == 0)
		    {
		        ddv = dv - (Vector2) jt_bass.position;
		        if (ddv.magnitude == 0)
		            ddv = (Vector2) new Vector3(0.0f, 1f, 0.0f);
		    }
			// Rescales the direction to chain_len; for example (3, 4) becomes (0.246, 0.328).
			ddv=ddv/ddv.magnitude*chain_len;
		    // The segment sits at the offset point only while its joint is created, and is then
		    // moved back onto the tip position.
		    chains[chains_cnt].trigid.transform.position = new Vector3(chp_p.x + ddv.x, chp_p.y + ddv.y, 0.0f);
		    // The first segment joins the base Rigidbody through make_tjoint and its joint is
		    // stored in jt; later segments join the previous one, whose jtcom keeps the joint.
		    if (is_c0)
		        chain_last.jtcom = chains[chains_cnt].make_hjoint(chain_last.trigid);
		    else
		        jt = chains[chains_cnt].make_tjoint(jt_bass.GetComponent<Rigidbody>());
		    chains[chains_cnt].trigid.transform.position = new Vector3(chp_p.x, chp_p.y, 0.0f);
		    if (chains[chains_cnt].tsprite)
		        chains[chains_cnt].tsprite.localPosition = new Vector3(0.0f, 0.0f, -4f);
		    // When the rope is pinned, only the newest segment is kinematic, so the previous tip
		    // is handed back to physics and the pin moves outward.
		    if (jt_connb != null)
		    {
		        if (is_c0)
		            chain_last.trigid.isKinematic = false;
		        chains[chains_cnt].trigid.isKinematic = true;
		    }
		    else
		        chains[chains_cnt].trigid.isKinematic = false;
		    chain_last = chains[chains_cnt];
		    chains_cnt++;
		    
		}

		/// <summary>
		/// Deactivates the last segment by destroying both of its joints, making it kinematic and
		/// parking its sprite at -555. It does nothing on an empty rope.
		/// </summary>
		public virtual void make_sub_chain()
		{
            if (chains_cnt == 0)
                return;
            if (chain_last.jt)
                UnityEngine.Object.Destroy(chain_last.jt);
            if (chain_last.jtcom)
                UnityEngine.Object.Destroy(chain_last.jtcom);
            chain_last.trigid.isKinematic = true;
            if (chain_last.tsprite)
                chain_last.tsprite.localPosition = new Vector3(-555f, -555f, -4f);
			chains_cnt--;
			if(chains_cnt!=0)
			{
				chain_last=chains[chains_cnt-1];
				// While attached, the new last segment becomes the kinematic pin and takes the
				// removed segment's position, so the attach point does not jump.
				if (jt_connb!=null)
				{
					chain_last.trigid.isKinematic=true;
					chain_last.trigid.transform.position=chains[chains_cnt].trigid.transform.position;
				}
			}
			else
			{
				// With no segments left, the base joint reference and chain_last are cleared, and
				// make_add_chain will rebuild from the base.
				jt=null;
				chain_last=null;
			}	
		}

		
		/// <summary>
		/// Shows the atlas sprite only when more than two segments exist and the pin lies farther
		/// than k1 from trin, and hides it otherwise. With dmn_l = 0, k1 = 0.7 * 0.64 = 0.448.
		/// </summary>
		public virtual void Update()
		{
			bool is_shown=false;
		    if (this.chains_cnt>2)
		    {
		        Vector2  sp=this.trin.position;
		        Vector2  ep=this.pin_pos();
		        
		        Vector2 d1=ep-sp;
		        float dst =d1.magnitude;

		        float k1 = 0.8f;
		        k1 = (0.7f + dmn_l)*k1*k1;
		        
                if(dst > k1)
                {
                    Vector2 d1n = d1/dst*k1;
                    float rt=Mathf.Atan2(d1.y,d1.x);
                    float rtd=rt*180/Mathf.PI;
                    Vector2  vc=sp+d1n;
                    Vector2  p1=sp+d1n;
                    Vector2 p2=ep;
                    this.al_takl.SetVisible(true);
                    // The sprite starts k1 along the line and is scaled along x to cover the
                    // remaining distance. The y scale narrows from 0.65 at stretch_jk 0 to 0.31 at
                    // stretch_jk 1, times lgscl.
                    float shx=(dst-k1)/(al_takl.asize.x*390/419);                
                    al_takl.transform.position=new Vector3(p1.x,p1.y,-2.5f);
                    al_takl.transform.eulerAngles=new Vector3(0,0,rtd);
                    al_takl.transform.localScale=new Vector3(shx,(0.65f-stretch_jk*0.34f)*trintakle.w.lgscl,1);
					is_shown=true;
		        } 
		    }
		    if (!is_shown)
		    {
		        this.al_takl.SetVisible(false);
		    }

		}

        /// <summary>
        /// Per-step driver that reads pointer state from help_sym in help mode or control
        /// otherwise. It measures the rope, updates the stretch values, then runs pulling, hold,
        /// cut, length-keeping, base-drag and break logic before explore_trace.
        /// </summary>
        public virtual void explore()
		{
		    float dt = Time.deltaTime;
		    int ml = 0;
		    int ml_use = 0;
		    Vector2 mp = new Vector2();
		    Vector2 mp1 = new Vector2();
            if (world.w.is_helpmode == true)
            {
                ml = help_sym.ml;
                ml_use = help_sym.ml_use;
                mp = help_sym.mp;
                mp1 = help_sym.mp1;
            }
            else
            {
                ml = control.ml;
                ml_use = control.ml_use;
                mp = control.mp;
                mp1 = control.mp1;
            }
		    // chains_csz is the path length through base and segments, and chains_full_len1 is the
		    // straight base-to-tip distance; both stay 0 on an empty rope.
		    float chains_full_len1 = 0.0f;
            float chains_csz = 0.0f;
		    if (this.chains_cnt != 0)
		    {
		        for (int i = 0; i < this.chains_cnt - 1; ++i)
		            chains_csz += (this.chains[i + 1].trigid.transform.position - this.chains[i].trigid.transform.position).magnitude;
		        chains_csz += (this.chains[0].trigid.transform.position - this.jt_bass.position).magnitude;
                chains_full_len1 = (this.chain_last.trigid.transform.position - this.jt_bass.position).magnitude;
		    }
		    float chains_full_len = jtakle.chain_len*(float) jtakle.chains_max_cnt;
		    float chains_vis_len = jtakle.chain_len*(float) this.chains_cnt;
		    this.jt_len = chains_full_len1;
		    this.is_maxlen = !((double) this.jt_len < (double) jtakle.chain_len*(double) (jtakle.chains_max_cnt - 1)*0.970000004768372);
		    // For example, a path length of 2.665 against 5.33 gives stretch_k = 0.5.
		    this.stretch_k = 1f - chains_csz/chains_full_len;
		    if (this.stretch_k > 1)
		        this.stretch_k = 1f;
		    else if (this.stretch_k < 0.02f)
		        this.stretch_k = 0.02f;
		    // slen = 3.198 with the defaults, so a straight length of 4.264 gives stretch_jk =
		    // 1.066 / 2.132 = 0.5.
		    float slen = chains_full_len*0.6f;
		    if (chains_full_len1 > slen)
		    {
		        this.stretch_jk = 1f;
		        if (chains_full_len1 < chains_full_len)
		            this.stretch_jk = (chains_full_len1 - slen)/(chains_full_len - slen);
		    }
		    else
		        this.stretch_jk = 0.0f;
		    if (this.is_just_released != 0)
		        this.is_just_released--;
		    // Pointer pulling needs button state 2, no attachment and no pending release; a wall
		    // latch or ghost mode pulls regardless.
		    bool is_pulling = (jtakle.tpulling == this && ml == 2 && !this.jt_connb && !this.is_released) || jtakle.twalling == this || this.is_as_ghost;
		    if (is_pulling)
		        this.behave_pulling();
		    // A button state outside 1..2 ends this instance's pointer drag.
		    if (jtakle.tpulling == this && (ml < 1 || ml > 2))
		        this.make_trelease();
            int min_leng = !this.jt_connb ? jtakle.chains_free_min_cnt : jtakle.chains_min_cnt;
		    // During a hold, told runs from 0 to 1 and raises the minimum from 7 toward 11 (7 + 6
		    // * told * 2/3, which is 9 at told 0.5). The rope grows by at most one segment per
		    // step, and once told passes 1 it detaches and releases.
		    if (this.hold_tm != 0)
		    {
		        this.hold_tm -= dt;
		        float told = 1f - this.hold_tm/this.hold_tm0;
		        min_leng = (int) ((double) jtakle.chains_min_cnt + (double) (jtakle.chains_max_cnt - jtakle.chains_min_cnt)*(double) ((double) told*2.0/3.0));
		        if (told > 1)
		        {
		            this.tj_detach();
		            this.make_trelease();
		            return;
		        }
		        if (this.chains_cnt < min_leng)
		            this.make_add_chain(this.pin_pos());
		    }
		    if (this.chains_cnt != 0)
		    {
		        // Keeps the pinned tip on the connected body at jt_anc plus the entity's conn_pos,
		        // and zeroes its velocity if it is not kinematic.
		        if (this.jt_connb != null)
		        {
		            Vector2 cvp = (Vector2) (this.jt_connb.position + (Vector3) this.jt_anc + (Vector3) this.jt_conne.conn_pos(this));
		            this.chain_last.trigid.transform.position = (Vector3) cvp;
		            if (!this.chain_last.trigid.isKinematic)
		            {
		                this.chain_last.trigid.velocity = new Vector3(0.0f, 0.0f, 0.0f);
		                this.chain_last.trigid.angularVelocity = new Vector3(0.0f, 0.0f, 0.0f);
		            }
		            // A pointer swipe from mp1 to mp that crosses the rope cuts it, but only when
		            // nobody is dragging, the world is cuttable and touchable, and the input is
		            // fresh (state 2, ml_use 0).
		            if (!jtakle.tpulling && trintakle.w.is_cutable && (trintakle.w.is_touchable && ml == 2 && (ml_use == 0 && this.test_intersect(mp1, mp))))
		            {
		                this.tj_detach();
		                this.make_trelease();
		                return;
		            }
		            if (this.jt_anc.magnitude > 0)
		            {
		                this.jt_anc = this.jt_anc*0.7f;
		                if (this.jt_anc.magnitude < 0.1f)
		                    this.jt_anc = new Vector2(0.0f, 0.0f);
		            }
		        }
		        // Above the minimum the segments are straightened along base-to-tip. At or below
		        // it the inner segments are steered onto a zigzag whose side offset ll is the
		        // per-segment slack: 7 segments spanning 2.1 give 0.41 - 0.3 = 0.11.
		        if (!is_pulling)
		        {
		            Vector2 smp = (Vector2) this.jt_bass.position;
		            Vector2 mp_smp = (Vector2) this.chain_last.trigid.transform.position - smp;
		            if (this.chains_cnt > min_leng)
		            {
		                if (trintakle.w.jt_conn_cnt != 1 || jtakle.tpulling || jtakle.twalling)
		                    this.takle_stretch(1, smp, mp_smp/this.jt_len, 0.5f);
		            }
		            else
		            {
		                float sh = 0.9f;
		                float ll = jtakle.chain_len - (mp_smp.magnitude/(float) (0 + chains_cnt));
		                if (ll < 0)
		                    ll = 0.0f;
		                float rt = Mathf.Atan2(mp_smp.y, mp_smp.x) + 1.570796f;
		                Vector2 oshift = new Vector2(Mathf.Cos(rt), Mathf.Sin(rt))*ll;
		                float rast_l = 50f;
		                // An active hold nearly disables the zigzag steering (blend 0.01 instead
		                // of 0.9).
		                if (this.hold_tm0 != 0)
		                    sh = 0.01f;
		                // Segment i targets fraction (1 + i) / chains_cnt of the base-to-tip line,
		                // offset to alternating sides, with velocity capped at 50.
		                for (int i = 1; i < this.chains_cnt - 1; ++i)
		                {
		                    Vector2 sp = smp + mp_smp*((float) (1 + i)/(float) (0 + chains_cnt)) + (i%2 == 0 ? -oshift : oshift);
		                    Vector3 rp = this.chains[i].trigid.transform.position;
		                    Vector3 vl = new Vector3(sp.x - rp.x, sp.y - rp.y, 0.0f)/dt;
		                    float m = vl.magnitude;
		                    if (m > rast_l)
		                        vl = vl/m*rast_l;
		                    this.chains[i].trigid.velocity = this.chains[i].trigid.velocity*(1f - sh) + vl*sh;
		                }
		            }
		            if (this.hold_tm0 == 0f)
		            {
		                float addf = chains_csz - chains_full_len1;
		                if (addf < 0)
		                    addf = 0.0f;
		                float vam = !this.jt_connb ? 32f : 5f + addf*10f;
		                float bsk = 1.02f;
                        // Removes a segment when the straight length falls below (visible length -
                        // chain_len) * 1.02, or always when unattached and above the minimum.
                        // Attached ropes also grow past (visible length + chain_len) * 1.02; at 9
                        // segments these bounds are 3.35 and 4.18.
                        if (chains_cnt > min_leng && ((double)chains_full_len1 < ((double)chains_vis_len - (double)jtakle.chain_len * 1.0) * (double)bsk || !this.jt_connb))
                        {
                            this.make_sub_chain();
                        }
                        else if ((this.jt_connb && chains_cnt < chains_max_cnt && (double)chains_full_len1 > ((double)chains_vis_len + (double)jtakle.chain_len * 1.0) * (double)bsk))
                        {
                            this.make_add_chain(this.pin_pos());
                        }

		                // An attached rope longer than jts_len drags the base toward the pin by
		                // (length / jts_len - 1) * 1.06 times the pin offset, capped at speed 36;
		                // for example jts_len 4 and length 5 give a factor of 0.265.
		                float vlj = trintakle.w.jts_len;
		                float mlj = jtakle.chain_len*(float) jtakle.chains_max_cnt*0.64f;
		                if (chains_full_len1 > vlj && this.jt_connb)
		                {
		                    Vector2 bv = (Vector2) this.jt_bass.GetComponent<Rigidbody>().velocity;
		                    Vector2 pin_d = this.pin_pos() - (Vector2) this.jt_bass.position;
		                    float kk = (float) ((double) chains_full_len1/(double) vlj - 1.0)*1.06f;
		                    bv = bv + pin_d*kk;
		                    if (bv.magnitude > 36)
		                        bv = bv/bv.magnitude*36f;
		                    this.jt_bass.GetComponent<Rigidbody>().velocity = bv;
		                }
		                // Beyond 1.22 times the full length (about 6.50) the rope detaches, except
		                // in room 2 of level 18.
		                if (chains_full_len1 > chains_full_len*1.22f && (world.w.room != 2 || world.w.level != 18))
		                {
		                    this.tj_detach();
		                    sounds.play(snd.sdrop);
		                }
		            }
		        }
		    }
		    this.explore_trace();
		    if (this.is_released && this.chains_cnt <= min_leng)
		        this.is_released = false;
		}

        /// <summary>
        /// Moves the rope toward a target: the pointer when dragged, the base plus ghost_p in ghost
        /// mode, otherwise the wall anchor, refreshed from conn_pos each step. It then adds or
        /// removes one segment to follow the target's distance.
        /// </summary>
        public virtual void behave_pulling()
		{
		    float dt = Time.deltaTime;
		    float chains_full_len = jtakle.chain_len*(float) jtakle.chains_max_cnt;
		    Vector2 mp = new Vector2();
		    if (jtakle.tpulling == this)
		        mp = !world.w.is_helpmode ? control.mp : help_sym.mp;
		    else if (this.is_as_ghost)
		        mp = (Vector2) (this.jt_bass.position + (Vector3) this.ghost_p);
		    else
		    {
		        jtakle.tw_anc = jtakle.tw_walle.conn_pos(this);
		        mp = (Vector2) (jtakle.tw_wall.position + jtakle.tw_anc);
		    }
		    Vector2 sp = (Vector2) this.jt_bass.position;
		    Vector2 d_sm = mp - sp;
		    float l_sm = d_sm.magnitude;
		    // Floors the distance so the later division for the unit direction never hits zero.
		    if (l_sm < 0.001f)
		        l_sm = 0.001f;
		    if (jtakle.tpulling == this)
		    {
		        if (l_sm > chains_full_len*1f)
		            this.is_fullstretch = true;
		        else
		            this.is_fullstretch = false;
		        // Pointer targets beyond the full rope length are pulled back onto a circle of
		        // that radius.
		        if (l_sm > chains_full_len)
		        {
		            mp = sp + new Vector2(d_sm.x/l_sm*chains_full_len, d_sm.y/l_sm*chains_full_len);
		            d_sm = d_sm/l_sm*chains_full_len;
		            l_sm = jtakle.chain_len*(float) jtakle.chains_max_cnt;
		        }
		        this.takle_stretch(0, sp, d_sm/l_sm, 1f);
		        // While other ropes are attached, a rope of 3..12 segments drags the base toward
		        // the pointer. mlk = (distance - 0.82) / 5.33, capped at 1, is squared, so a
		        // distance of 3.485 applies a quarter of d_sm * dt * 70 * attached count.
		        int chb = 2;
		        if (trintakle.w.jt_conn_cnt > 0 && (this.chains_cnt > chb && this.chains_cnt < jtakle.chains_max_cnt))
		        {
		            float mlk = (l_sm - jtakle.chain_len*(float) chb)/(jtakle.chain_len*(float) jtakle.chains_max_cnt);
		            if (mlk > 1)
		                mlk = 1f;
		            Vector2 jt_vel = d_sm*dt*70f*(float) trintakle.w.jt_conn_cnt;
		            Vector3 trv = this.jt_bass.GetComponent<Rigidbody>().velocity + (Vector3) jt_vel*mlk*mlk;
		            this.jt_bass.GetComponent<Rigidbody>().velocity = trv;
		        }
		        if (chains_cnt > 1)
		        {
		            Vector2 ch_pullp = (Vector2) this.chains[this.chains_cnt - 1].trigid.transform.position;
		            if (trintakle.w.is_helpmode == true)
		                ch_pullp = help_sym.mp;
		            // On success the drag ends and the method returns before any length change.
		            entity tp = entity.test_2connect(ch_pullp, this);
		            if (tp && this.tj_attach(tp, entity.t2c_anch))
		            {
		                jtakle.tpulling = null;
		                return;
		            }
		        }
		    }
		    else if (jtakle.twalling == this)
		    {
		        // The wall-latched tip is held on the anchor while the countdown runs, then
		        // tj_attach converts the latch into an attachment.
		        if (this.chains_cnt != 0)
		            this.chain_last.trigid.transform.position = (Vector3) mp;
		        this.takle_stretch(0, sp, d_sm/l_sm, 0.7f);
		        jtakle.tw_time = jtakle.tw_time - dt;
		        if (jtakle.tw_time <= 0)
		        {
		            this.tj_attach(jtakle.tw_walle, (Vector2) jtakle.tw_anc);
		            jtakle.twalling = null;
		            return;
		        }
		    }
		    else
		        this.takle_stretch(0, sp, d_sm/l_sm, 0.03f);
		    float chains_vis_len = jtakle.chain_len*(float) this.chains_cnt;
		    // The one-chain_len gap between the grow and shrink bounds stops the rope from
		    // flipping each step; with 5 segments it grows past 2.46 and shrinks below 2.05.
		    if ((double) l_sm > (double) chains_vis_len + (double) jtakle.chain_len && this.chains_cnt < jtakle.chains_max_cnt)
		    {
		        if (this.chains_cnt == 0)
		        {
		            int i = this.spull_ind;
		            if (i == 0)
		                sounds.play(snd.spull);
		            else if (i == 1)
		                sounds.play(snd.spull1);
		            else if (i == 2)
		                sounds.play(snd.spull2);
		            this.spull_ind = (this.spull_ind + 1)%3;
		        }
		        this.make_add_chain(mp);
		    }
		    else if (l_sm < chains_vis_len && this.chains_cnt != 0)
		        this.make_sub_chain();
		}

		/// <summary>
		/// Predicts the jump arc and writes it into the trace, or hides the trace. An arc needs a
		/// jumpable, non-kinematic world body, a maximal rope, and either two or more attached
		/// ropes with nobody dragging or this rope being dragged with at least one attached.
		/// </summary>
		public virtual void explore_trace()
		{
		    if (world.w.is_helpmode && world.w.level == 0 && world.w.room == 0)
		        return;
		    Vector2 jp = (Vector2) this.jt_bass.position;
		    int w_tew_cnt = trintakle.w.jt_conn_cnt;
            bool test_act = false;
		    if (trintakle.w.is_jumpable && !trintakle.w.GetComponent<Rigidbody>().isKinematic && (!jtakle.tpulling && w_tew_cnt > 1 || jtakle.tpulling == this && w_tew_cnt > 0))
		    {
                test_act = false;
                int st_len = this.trcp_vs.Length;
                Vector2 jmpd = new Vector2(0, 0);
                if (this.jt_bass && this.chain_last)
                    jmpd = (Vector2)(this.jt_bass.position - this.chain_last.trigid.transform.position);
                this.jump_dir = jmpd;
                float jbl = jmpd.magnitude;
                if (jbl > 0.001f && this.is_maxlen)
                {
                    // Launch speed is twice the tip-to-base distance clamped to 4..13, times 1.31;
                    // a distance of 4.8 gives 12.576.
                    float prl = jbl * 2;
                    if (prl < 4)
                        prl = 4;
                    if (prl > 13)
                        prl = 13;
                    prl *= jtakle.jmp_pow;
                    jmpd = jmpd / jmpd.magnitude * prl;
                    Vector2 gsh = new Vector2(0, 0);
                    float gdt = 0.2f;
                    Vector2 sv = jp;
                    this.trcp_vs[0] = sv;
                    bool is_mly = false;
                    // Integrates 23 steps of 0.2 s with gravity scaled by 1.05.
                    for (int i = 1; i < st_len; i++)
                    {
                        Vector2 rv1 = jmpd * gdt;
                        Vector2 adv = jp + gsh + rv1;
                        Vector4 collres = !is_mly ? batut.test_intersect(sv, adv) : new Vector4(-5555, 0, 0, 0);
                        // A hit (x above -555) cuts the step at the contact point in proportion to
                        // distance, then turns the velocity to angle z with its magnitude scaled
                        // by w. The next step skips the collision test.
                        if (collres.x > -555)
                        {
                            Vector2 cld1 = sv - adv;
                            adv = new Vector2(collres.x, collres.y);
                            Vector2 cld2 = sv - adv;
                            float dtr1 = gdt * (cld2.magnitude / cld1.magnitude);
                            gsh += jmpd * dtr1;
                            jmpd += (Vector2)(Physics.gravity * dtr1 * 1.05f);
                            jmpd = new Vector2(Mathf.Cos(collres.z), Mathf.Sin(collres.z)) * jmpd.magnitude * collres.w;
                            is_mly = true;
                        }
                        else
                        {
                            gsh += jmpd * gdt;
                            jmpd += (Vector2)(Physics.gravity * gdt * 1.05f);
                            is_mly = false;
                        }
                        // Debug.DrawLine only draws in the editor's scene view.
                        Debug.DrawLine(sv, adv, Color.black);
                        Debug.DrawLine(sv, sv + new Vector2(0.1f * i, 0), Color.green);
                        this.trcp_vs[i] = adv;
                        sv = adv;
                    }
                    this.trc_p.update_mesh();
                    test_act = true;
                    is_jumpready = true;
                }
            }
            if (test_act == false)
                this.trc_p.hide();
		}

        /// <summary>
        /// For each non-kinematic segment from f_i on, aims at bp + bmk * chain_len * (1 + i),
        /// turns the gap into a velocity capped at 50, and blends it with the current velocity by
        /// st_k. 1 replaces the velocity and 0.5 averages it; kinematic pins are left alone.
        /// </summary>
        public virtual void takle_stretch(int f_i, Vector2 bp, Vector2 bmk, float st_k)
		{
		    float dt = Time.deltaTime;
		    for (int i = f_i; i < this.chains_cnt; ++i)
		    {
		        if (!this.chains[i].trigid.isKinematic)
		        {
		            Vector2 sp = bp + bmk*(jtakle.chain_len*(float) (1 + i));
		            Vector3 rp = this.chains[i].trigid.transform.position;
		            Vector3 vl = new Vector3(sp.x - rp.x, sp.y - rp.y, 0.0f)/dt;
		            float sm = 50f;
		            float m = vl.magnitude;
		            if (m > sm)
		                vl = vl/m*sm;
		            vl = this.chains[i].trigid.velocity*(1f - st_k) + vl*st_k;
		            this.chains[i].trigid.velocity = vl;
		        }
		    }
		}

        /// <summary>
        /// Returns 0 unless exactly one rope is attached. Otherwise it returns the distance from
        /// that rope's connected body to mp over 10.66 (twice the full length), capped at 1; a
        /// distance of 5.33 gives 0.5.
        /// </summary>
        public static float stretch_k_from(Vector2 mp)
		{
		    float stretch_k = 0.0f;
		    if (trintakle.w.jt_conn_cnt == 1)
		    {
		        Vector2 trb = new Vector2();
		        for (int i = 0; i < trintakle.w.n_takles; ++i)
		        {
		            jtakle sj = trintakle.w.takles[i];
		            if (sj.jt_connb)
		                trb = (Vector2) sj.jt_connb.position;
		        }
		        stretch_k = (float) ((double) (trb - mp).magnitude/((double) jtakle.chain_len*(double) jtakle.chains_max_cnt*2.0));
		        if (stretch_k > 1)
		            stretch_k = 1f;
		    }
		    return stretch_k;
		}

		
		/// <summary>
		/// Builds a smoothed polyline: trin (only if more than 0.02 from the base), the base, then
		/// each segment's Rigidbody position. A latch moves the last point onto the wall anchor. An
		/// empty rope yields a single zero point and leaves cn_lens as it was.
		/// </summary>
		public virtual void make_cnpcalc()
		{
		    int need_pts = this.chains_cnt + 1;
		    if (need_pts < 2)
		    {
		        this.cnp = new Vector2[ 1]
		        {
		                new Vector2(0.0f, 0.0f)
		                };
		        return;
		    }
		    Vector2 rbp = (Vector2) this.trin.position;
		    Vector2 fstp = (Vector2) this.jt_bass.position;
		    bool jtkenough = ((fstp - rbp).magnitude > 0.02f);
		    int add_pts = 1;
		    if (jtkenough)
		    {
		        add_pts = 2;
		        ++need_pts;
		    }
		    this.cn_lens = new float[ need_pts];
		    this.cnp = new Vector2[ need_pts];
		    if (jtkenough)
		    {
		        this.cnp[ 0] = rbp;
		        this.cnp[ 1] = fstp;
		    }
		    else
		        this.cnp[ 0] = fstp;
		    for (int i = add_pts; i < need_pts; ++i)
                cnp[i] = (Vector2)chains[i - add_pts].trigid.position;
		    if (jtakle.twalling == this)
		    {
		        this.cnp[need_pts - 1] = (Vector2) (jtakle.tw_wall.position + jtakle.tw_anc);
		    }
		    Vector2 near_p = this.cnp[ 0];
		    Vector2 el_p = new Vector2();
		    // Weights the previous, current and next points as 1/4, 1/2 and 1/4, using el_p to
		    // keep the previous point's unsmoothed value.
		    for (int i = 1; i < need_pts - 1; ++i)
		    {
		        el_p = this.cnp[i];
                cnp[i] = (near_p + cnp[i + 1] + cnp[i] * 2f) / 4f;
		        near_p = el_p;
		    }
		}

        /// <summary>
        /// Tests the line p0 to p1 against each segment's link to its joint's connected body (plus
        /// jb_anc), then against the straight base-to-tip line. That final check reads the last
        /// segment, so callers need at least one segment; explore calls it only when chains_cnt is
        /// nonzero.
        /// </summary>
        public virtual bool test_intersect(Vector2 p0, Vector2 p1)
		{
		    bool result = false;
		    Vector2 cp0 = new Vector2();
		    Vector2 cp1 = new Vector2();
		    for (int i = 0; i < this.chains_cnt && !result; ++i)
		    {
		        if (this.chains[i])
		        {
		            cp0 = (Vector2) this.chains[i].trigid.transform.position;
		            cp1 = (Vector2) this.chains[i].jt.connectedBody.transform.position;
		            cp1.x = cp1.x + this.chains[i].jb_anc.x;
		            cp1.y = cp1.y + this.chains[i].jb_anc.y;
		            if (logic.intersect(p0, p1, cp0, cp1))
		                result = true;
		        }
		    }
		    if (!result)
		    {
		        cp0 = (Vector2) this.jt_bass.position;
		        cp1 = (Vector2) this.chains[this.chains_cnt - 1].trigid.transform.position;
		        if (logic.intersect(p0, p1, cp0, cp1))
		            result = true;
		    }
		    return result;
		}

        /// <summary>
        /// Averages the velocities of the active segments.
        /// </summary>
        public virtual Vector2 mid_vel_get()
		{
		    float midl = (float) this.chains_cnt;
		    Vector3 summ_v = (Vector3) new Vector2(0.0f, 0.0f);
		    if (Equals(this.chains, null))
		        return (Vector2) summ_v;
		    for (int i = 0; i < this.chains_cnt; ++i)
		    {
		        jtakle_chain sc = this.chains[i];
		        summ_v = summ_v + sc.trigid.velocity;
		    }
		    return (Vector2) (summ_v/midl);
		}

        /// <summary>
        /// Claims the pointer-drag role, first dropping any attachment, and leaves ghost mode.
        /// </summary>
        public virtual void make_tpulling()
		{
		    jtakle.tpulling = this;
		    this.tj_detach();
		    this.is_fullstretch = false;
		    this.is_as_ghost = false;
		}

        /// <summary>
        /// Claims the shared wall-latch role for entity wll at anc and restarts the 0.6 s
        /// countdown; particles appear only outside help mode.
        /// </summary>
        public virtual void make_twalling(entity wll, Vector2 anc)
		{
		    jtakle.twalling = this;
		    jtakle.tw_walle = wll;
		    jtakle.tw_wall = jtakle.tw_walle.transform;
		    jtakle.tw_anc = (Vector3) anc;
		    jtakle.tw_time = jtakle.tw_time_start;
            if (world.w.is_helpmode == false)
                particler.create((Vector3)(jtakle.tw_wall.position + new Vector3(0.0f, 0.0f, -2f)), 10, (int)(3 + Random.value * 3), 1.5f);
            this.is_fullstretch = false;
		}

        /// <summary>
        /// Ends this rope's drag or latch. When other ropes are attached, this one is free,
        /// stretched and the world is jumpable, it first launches a jump from tip toward base.
        /// </summary>
        public virtual void make_trelease()
		{
		    if (trintakle.w.jt_conn_cnt > 0 && !this.jt_connb && (this.stretch_jk != 0 && trintakle.w.is_jumpable))
		    {
		        trintakle.w.jump_tm = 0.22f*(float) trintakle.w.jt_conn_cnt*this.stretch_jk;
		        Vector2 jmpd = new Vector2(0, 0);
		        if (this.jt_bass && this.chain_last)
		            jmpd = (Vector2) this.jt_bass.position - (Vector2) this.chain_last.trigid.transform.position;
		        // A tip-to-base distance of 3.5 gives 7. A short rope then multiplies by 5.6 *
		        // sqrt(stretch_jk), which is 19.6 at 0.25, while a maximal rope halves jump_tm and
		        // multiplies by 1.31.
		        float jbl = jmpd.magnitude*2f;
		        if (jbl < 4)
		            jbl = 4f;
		        if (jbl > 13)
		            jbl = 13f;
		        if (!this.is_maxlen)
		            jbl *= 5.6f*Mathf.Sqrt(this.stretch_jk);
		        else
		        {
		            trintakle.w.jump_tm = trintakle.w.jump_tm*0.5f;
		            jbl *= jtakle.jmp_pow;
		        }
		        trintakle.w.make_jump(jmpd/jmpd.magnitude*jbl, this.is_maxlen);
		    }
		    if (jtakle.twalling == this)
		        jtakle.twalling = null;
		    if (jtakle.tpulling == this)
		        jtakle.tpulling = null;
		    this.is_just_released = 1 + this.chains_cnt;
		    this.is_released = true;
		}

        /// <summary>
        /// Pins the tip to ab at offset f_anc and returns whether it did. This needs a free rope
        /// with segments and no other pin within 3 units; a short rope is first grown to
        /// chains_min_cnt.
        /// </summary>
        public virtual bool tj_attach(entity ab, Vector2 f_anc)
		{
		    bool result = false;
		    if (!this.jt_connb && this.chains_cnt != 0)
		    {
		        result = this.is_free_position();
		        if (result)
		        {
		            Vector2 pincp = this.pin_pos();
		            Vector2 bascp = (Vector2) this.jt_bass.transform.position;
		            if (this.chains_cnt < jtakle.chains_min_cnt)
		            {
		                int dcn = jtakle.chains_min_cnt - this.chains_cnt;
		                float rt = Mathf.Atan2((pincp - bascp).y, (pincp - bascp).x);
		                float bmag = (pincp - bascp).magnitude;
		                float blent = jtakle.chain_len*(float) jtakle.chains_min_cnt;
		                Vector2 oshift = new Vector2(Mathf.Cos(rt), Mathf.Sin(rt));
		                Vector2 ort = new Vector2(Mathf.Cos(rt - 1.570796f), Mathf.Sin(rt - 1.570796f))*((blent - bmag)/((float) (0 + dcn)));
		                for (int i = this.chains_cnt; i < jtakle.chains_min_cnt; ++i)
		                    this.make_add_chain(pincp);
		            }
		            this.chain_last.trigid.isKinematic = true;
		            this.jt_conne = ab;
		            this.jt_connb = ab.transform;
		            Vector2 jpos = (Vector2) this.jt_connb.transform.position;
		            this.jtf_anc = f_anc;
		            this.jt_conne.make_connect(this, jpos + this.jtf_anc);
		            // Stores how far the pin sits from the attach point; explore decays this
		            // offset to pull the tip in smoothly.
		            this.jt_anc = pincp - (jpos + this.jtf_anc);
		            trintakle.w.make_attach(this.thisj_idx);
		            if (jtakle.twalling != this && !world.w.is_helpmode)
		                particler.create((Vector3) jpos + new Vector3(0.0f, 0.0f, -2f), 10, 6 + (int) ((double) Random.value*4.0), 1.5f);
		            sounds.play(snd.scan_hang);
		        }
		    }
		    return result;
		}

        /// <summary>
        /// Releases the current attachment, clearing the hold timer and unpinning the tip; it does
        /// nothing when unattached.
        /// </summary>
        public virtual void tj_detach()
		{
		    if (this.jt_connb)
		    {
		        this.jt_conne.make_unconnect();
		        this.hold_tm = 0f;
		        this.hold_tm0 = 0f;
		        this.jt_connb = null;
		        this.jt_conne = null;
		        this.chain_last.trigid.isKinematic = false;
		        trintakle.w.make_detach();
		        this.is_released = true;
		        sounds.play(snd.stakle_cut);
		    }
		}

        /// <summary>
        /// Detaches, ends this rope's own drag or latch, and when no rope stays attached also
        /// releases whichever rope is being dragged.
        /// </summary>
        public virtual void tj_break()
		{
		    if (this.jt_connb)
		        this.tj_detach();
		    if (this == jtakle.tpulling || this == jtakle.twalling)
		        this.make_trelease();
		    if (trintakle.w.jt_conn_cnt == 0 && jtakle.tpulling)
		        jtakle.tpulling.make_trelease();
		}

        /// <summary>
        /// Fails when another rope's pin, or the active wall anchor, lies within 3 units on both
        /// axes; -555 marks a rope with no pin.
        /// </summary>
        public virtual bool is_free_position()
		{
		    bool result = true;
		    float isc = 3f;
		    Vector2 pincp = this.pin_pos();
		    for (int i = 0; i < trintakle.w.takles.Length && result; ++i)
		    {
		        jtakle jk = trintakle.w.takles[i];
		        if (jk != this)
		        {
		            Vector2 jpincp = new Vector2(-555, -555);
		            if (jk.jt_connb)
		                jpincp = jk.pin_pos();
		            else if (jtakle.twalling == jk)
		                jpincp = (Vector2) (jtakle.tw_wall.position + jtakle.tw_anc);
		            if (jpincp.x > -500)
		            {
		                Vector2 d_pincp = jpincp - pincp;
		                if (Mathf.Abs(d_pincp.x) < isc && Mathf.Abs(d_pincp.y) < isc)
		                    result = false;
		            }
		        }
		    }
		    return result;
		}

        /// <summary>
        /// The last segment's position, or the base when the rope is empty.
        /// </summary>
        public virtual Vector2 pin_pos()
		{
		    Vector2 cpos = new Vector2(0.0f, 0.0f);
		    if (this.chains_cnt != 0)
		        cpos = (Vector2) this.chains[this.chains_cnt - 1].trigid.transform.position;
		    else
		        cpos = (Vector2) this.jt_bass.position;
		    return cpos;
		}

        /// <summary>
        /// Uses the third segment from the tip and returns zero for ropes of two or fewer segments.
        /// </summary>
        public virtual Vector2 pin_vel()
		{
		    Vector2 cvel = new Vector2(0.0f, 0.0f);
		    if (this.chains_cnt > 2)
		        cvel = (Vector2) this.chains[this.chains_cnt - 3].trigid.velocity;
		    return cvel;
		}

        public virtual void Main()
		{
		}
}
