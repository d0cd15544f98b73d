/*
 * Holds one pose: two Vector2 arrays (cmp_v, cmp_h), each read at four indices, plus the fields
 * eys_h through brwr_r. jb4anim builds a new preset pose for a cmpr_anim value and a variant index
 * _cdr. A caller can copy a preset in at once with setfrom. It can also call lerp_vh, which uses
 * Time.deltaTime to step the arrays one frame toward a preset, optionally mixed with a second
 * preset by weight sk. The arrays move at a fixed speed through vmv, while the other fields jump
 * straight to the target when _md_eyes is set. Because the struct holds its arrays by reference,
 * copies of a jb_composit share and update the same array contents.
 */
using UnityEngine;

/// <summary>
/// Marks the struct serializable so Unity can store its public fields, including both arrays, as
/// part of a serialized object.
/// </summary>
[System.Serializable]
public struct jb_composit{
    /// <summary>
    /// Four points read and written at indices 0 to 3 by lerp_vh and setfrom, so any array used
    /// here needs at least four entries; lerp_vh eases them at 2.9 units per second on each axis.
    /// </summary>
    public Vector2[] cmp_v;
    /// <summary>
    /// Same four-entry layout as cmp_v, but lerp_vh eases it 1.8 times faster, about 5.22 units per
    /// second per axis.
    /// </summary>
    public Vector2[] cmp_h;
   
    /// <summary>
    /// eys_h through brwr_r are never eased: lerp_vh replaces them outright when asked, optionally
    /// as a linear blend of two presets.
    /// </summary>
    public float eys_h;
	public Vector2 eyel_p;
	public Vector2 eyel_s;
    public Vector2 eyer_p;
    public Vector2 eyer_s; 
    
    public Vector2 eybl_p;
    public float eybl_s;
    public Vector2 eybr_p;
    public float eybr_s; 
    public Vector2 brwl_p;
    /// <summary>
    /// brwl_r and brwr_r use a much larger scale than the other fields, for example 20 and -38 in
    /// several presets, yet are blended with the same linear weights.
    /// </summary>
    public float brwl_r;
    public Vector2 brwr_p;
    public float brwr_r; 
    
    /// <summary>
    /// Stores the two arrays by reference rather than copying them, so later writes through lerp_vh
    /// or setfrom change the caller's arrays too.
    /// </summary>
    public jb_composit(Vector2[] _cmp_v,Vector2[] _cmp_h,float _eys_h,Vector2 _eyel_p,Vector2 _eyel_s,Vector2 _eyer_p,Vector2 _eyer_s,Vector2 _eybl_p,float _eybl_s,Vector2 _eybr_p,float _eybr_s,Vector2 _brwl_p,float _brwl_r,Vector2 _brwr_p,float _brwr_r){
        cmp_v=_cmp_v;cmp_h=_cmp_h;   
        eys_h=_eys_h;eyel_p=_eyel_p;eyel_s=_eyel_s;eyer_p=_eyer_p;eyer_s=_eyer_s;eybl_p=_eybl_p;eybl_s=_eybl_s;eybr_p=_eybr_p;eybr_s=_eybr_s;brwl_p=_brwl_p;brwl_r=_brwl_r;brwr_p=_brwr_p;brwr_r=_brwr_r;
    }
    
	
	/// <summary>
	/// Advances this pose one frame toward jb_n. When sk is above zero, the target is first mixed
	/// as jb_n*(1-sk)+jb_s*sk, so sk 0.25 with targets (0,0) and (1,2) gives (0.25,0.5). jb_s is
	/// only read when sk is positive, so it may hold null arrays otherwise. The non-array fields
	/// change only on the instance the call is made on, while array writes show up in every copy
	/// that shares those arrays.
	/// </summary>
	public void lerp_vh(jb_composit jb_n,bool _md_eyes,jb_composit jb_s, float sk){
		// Per-call step for cmp_v. At 60 frames per second deltaTime is about 0.0167, so dt is
		// about 0.048, and a point 0.96 units away reaches its target in roughly 20 frames.
		float dt = Time.deltaTime*2.9f;
        float sk1 = 1.0f-sk; 
		for(int i=0;i<4;i++){
            Vector2 cvv = jb_n.cmp_v[i];  Vector2 cvh = jb_n.cmp_h[i];
            // Blending is applied to the target, not to the current value, so the eased points
            // chase the mixed pose at the same fixed speed.
            if(sk>0){ 
                Vector2 cvv2 = jb_s.cmp_v[i];  Vector2 cvh2 = jb_s.cmp_h[i];
                cvv = cvv*sk1+cvv2*sk; cvh=cvh*sk1+cvh2*sk;                   
            } 
            // vmv moves each axis by at most the step and clamps at the target, so the points
            // settle exactly on it with no overshoot.
            cmp_v[i]=vmv(cmp_v[i],cvv,dt);
            // cmp_h uses 1.8 times the step, about 0.087 per frame at 60 frames per second.
            cmp_h[i]=vmv(cmp_h[i],cvh,dt*1.8f);
		}
        // With _md_eyes false, the remaining fields keep their current values; with it true, they
        // snap to the target in this single call instead of easing.
        if(_md_eyes){
            eys_h=jb_n.eys_h;  eyel_p=jb_n.eyel_p;
            eyel_s=jb_n.eyel_s; eyer_p=jb_n.eyer_p; eyer_s=jb_n.eyer_s;
            eybl_p=jb_n.eybl_p; eybl_s=jb_n.eybl_s;eybr_p=jb_n.eybr_p;eybr_s=jb_n.eybr_s;   
            brwl_p=jb_n.brwl_p; brwl_r=jb_n.brwl_r;brwr_p=jb_n.brwr_p;brwr_r=jb_n.brwr_r;
            // Blends after the copy, so each field becomes jb_n's value times 1-sk plus jb_s's
            // value times sk; sk 1 gives jb_s's values alone.
            if(sk>0){
                eys_h=eys_h*sk1+jb_s.eys_h*sk;  eyel_p=eyel_p*sk1+jb_s.eyel_p*sk;
                eyel_s=eyel_s*sk1+jb_s.eyel_s*sk; eyer_p=eyer_p*sk1+jb_s.eyer_p*sk; eyer_s=eyer_s*sk1+jb_s.eyer_s*sk;
                eybl_p=eybl_p*sk1+jb_s.eybl_p*sk; eybl_s=eybl_s*sk1+jb_s.eybl_s*sk;eybr_p=eybr_p*sk1+jb_s.eybr_p*sk;eybr_s=eybr_s*sk1+jb_s.eybr_s*sk;   
                brwl_p=brwl_p*sk1+jb_s.brwl_p*sk; brwl_r=brwl_r*sk1+jb_s.brwl_r*sk;brwr_p=brwr_p*sk1+jb_s.brwr_p*sk;brwr_r=brwr_r*sk1+jb_s.brwr_r*sk;
            }
	    } 
	}
/// <summary>
/// Jumps straight to jb_n with no easing. It copies elements into this struct's existing arrays
/// instead of taking jb_n's references. As long as the two started with separate arrays, later
/// lerp_vh calls on this pose leave jb_n's arrays untouched. Both sides need at least four entries.
/// </summary>
public void setfrom(jb_composit jb_n){
		for(int i=0;i<4;i++){
			cmp_v[i]=jb_n.cmp_v[i];
			cmp_h[i]=jb_n.cmp_h[i];
		}
        eys_h=jb_n.eys_h;  eyel_p=jb_n.eyel_p;
        eyel_s=jb_n.eyel_s; eyer_p=jb_n.eyer_p; eyer_s=jb_n.eyer_s;
        eybl_p=jb_n.eybl_p; eybl_s=jb_n.eybl_s;eybr_p=jb_n.eybr_p;eybr_s=jb_n.eybr_s;   
        brwl_p=jb_n.brwl_p; brwl_r=jb_n.brwl_r;brwr_p=jb_n.brwr_p;brwr_r=jb_n.brwr_r;
        
	} 
    /// <summary>
    /// Moves v0 toward v1 by dl on each axis independently and clamps to v1 if the step would pass
    /// it. Example: v0 (0,1), v1 (0.1,0), dl 0.2 gives x 0.2 clamped to 0.1 and y 0.8, so the
    /// result is (0.1,0.8). An axis already equal to its target is left unchanged.
    /// </summary>
    public static Vector2 vmv(Vector2 v0,Vector2 v1,float dl){
        if(v0.x<v1.x){
            v0.x=v0.x+dl;if(v0.x>v1.x){v0.x=v1.x;}
        }else if(v0.x>v1.x){
            v0.x=v0.x-dl;if(v0.x<v1.x){v0.x=v1.x;}
        } 
        if(v0.y<v1.y){
            v0.y=v0.y+dl;if(v0.y>v1.y){v0.y=v1.y;}
        }else if(v0.y>v1.y){
            v0.y=v0.y-dl;if(v0.y<v1.y){v0.y=v1.y;}
        }   
        return v0;
    }
	
	/// <summary>
	/// Returns a pose for the given preset and variant index _cdr, and each matched case allocates
	/// new arrays. _cdr is consulted only for a_free (0 or 1) and a_show (0 to 3). Any other _cdr
	/// there, or a cmpr_anim value with no case here, returns the default struct, whose arrays are
	/// null and cannot be indexed by lerp_vh or setfrom.
	/// </summary>
	public static jb_composit jb4anim(cmpr_anim _ca,int _cdr){
        
		jb_composit jbc= new jb_composit();
		// In most presets the four cmp_v entries run with signs (-,-), (-,+), (+,+), (+,-), and
		// the cmp_h entries keep y near 0.5.
		Vector2[] co_v=new Vector2[] {new Vector2(-0.96f, -1f), new Vector2(-0.96f, 1f), new Vector2(0.96f, 1f), new Vector2(0.96f, -1f)};
        Vector2[] co_h = new Vector2[] { new Vector2(0.0f, 0.5f), new Vector2(0f, 0.5f), new Vector2(0f, 0.5f), new Vector2(0f, 0.5f) };
     
		switch(_ca){
        case cmpr_anim.a_static:
            // Differs from a_tensed1 only in cmp_v entries 0 and 3, which sit narrower and lower.
            co_v=new Vector2[] {new Vector2(-0.8f, -1.24f), new Vector2(-0.96f, 1f), new Vector2(0.96f, 1f), new Vector2(0.8f, -1.24f)};
            co_h=new Vector2[] { new Vector2(0f, 0.5f), new Vector2(0f, 0.5f), new Vector2(0f, 0.5f), new Vector2(0f, 0.5f) };
            jbc= new jb_composit(co_v,co_h,0.26f,new Vector2(-0.35f, -0.07f),new Vector2(1f, 1f),new Vector2(0.35f, -0.07f),new Vector2(1f, 1f),new Vector2(-0.22f, -0.14f),0.73f,new Vector2(0.26f, -0.15f),0.75f,new Vector2(-0.44f, 0.78f),20f,new Vector2(0.4f, 0.77f),-38f);
			break;
		// a_tensed1, a_candy, a_spyeyes, a_pulls1 and a_pulls2 produce identical poses, each
		// written out separately, so a change meant for all of them must be repeated in each case.
		case cmpr_anim.a_tensed1:
			co_v=new Vector2[] {new Vector2(-0.96f, -1f), new Vector2(-0.96f, 1f), new Vector2(0.96f, 1f), new Vector2(0.96f, -1f)};
            co_h=new Vector2[] { new Vector2(0, 0.5f), new Vector2(0, 0.5f), new Vector2(0, 0.5f), new Vector2(0, 0.5f) };
			jbc= new jb_composit(co_v,co_h,0.26f,new Vector2(-0.35f, -0.07f),new Vector2(1f, 1f),new Vector2(0.35f, -0.07f),new Vector2(1f, 1f),new Vector2(-0.22f, -0.14f),0.73f,new Vector2(0.26f, -0.15f),0.75f,new Vector2(-0.44f, 0.78f),20f,new Vector2(0.4f, 0.77f),-38f);
			break;
		case cmpr_anim.a_tensed2:
			co_v=new Vector2[] {new Vector2(-1.12f, -0.9f), new Vector2(-1.12f, 0.9f), new Vector2(1.12f, 0.9f), new Vector2(1.12f, -0.9f)};
            co_h=new Vector2[] { new Vector2(-0.12f, 0.5f), new Vector2(-0.09f, 0.5f), new Vector2(0.12f, 0.5f), new Vector2(0.15f, 0.5f) };
			jbc= new jb_composit(co_v,co_h,0.16f,new Vector2(-0.35f, -0.07f),new Vector2(1.1f, 1.1f),new Vector2(0.35f, -0.07f),new Vector2(1.1f, 1.1f),new Vector2(-0.48f, -0.06f),0.73f,new Vector2(0.49f, -0.12f),0.73f,new Vector2(-0.76f, 0.58f),39f,new Vector2(0.74f, 0.65f),-47f);
			break;
		case cmpr_anim.a_tensed3:
			co_v=new Vector2[] {new Vector2(-0.67f, -0.67f), new Vector2(-0.67f, 0.67f), new Vector2(0.67f, 0.67f), new Vector2(0.67f, -0.67f)};
            co_h=new Vector2[] { new Vector2(-0.15f, 0.5f), new Vector2(0.15f, 0.5f), new Vector2(0.15f, 0.5f), new Vector2(-0.15f, 0.5f) };
			jbc= new jb_composit(co_v,co_h,0.12f,new Vector2(-0.35f, -0.07f),new Vector2(0.69f, 0.69f),new Vector2(0.35f, -0.07f),new Vector2(0.69f, 0.69f),new Vector2(-0.33f, -0.05f),0.62f,new Vector2(0.34f, -0.05f),0.63f,new Vector2(-0.62f, 0.43f),16f,new Vector2(0.6f, 0.43f),-31f);
			break;
		case cmpr_anim.a_aim1:
			co_v=new Vector2[] {new Vector2(-0.3f, -2.6f), new Vector2(-0.92f, 1.2f), new Vector2(0.92f, 1.2f), new Vector2(0.3f, -2.6f)};
            co_h=new Vector2[] { new Vector2(0.12f, 0.3f), new Vector2(0.1f,0.5f), new Vector2(-0.12f,0.3f), new Vector2(-0.07f,0.5f) };
			jbc= new jb_composit(co_v,co_h,0.38f,new Vector2(-0.21f, -0.08f),new Vector2(1.55f, 1.37f),new Vector2(0.37f, -0.07f),new Vector2(0.51f, 0.4f),new Vector2(-0.16f, -0.05f),0.62f,new Vector2(0.39f, -0.15f),0.26f,new Vector2(-0.42f, 1.15f),24f,new Vector2(0.52f, 0.48f),-41f);
			break;
		case cmpr_anim.a_free:
			// Only _cdr 0 and 1 are handled; other values leave jbc at its default with null
			// arrays.
			if(_cdr==0){
				co_v=new Vector2[] {new Vector2(-0.44f, -1.4f), new Vector2(-0.98f, 0.72f), new Vector2(0.98f, 0.72f), new Vector2(0.44f, -1.4f)};
	            co_h=new Vector2[] { new Vector2(-0.06f, 0.1f), new Vector2(0.11f, 0.5f), new Vector2(0.06f, 0.1f), new Vector2(0.04f, 0.5f) };
				jbc= new jb_composit(co_v,co_h,0.42f,new Vector2(-0.44f, -0.37f),new Vector2(0.84f, 0.62f),new Vector2(0.34f, -0.11f),new Vector2(1.4f, 1.2f),new Vector2(-0.44f, -0.36f),0.57f,
                                            new Vector2(0.35f, -0.09f),0.83f,new Vector2(-0.93f, -0.07f),27f,new Vector2(-0.09f, 0.68f),20f);
			}else if(_cdr==1){
				co_v=new Vector2[] {new Vector2(-0.38f, -1.4f), new Vector2(-0.98f, 0.72f), new Vector2(0.98f, 0.72f), new Vector2(0.38f, -1.4f)};
	            co_h=new Vector2[] { new Vector2(-0.06f, 0.1f), new Vector2(0.07f, 0.5f), new Vector2(0.06f, 0.1f), new Vector2(0.09f, 0.5f) };
				jbc= new jb_composit(co_v,co_h,0.42f,new Vector2(-0.35f, -0.07f),new Vector2(0.91f, 1f),new Vector2(0.35f, -0.07f),new Vector2(0.91f, 1f),new Vector2(-0.3f, 0.14f),0.91f,
                                         new Vector2(0.3f, 0.14f),0.91f,new Vector2(-0.26f, 0.61f),-49f,new Vector2(0.24f, 0.65f),53f);
			}
			break;
		case cmpr_anim.a_show:
		// _cdr 0 to 3 select a variant; any other value falls out of this inner switch with jbc
		// still at its default.
		switch(_cdr){
			case 0:
				co_v=new Vector2[] {new Vector2(-0.96f, -2.6f), new Vector2(-0.5f, -1f), new Vector2(0.5f, -1f), new Vector2(0.96f, -2.6f)};
	            co_h=new Vector2[] { new Vector2(0f, 0.5f), new Vector2(0f, 0.5f), new Vector2(0f, 0.5f), new Vector2(0, 0.5f) };
				jbc= new jb_composit(co_v,co_h,-0.13f,new Vector2(-0.17f, -0.07f),new Vector2(0.5f, 0.5f),new Vector2(0.17f, -0.07f),new Vector2(0.5f, 0.5f),new Vector2(-0.14f, 0.06f),0.3f,
                                         new Vector2(0.14f, 0.06f),0.3f,new Vector2(-0.33f, 0.5f),16f,new Vector2(0.33f, 0.5f),-16f);
				break;
			case 1:
				co_v=new Vector2[] {new Vector2(-0.96f, -1.4f), new Vector2(-0.64f, 0.5f), new Vector2(0.64f, 0.5f), new Vector2(0.96f, -1.4f)};
	            co_h=new Vector2[] { new Vector2(0f, 0.5f), new Vector2(0f, 0.5f), new Vector2(0, 0.5f), new Vector2(0f, 0.5f) };
				jbc= new jb_composit(co_v,co_h,-0.1f,new Vector2(-0.28f, -0.07f),new Vector2(0.8f, 0.8f),new Vector2(0.28f, -0.07f),new Vector2(0.8f, 0.8f),new Vector2(-0.23f, 0.16f),0.7f,
                                        new Vector2(0.23f, 0.16f),0.7f,new Vector2(-0.4f, 0.6f),16f,new Vector2(0.47f, 0.6f),-16f);
				break;
			case 2:
				co_v=new Vector2[] {new Vector2(-1.2f, -1f), new Vector2(-1.2f, 0.7f), new Vector2(1.2f, 0.7f), new Vector2(1.2f, -1f)};
	            co_h=new Vector2[] { new Vector2(-0.18f,0.6f), new Vector2(-0.12f,0.5f), new Vector2(0.18f,0.6f), new Vector2(0.05f,0.5f) };
				jbc= new jb_composit(co_v,co_h,-0.18f,new Vector2(-0.35f, -0.07f),new Vector2(1.1f, 0.7f),new Vector2(0.35f, -0.07f),new Vector2(1.1f, 0.7f),new Vector2(-0.27f, -0.26f),0.58f,
                                        new Vector2(0.27f, -0.26f),0.58f,new Vector2(-0.48f, 0.47f),20f,new Vector2(0.55f, 0.44f),-38f);
				break;
			case 3:
				co_v=new Vector2[] {new Vector2(-0.85f, -1f), new Vector2(-0.85f, 1f), new Vector2(0.85f, 1f), new Vector2(0.85f, -1f)};
	            co_h=new Vector2[] { new Vector2(0, 0.5f), new Vector2(0, 0.5f), new Vector2(0, 0.5f), new Vector2(0, 0.5f) };
				jbc= new jb_composit(co_v,co_h,0.01f,new Vector2(-0.35f, -0.07f),new Vector2(1f, 0.8f),new Vector2(0.35f, -0.07f),new Vector2(1f, 0.8f),new Vector2(-0.22f, -0.14f),0.73f,
                                        new Vector2(0.26f, -0.15f),0.75f,new Vector2(-0.44f, 0.78f),20f,new Vector2(0.4f, 0.77f),-38f);
				break;
		 }
			// Leaves the outer switch; the breaks above only end the inner switch.
			break;
		case cmpr_anim.a_batut:
			co_v=new Vector2[] {new Vector2(-1.1f, -1f), new Vector2(-1.1f, 0.3f), new Vector2(1.1f, 0.3f), new Vector2(1.1f, -1f) };
	            co_h=new Vector2[] { new Vector2(-0.12f, 0.5f), new Vector2(-0.12f, 0.5f), new Vector2(0.12f, 0.5f), new Vector2(0f, 0.5f) };
			jbc= new jb_composit(co_v,co_h,-0.4f,new Vector2(-0.47f, -0.02f),new Vector2(1.32f, 0.72f),new Vector2(0.52f, 0.03f),new Vector2(1.34f, 0.83f),new Vector2(-0.42f, 0.01f),0.91f,
                                     new Vector2(0.55f, 0.04f),0.91f,new Vector2(-0.47f, 0.57f),-7f,new Vector2(0.47f, 0.62f),10f);
			break;
		case cmpr_anim.a_candy:
			co_v=new Vector2[] {new Vector2(-0.96f, -1f), new Vector2(-0.96f, 1f), new Vector2(0.96f, 1f), new Vector2(0.96f, -1f)};
            co_h=new Vector2[] { new Vector2(0, 0.5f), new Vector2(0, 0.5f), new Vector2(0, 0.5f), new Vector2(0, 0.5f) };
			jbc= new jb_composit(co_v,co_h,0.26f,new Vector2(-0.35f, -0.07f),new Vector2(1f, 1f),new Vector2(0.35f, -0.07f),new Vector2(1f, 1f),new Vector2(-0.22f, -0.14f),0.73f,
                new Vector2(0.26f, -0.15f),0.75f,new Vector2(-0.44f, 0.78f),20f,new Vector2(0.4f, 0.77f),-38f);
			break;
		case cmpr_anim.a_smile:
			co_v=new Vector2[] {new Vector2(-0.9f, -0.7f), new Vector2(-0.96f, 0.86f), new Vector2(0.96f, 0.86f), new Vector2(0.89f, -0.7f)};
            co_h=new Vector2[] { new Vector2(-0.3f, 0.6f), new Vector2(-0.08f, 0.5f), new Vector2(0.3f, 0.6f),  new Vector2(-0.11f, 0.5f) };
			jbc= new jb_composit(co_v,co_h,0.46f,new Vector2(-0.35f, -0.07f),new Vector2(1f, 1f),new Vector2(0.35f, -0.07f),new Vector2(1f, 0.88f),new Vector2(-0.22f, -0.14f),0.73f,
                                    new Vector2(0.26f, -0.15f),0.7f,new Vector2(-0.5f, 0.62f),20f,new Vector2(0.45f, 0.61f),-25f);
			break;
		// a_fear and a_hungry produce identical poses.
		case cmpr_anim.a_fear:
			co_v=new Vector2[] {new Vector2(-0.96f, -1f), new Vector2(-0.96f, 1f), new Vector2(0.96f, 1f), new Vector2(0.96f, -1f)};
            co_h=new Vector2[] { new Vector2(0f, 0.5f), new Vector2(0f, 0.5f), new Vector2(0f, 0.5f), new Vector2(0f, 0.5f) };
			jbc= new jb_composit(co_v,co_h,0.41f,new Vector2(-0.37f, -0.07f),new Vector2(1f, 1f),new Vector2(0.37f, -0.07f),new Vector2(1f, 1f),new Vector2(-0.37f, -0.07f),0.76f,
                                new Vector2(0.37f, -0.07f),0.76f,new Vector2(-0.51f, 0.7f),16f,new Vector2(0.51f, 0.7f),-16f);
			break;
		case cmpr_anim.a_hungry:
			co_v=new Vector2[] {new Vector2(-0.96f, -1f), new Vector2(-0.96f, 1f), new Vector2(0.96f, 1f), new Vector2(0.96f, -1f)};
            co_h=new Vector2[] { new Vector2(0f, 0.5f), new Vector2(0f, 0.5f), new Vector2(0f, 0.5f), new Vector2(0, 0.5f) };
			jbc= new jb_composit(co_v,co_h,0.41f,new Vector2(-0.37f, -0.07f),new Vector2(1f, 1f),new Vector2(0.37f, -0.07f),new Vector2(1f, 1f),new Vector2(-0.37f, -0.07f),0.76f,
                                new Vector2(0.37f, -0.07f),0.76f,new Vector2(-0.51f, 0.7f),16f,new Vector2(0.51f, 0.7f),-16f);
			break;
		case cmpr_anim.a_spyeyes:
			co_v=new Vector2[] {new Vector2(-0.96f, -1f), new Vector2(-0.96f, 1f), new Vector2(0.96f, 1f), new Vector2(0.96f, -1f)};
            co_h=new Vector2[] { new Vector2(0f, 0.5f), new Vector2(0f, 0.5f), new Vector2(0f, 0.5f), new Vector2(0f, 0.5f) };
			jbc= new jb_composit(co_v,co_h,0.26f,new Vector2(-0.35f, -0.07f),new Vector2(1f, 1f),new Vector2(0.35f, -0.07f),new Vector2(1f, 1f),new Vector2(-0.22f, -0.14f),0.73f,
                        new Vector2(0.26f, -0.15f),0.75f,new Vector2(-0.44f, 0.78f),20f,new Vector2(0.4f, 0.77f),-38f);
			break;
		case cmpr_anim.a_pulls1:
			co_v=new Vector2[] {new Vector2(-0.96f, -1f), new Vector2(-0.96f, 1f), new Vector2(0.96f, 1f), new Vector2(0.96f, -1f)};
            co_h=new Vector2[] { new Vector2(0f, 0.5f), new Vector2(0f, 0.5f), new Vector2(0f, 0.5f), new Vector2(0f, 0.5f) };
			jbc= new jb_composit(co_v,co_h,0.26f,new Vector2(-0.35f, -0.07f),new Vector2(1f, 1f),new Vector2(0.35f, -0.07f),new Vector2(1f, 1f),new Vector2(-0.22f, -0.14f),0.73f,
                                new Vector2(0.26f, -0.15f),0.75f,new Vector2(-0.44f, 0.78f),20f,new Vector2(0.4f, 0.77f),-38f);
			break;
		case cmpr_anim.a_pulls2:
			co_v=new Vector2[] {new Vector2(-0.96f, -1f), new Vector2(-0.96f, 1f), new Vector2(0.96f, 1f), new Vector2(0.96f, -1f)};
            co_h=new Vector2[] { new Vector2(0f, 0.5f), new Vector2(0f, 0.5f), new Vector2(0f, 0.5f), new Vector2(0f, 0.5f) };
			jbc= new jb_composit(co_v,co_h,0.26f,new Vector2(-0.35f, -0.07f),new Vector2(1f, 1f),new Vector2(0.35f, -0.07f),new Vector2(1f, 1f),new Vector2(-0.22f, -0.14f),0.73f,
                        new Vector2(0.26f, -0.15f),0.75f,new Vector2(-0.44f, 0.78f),20f,new Vector2(0.4f, 0.77f),-38f);
			break;
		case cmpr_anim.a_teleport_in:
			// cmp_v entries 0 and 3 sit at y -4.2, the lowest of any preset. Easing there from a y
			// near -1 covers 3.2 units, about 67 frames at 0.048 per frame.
			co_v=new Vector2[] {new Vector2(-0.24f, -4.2f), new Vector2(-0.74f, 0.8f), new Vector2(0.74f, 0.8f), new Vector2(0.24f, -4.2f) };
            co_h=new Vector2[] { new Vector2(0.12f, 0.4f), new Vector2(0.29f, 0.5f), new Vector2(-0.12f, 0.4f), new Vector2(-0.11f, 0.5f) };
			jbc= new jb_composit(co_v,co_h,0.42f,new Vector2(-0.05f, -1.18f),new Vector2(0.75f, 0.65f),new Vector2(0.03f, -0.08f),new Vector2(1.5f, 1.4f),new Vector2(-0.03f, -0.99f),0.52f,
                            new Vector2(0.05f, -0.29f),0.9f,new Vector2(-0.52f, -1.88f),85f,new Vector2(-0.68f, -0.78f),-97f);
			break;
		case cmpr_anim.a_teleport_out:
			// _up lifts each cmp_v y value and eys_h by 1.8, so -3.2 becomes -1.4 and 0.42 becomes
			// 2.22; the other fields are not shifted.
			float _up=1.8f;
			co_v=new Vector2[] {new Vector2(-0.08f, -3.2f+_up), new Vector2(-0.68f, 0.8f+_up), new Vector2(0.68f, 0.8f+_up), new Vector2(0.08f, -3.2f+_up)};
            co_h=new Vector2[] { new Vector2(0.03f, 0.5f), new Vector2(0.29f, 0.5f), new Vector2(-0.03f, 0.5f), new Vector2(-0.06f, 0.5f) };
			jbc= new jb_composit(co_v,co_h,0.42f+_up,new Vector2(0, -1.18f),new Vector2(0.62f, 0.65f),new Vector2(0, -0.08f),new Vector2(1.1f, 1.4f),new Vector2(0, -1.18f),0.52f,
                new Vector2(0, -0.08f),0.86f,new Vector2(-0.52f, -1.76f),85f,new Vector2(-0.64f, -0.76f),-89f);
			break;
		}
	return jbc;
	}//jb4anim	
}//jb_composit
