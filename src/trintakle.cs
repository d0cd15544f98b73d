/*
 * Drives the touch-controlled body and its pool of jtakle objects. init stores itself in
 * trintakle.w, creates n_takles jtakle objects and sets flags from room and level. A touch pulls
 * one jtakle toward the touch point. FixedUpdate first lets every jtakle run, then explore blends
 * the body velocity with the velocities of the attached ones, applies jump, pulling, damping and
 * speed limits, drags every jtakle base along and auto-attaches a free one. Teleporting, hiding,
 * finishing and death come in through public methods, and jt_conn_cnt, kept by make_attach and
 * make_detach, gates many of them.
 */
using UnityEngine;
using System.Xml;

[System.Serializable]
public class trintakle : entity 
{
	
	[System.NonSerialized]
	public static trintakle w;	
	public Transform tr_rotor;
		
	public jujube_body jbody;	
	
	public int alb_cr;

	public int n_takles;
	public jtakle[] takles;	
	public int c_takle;	
	
	/// <summary>
	/// Attachment count kept by make_attach and make_detach; zero means flying free.
	/// </summary>
	public int jt_conn_cnt;        
	public float jts_len;
	public float lgscl;
	
	
	public float g_hln;

	public Transform final_gra;
	public Vector2 final_gra_anc;
	public bool is_final;
	
	public int atl_texi;
	public float[] atl_eyesh;
	public float eye_an;
	
	public float t_wait, t_wait0, t_anim;	
	public bool is_wallcircle;
	public Transform anm_spike;
	public Vector2 anm_spike_sz;
	public particler anm_par0, anm_par1;
	public int pr_cr;
	   
	public bool is_available, is_hidden, is_alive, is_started, is_jumpfly, is_touchable, is_jumpable, is_cutable;
	
	/// <summary>
	/// Position this frame and the one before, shifted in Update; every jump in position resets
	/// both so no false step is seen.
	/// </summary>
	public Vector2 ppos, ppos1;
	public float jump_tm;
	public Vector2 jump_vel;
	public bool jump_break;
	public float jump_flytm;
	public Vector2 hid_pos;
	
	
	/// <summary>
	/// Id of the last portal pair passed and how many times in a row it was passed.
	/// </summary>
	public int tlprt_id, tlprt_cnt;
	[System.NonSerialized]
	public static Vector2 ctrl_pos;
	
	public bool is_visible;
	
	
	public override entity init (XmlAttributeCollection ac)		
	{		
		
		w = this;		
		
		
		int i;		
		lgscl = 1.3f; 
				
		transform.position = new Vector3(ps.x, ps.y, -3);		
		ctrl_pos = ps;
		ppos = ps;
		ppos1 = ps;
		
		jt_conn_cnt = 0;
		
		
		
		
		// Each slot gets its own jtakle, parented under creatures and told its index and owner.
		n_takles = world.w.n_takles;
		takles = new jtakle[n_takles];
		for (i=0; i < n_takles; i++)
		{			
			GameObject go = Instantiate(Resources.Load("objs/_takles/jtakle") ) as GameObject;			
			go.transform.parent = creatures.transform;
			go.name = "takle_"+i;			
			takles[i] = go.GetComponent(typeof(jtakle)) as jtakle;
			takles[i].thisj_idx = i;
			takles[i].init_trin(gameObject);
		}
		
		jtakle.tpulling = null;
		c_takle = 0;
		t_wait = 0;
		t_wait0 = 1.0f + 1.0f*Random.value;
		
		

		
		t_anim = 0;
		
		atl_texi = -1;
		
		
		is_available = false;
		is_hidden = false;
		is_final =false;
		is_alive = true;
		is_started = false;
		is_touchable = true;    
		
		// Jumping is off only in rooms below 1 of level 0; cutting is off in rooms below 1 of
		// levels 0 and 1.
		is_jumpable = !(world.w.room < 1 && world.w.level ==0);
		is_cutable = !(world.w.room < 1 && world.w.level <2);
		

		jbody = jujube_body.create (this);		
		jbody.prigid = rigidbody;		
		
		make_othercolor (new Color(0,0,0,0), 0);
		
		
		
		// is_visible is first set true so that make_visible(false) sees a change and really hides
		// jbody.
		is_visible = true;
		make_visible (false);
		
		if (is_helpmode)
		{
			is_available = true;
			g_start_activate (1, true);
		}
		return this;
	}
	
	
	
	public override void touch_this()
	{
		
		if (!is_touchable) return;
		
		
		
		int ml = !is_helpmode ? control.ml : help_sym.ml;
		Vector2 mp = !is_helpmode ? control.mp : help_sym.mp;
		
		
		// Only a touch-begin counts, and only while attached, walling or kinematic, and starting
		// within 2 units of the body; ml_use then marks the touch as used.
		if (ml == (int)ttype.tbegin)
		if (jt_conn_cnt>0 || jtakle.twalling || rigidbody.isKinematic)
		{
			Vector2 pp = transform.position;
			float dp = (pp-mp).magnitude;
			if (dp >= 2) return;
			
			
			break_wait();
			make_pulling(mp);
			if (!is_helpmode) control.ml_use = 1;
			else help_sym.ml_use = 1;
			is_jumpfly = false;
			jbody.make_bubble(0.22f, 23, 0.8f);
			sounds.play(snd.scan_hang0);
			
			if (!is_helpmode)
				particler.create(pp, 10, (int)(5 + Random.value*4), 1.5f);
		}
	}
	
	
	/// <summary>
	/// Marks the first free jtakle as a ghost with ghost_p at the origin; returns null when none is
	/// free.
	/// </summary>
	public virtual jtakle make_ghostpulling()
	{
		
		jtakle tk=null;		
		int nt = free_takle();
		if (nt >= 0)
		{
			tk = takles[nt];			
			tk.is_as_ghost = true;
			tk.ghost_p = new Vector2(0, 0);
		}	
		print ("tk:"+tk+";   nt:"+nt);
		return tk;
		
	}
	
	public virtual void make_pulling(Vector2 pp)
	{
		if (!is_available  && !final_gra) return;		
		int nt = free_takle();		
		// If none is free, takes the slot after the last attached one: c_takle 2 of 3 gives slot
		// 0.
		if (nt < 0) nt = (c_takle+1) % n_takles;	
		
		is_jumpfly = false;
		takles[nt].make_tpulling();
	}
	
	/// <summary>
	/// First jtakle that is not walling, pulling, released or a ghost, and whose jt is unset or
	/// whose jt_connb is false; returns -1 if none.
	/// </summary>
	public virtual int free_takle(){
	int nt = -1;
		for (int i=0; i < n_takles && nt < 0; i++)		
		{
			if (takles[i]!=jtakle.twalling && takles[i]!=jtakle.tpulling 	&& !takles[i].is_released && !takles[i].is_as_ghost) 
			{			
				if (!takles[i].jt)
				{
					nt = i;
					
				}
				else if (!takles[i].jt_connb) {
					nt = i; 	
				}
				
			}		
		}
		return nt;
	}
	
	
	/// <summary>
	/// Nothing happens unless is_fin is true.
	/// </summary>
	public virtual void g_start_activate (float sz, bool is_fin)
	{
		if (is_fin)
		{
			is_started = true;
			make_visible(true);
			is_available = true;
		}
	}
	
	#region anim_off
	public virtual void make_final_gra (Transform gra)
	{		
		final_gra = gra;
		final_gra_anc = new Vector2(0, 0);
		is_final= true;
		
		
		// Passing -1 resets the portal loop counter.
		come_thru_tlprt(-1);
		
		int i;
		for (i=0; i < n_takles; i++) takles[i].tj_detach();
		jtakle.tpulling = null;
		jtakle.twalling = null;
	}
	
	public virtual void make_fading (float f_tm)
	{		
		
		// Shrinks the body at 3.4 scale units per second, down to 0.
		if (jbody.g_scl > 0)
		{
			float ns = jbody.g_scl - Time.deltaTime * 3.4f;
			if (ns <= 0) ns = 0;
			jbody.SetScale(ns);
		}
		
		// The anchor offset grows as f_tm falls: f_tm 1 gives (0,0), 0 gives (0.6,-0.3).
		final_gra_anc = new Vector2((1-f_tm)*0.6f, -(1-f_tm)*0.3f);
		
	}
	
	public virtual void make_jump (Vector2 jvel, bool jbrk)
	{
		break_wait ();
		jump_vel = jvel;
		jump_break = jbrk;
		jump_flytm = 0;
		
		// Stores each attached jtakle's current length as break_len; explore ends the jump once
		// every one stretches past 115 percent of it.
		for (int i=0; i < n_takles; i++) if (takles[i].jt_connb)
			takles[i].break_len = (takles[i].pin_pos() - (Vector2)takles[i].jt_bass.position).magnitude;
		
		
		
		acheivement.acheive (ach_n.ache_Good_Jelly_drifter);
		acheivement.acheive (ach_n.ache_Excellent_Jelly_drifter);
		acheivement.acheive (ach_n.ache_Master_Jelly_drifter);
				
	}
	
	public virtual void make_teleportation (Vector2 nps, float dan)
	{
		transform.position = new Vector3(nps.x, nps.y, transform.position.z);
		ppos = nps;
		ppos1 = nps;
		int i;
		// Breaks every jtakle so none keeps pulling toward the old spot.
		for (i=0; i < world.w.n_takles; i++) takles[i].tj_break ();
		if (!is_helpmode) jbody.trtrace.time = 0;
	}
	
	public virtual void come_thru_tlprt(int t_id)
	{
		// A negative or different id restarts the count at 1; the same id again raises it. Passing
		// pair 5 four times in a row gives the count 4 and death case 4.
		if (t_id < 0 || t_id != tlprt_id)			
		{
			tlprt_id = t_id;
			tlprt_cnt = 1;
			print ("tlprt loop break: " + tlprt_id);
		}
		else {
			tlprt_cnt++;
			print ("tlprt loop increase: " + tlprt_cnt);
			if (tlprt_cnt == 4) make_death(4);
		}
	}
	#endregion
	
	
	public virtual void make_take (entity e)
	{
		if (e.tp == w_type.coin) {if (!is_helpmode) jbody.make_animation(cmpr_anim.a_candy);}

		else if (e.tp==w_type.finish)
		{
			make_final_gra(e.transform);
			is_jumpfly = false;
		}
	}
	
	#region atc_off
	public virtual void make_attach(int ctk)
	{
		c_takle = ctk;
		jt_conn_cnt++;
		rigidbody.isKinematic = false;
		sounds.stop(snd.sflight_simple);
		
		
		// Any attachment restarts the portal loop count.
		come_thru_tlprt(-1);
		break_wait ();
		
	}
	
	public virtual void make_detach()
	{
		jt_conn_cnt--;
		
		break_wait();
		// Flight sound starts when the last attachment goes, unless a breaking jump is under way
		// or the body is dead.
		if (jt_conn_cnt==0 && !jump_break && is_alive) sounds.play(snd.sflight_simple);
	}
	
	#endregion
		
	
	public virtual void make_othercolor (Color clr, float ck)
	{
		Color cr = new Color(245.0f/255, 78.0f/255, 111.0f/255, 1.0f);
		if (is_helpmode) cr = new Color (0.7529412f,0.5529412f,0.3058824f,1);
		
		// ck blends the base colour toward clr: 0 keeps the base, 1 gives clr, 0.5 an even mix.
		cr = new Color(cr.r*(1-ck) + clr.r*ck, cr.g*(1-ck) + clr.g*ck, cr.b*(1-ck) + clr.b*ck, cr.a*(1-ck) + clr.a*ck);
		Color crs = cr;
		crs.a  *=   0.5f;
		
	}
	
	
	public virtual void break_wait ()
	{
		t_wait = 0;
		// t_wait is zeroed. ne is 10 while kinematic, and otherwise 0, 20, 30 or 40 for zero to
		// three attachments.
		float rt = 3.4f + Random.value*5.5f;
		float rt1 = 3.4f + Random.value*5.5f;
		int ne;
		if (rigidbody.isKinematic) ne = 10;
		else
		{
			int jt = jt_conn_cnt;
			if (jt == 0) ne = 0;
			else if (jt == 1) ne = 20;
			else if (jt == 2) ne = 30;
			else if (jt == 3) ne = 40;			
		}
		
		
	}
		
	public virtual void make_visible (bool _vis)
	{
		// Calls SetVisible only when visibility changes.
		if (is_visible != _vis)
		{
			is_visible = _vis;
			jbody.SetVisible(is_visible);
		}
		
	}
	
	public virtual void make_hide (bool _hid)
	{
		if (!_hid && is_hidden)
		{
			is_hidden = false;
			is_available = true;
			
			rigidbody.isKinematic = false;
			transform.position = new Vector3(hid_pos.x, hid_pos.y, transform.position.z);
			ppos = hid_pos;
			ppos1 = hid_pos;
		}
		else if (_hid && !is_hidden)
		{
			// Hiding saves the position, parks the body at (-555,-555), makes it kinematic and
			// unavailable, and sets ppos/ppos1 to match so no step is seen.
			is_hidden = true;
			is_available = false;
			
			rigidbody.isKinematic = true;
			hid_pos = transform.position;
			transform.position = new Vector3(-555, -555, transform.position.z);
			ppos = new Vector2(-555, -555);
			ppos1 = new Vector2(-555, -555);
			if (!is_helpmode) jbody.trtrace.time = 0;
		}
		
	}
	
	public virtual void make_death (int cse)
	{
		// The guard makes death run once and ignores a hidden body. Cases 0 and 4 (out of bounds,
		// portal loop) restart after 0.5 or 2.4 s; 1 and 3 play the spike death with different
		// sounds; 2 plays the electric death.
		if (!is_available) return ;
		is_available = false;
		is_alive = false;
		
		int i;
		for (i=0; i < n_takles; i++) takles[i].tj_detach();
		jtakle.tpulling = null;
		jtakle.twalling = null;
		
		if (cse == 0 || cse == 4)
		{
			is_jumpfly = false;			
			
			world.w.make_restart_after(cse==4? 2.4f : 0.5f);
			sounds.play(snd.sflyout);
			acheivement.acheive (ach_n.ache_Looser);
			acheivement.acheive (ach_n.ache_Inveterate_Looser);
		}
		else if (cse == 1 || cse == 3)
		{
			jbody.make_animation(cmpr_anim.a_spike_death);
			rigidbody.isKinematic = true;
			
			
			is_jumpfly = false;
			
			world.w.make_restart_after(2.2f);
			
			spike_death_cutter cut = spike_death_cutter.create(0, 2);
			cut = spike_death_cutter.create(1, 2);
			camcontrol.make_focus_anm(1, 1);
			camcontrol.cam_focus_tm0b = 0.9f;
			if (cse == 1) sounds.play(snd.sdead_by_spin);
			else sounds.play(snd.sdead_by_clock);
		}
		else if (cse == 2)
		{
			jbody.make_animation(cmpr_anim.a_elcity_death);
			rigidbody.isKinematic = true;
			
			camcontrol.make_focus_anm(1, 2);
			sounds.play(snd.selcity_get);
			sounds.play(snd.sdead_by_elcity);
			
			world.w.make_restart_after(2.2f);
			acheivement.acheive (ach_n.ache_Electroshock_Fan);
			acheivement.acheive (ach_n.ache_Electroshock_Addict);
		}
		jbody.make_dead();
		
		sounds.stop(snd.sflight_simple);
		sounds.stop(snd.sflight_airline);
		
		
	}
	
	
	public virtual void FixedUpdate ()		
	{
		// Each jtakle runs before the body, so explore reads their updated state this step.
		jtakle.is_jumpready = false;
		
		
		for (int i=0; i < n_takles; i++)	
		{	
			takles[i].explore ();
			takles[i].make_cnpcalc();
		}
		explore ();
	}
	
	public virtual void explore()
	{
		float dt = Time.deltaTime;
		
		jtakle tk=null;
		float k;
		
		Vector2 pp = transform.position;
		float pz = transform.position.z;
		Vector3 pv = rigidbody.velocity;
		Vector3 mcrot = new Vector3(0, 0, 0); // middle jc rot
		float nmcrot = 0;
		
		
		
		if (is_hidden) ctrl_pos = hid_pos;
		else if (jtakle.tpulling) ctrl_pos = 
			!is_helpmode ? control.mp : help_sym.mp;
		else ctrl_pos = pp;
				
		if (is_available)		
		{
			
			// While jump_tm runs, jump_vel overrides the velocity. A jtakle still within 115
			// percent of break_len keeps the jump going and lowers break_len to its new length.
			// With break_len 2, a length of 2.2 keeps the jump and 2.4 does not. If none stay
			// within range, the jump ends.
			if (jump_tm != 0)
			{
				jump_tm -= dt;
				pv = jump_vel;
				if (jump_tm<=0)
				{
					jump_tm = 0;
					if (jump_break)
					{
						int i;
						for (i=0; i < takles.Length; i++) takles[i].tj_detach();
					}		                          
				}
				else 
				{
					bool tm0 = true;
					for (int i=0; i < takles.Length; i++) if (takles[i].jt_connb)
					{
						float dl = (takles[i].pin_pos() - (Vector2)takles[i].jt_bass.position).magnitude;
						if (dl < takles[i].break_len * 1.15f) 
						{
							tm0 =false;
							if (dl < takles[i].break_len) takles[i].break_len = dl;
						}
						else if (jump_break) takles[i].tj_detach();
					}
					
					if (tm0) jump_tm = 0;
					
						
				}
				
			}
			
			// Pulls the body 30 percent of the way toward the finish point each step and damps the
			// velocity.
			if (final_gra)
			{
				Vector3 np = final_gra.position;
				np += (Vector3)final_gra_anc;
				np = np*0.3f + (Vector3)(pp*0.7f);
				transform.position = new Vector3(np.x, np.y, pz);
				pv *= 0.6f;
				
			}
			
			// Average length of the attached jtakle objects, capped at maxj; skll is the square of
			// the cap ratio, e.g. maxj 4 and average 8 give 0.25, which weakens the pulling one.
			k = 0;
			jts_len = 0;
			for (int i=0; i < takles.Length; i++)
			{	
				tk = takles[i];
				if (tk.jt_connb)
				{
					k++;
					jts_len += tk.jt_len;
				}
			}
			if (k!=0) jts_len /= k;
			
			float maxj = jtakle.chain_len * jtakle.chains_max_cnt * 0.4f;			
			float skll = 1;
			if (jts_len > maxj)
			{
				skll = maxj/jts_len;
				skll *= skll;
				jts_len = maxj;
			}
						
			
			
			// The body counts with weight 1. Each involved jtakle gets weight 0 when its
			// squared-distance ratio is below 0.31, 1 at 1 or above, and a linear ramp between, so
			// 0.655 gives 0.5. Walling ones fade with the square of their time fraction, and the
			// pulling one is scaled by skll*1.7.
			k = 1;
			float mxcn = jtakle.chain_len * jtakle.chains_min_cnt*0.7f;
			mxcn *= mxcn;
			float kn = 0.31f;
			Vector2 ap = new Vector2 (0 ,0);
			float tkk = 0;
			for (int i=0; i < takles.Length; i++)	
			{
				tk = takles[i];				
				
				if (tk.jt_connb || 								
								(jt_conn_cnt > 0 && tk == jtakle.tpulling  ) || 
								(tk == jtakle.twalling )  )		
				{
						tkk = 1;
						Vector2 jn_pos = tk.pin_pos ();
						Vector2 jn_vel = jn_pos - pp;
						float dist = jn_vel.sqrMagnitude/mxcn;
						if (dist <1 )
						if (dist < kn )
							tkk =0;						
						else tkk = (dist - kn)/(1-kn);
						
						if (tk == jtakle.twalling)
						{
							tkk *= jtakle.tw_time/jtakle.tw_time_start;
							tkk *= tkk;
						}
						if (tk == jtakle.tpulling)
							tkk *= skll * 1.7f;
						
						pv += tk.jt_bass.rigidbody.velocity * tkk;
						k += tkk;
						ap += jn_pos;
				}
				
				if (  tk.chains_cnt > 1 )
				{
					mcrot +=  tk.jt_bass.rigidbody.angularVelocity * tkk;
					nmcrot+=1;
				}
			}
			mcrot /= nmcrot;
			
			if (k==0) k =1;			
			pv /= k;
			
			
			// With one attached and one pulling, a stretch above 0.21 moves the body toward a
			// point on the line from the attached pin to the pulling pin, nk of the way. Distances
			// 3 and 1 give nk 0.25. Stretch 0.9 blends nk halfway to 0.5, giving 0.375, and moves
			// the body 0.45 of the way to that point.
			if (jtakle.tpulling && jt_conn_cnt == 1 && ! jtakle.twalling )
			{
				float kn1 = jtakle.stretch_k_from(!is_helpmode ? control.mp : help_sym.mp);
				if (kn1 > 0.21f)
				{
					jtakle nj = null;
					for (int i=0; i < takles.Length; i++)	
					{
						tk = takles[i];				
						if (tk.jt_connb ) nj = tk;
					}
					Vector2 np = jtakle.tpulling.pin_pos();
					
					float dist1 = (np-pp).magnitude;
					Vector2 jnp2 = nj.pin_pos ();
					float dist2 =(jnp2-pp).magnitude;
					
					float nk = 0.7f;
					if (dist1 > 0 && dist2 > 0)
						nk = dist2 /(dist1 + dist2);
					
					
					if (kn1 > 0.8f)
					{
						float k2;
						k2 = (kn1 - 0.8f)/0.2f;
						nk = 0.5f*k2 + nk*(1-k2);
					}
					
					
					Vector2 np2 = jnp2 + (np - jnp2)*nk;
					kn1 *= 0.5f;
					np2 = np2 * kn1 + pp * (1-kn1);
					transform.position = new Vector3(np2.x, np2.y, pz);
					
					pv *= 0.86f;
				}
				
			}
			
			// Trail length follows speed: the target is 0 when attached, otherwise
			// clamp((speed-4)*0.36, 0, 1.3), so speed 9 gives 1.3. It rises at 1 per second and
			// falls at 2, with a 0.01 dead band.
			if (!is_helpmode && is_available && jbody.trtrace.enabled )
			{
				float kt = 0;
				float skt = jbody.trtrace.time;
				float skvel = jt_conn_cnt > 0 ? 0 : pv.magnitude;
				skvel = (skvel - 4)*0.36f;
				if (skvel < 0) skvel = 0; else if (skvel > 1.3f) skvel = 1.3f;
				if (skt < skvel - 0.01f) kt = 1;
				else if (skt > skvel + 0.01f) kt = -2;
				
				jbody.trtrace.time = skt + kt * dt;
			}
			
			
			// Damping per step: dt*3.2 when the single attached jtakle is pulling, dt*0.9 when it
			// is not, dt*1.8 with more attached, capped at 0.9.
			float gs = dt;
			if (jt_conn_cnt > 0) 
			{
				if (jt_conn_cnt == 1) 
					if (jtakle.tpulling) gs*= 3.2f; else gs*=0.9f; else gs *= 1.8f;
				if (gs > 0.9f) gs = 0.9f;
				
				pv *= (1-gs);
			}
			
			
			// Speed above 23 keeps only half the excess: 33 becomes 28.
			const float mxv = 23;
			float mv = pv.magnitude;
			if (mv > mxv) 
				pv*=(mxv + (mv-mxv)*0.5f) /mv;
			
			
			
			if (!rigidbody.isKinematic) 
			{
				rigidbody.velocity = pv;
				rigidbody.angularVelocity = new Vector3(0, 0, 0);
			}
			
			// Every jtakle base is put at the body position with the body's velocity.
			for (int i=0; i < takles.Length; i++)	
			{
				tk = takles[i];				
				
				tk.jt_bass.rigidbody.velocity = pv;
				tk.jt_bass.position = new Vector3(pp.x, pp.y, 0);
			}
			
			
			
			// If test_2connect finds an entity for the first free jtakle and its position is free,
			// it starts walling there using t2c_anch.
			if (jt_conn_cnt < takles.Length && ! jtakle.twalling )
			{
				int n = free_takle();
				if (n > -1)
				{
					entity ea = test_2connect (pp, takles[n]);
					if (ea)
					{
						tk = takles[n];
						if (tk.is_free_position())
						{
							tk.make_twalling (ea, t2c_anch);
							is_jumpfly = false;
						}
						
					}
				}
			}
			
			// Leaving the left, right or bottom border kills the body with case 0; the top is not
			// checked.
			if (pp.x < world.w.br_l || pp.x > world.w.br_r || pp.y < world.w.br_b)
				make_death (0);
		}
		g_hln = 0;
		for (int i=0; i < takles.Length; i++)	
		{
			g_hln += takles[i].stretch_k;
		}
		// Maps the mean stretch_k to 0.6 plus 0.4 times it, so 0.5 gives 0.8; 0f forces float
		// division.
		g_hln = 0.6f + 0.4f * g_hln/ (0f + takles.Length);
	}	
	
	
	public virtual void Update ()		
	{
		// ppos1 becomes last frame's position, which teleports use as the start of the body's
		// step.
		ppos1 = ppos;
		ppos = transform.position;
		jbody.explore ();
	}
	
	
	
	
	public override void make_a (float aa)
	{
		jbody.make_a (aa);		
		for (int i=0; i < n_takles; i++)	
		{	
			takles[i].al_takl.renderer.material.color = new Color (1, 1, 1, aa);
		}
	}
}
