/*
 * Spawns one particle effect prefab chosen by a type number and moves its emitted particles to a
 * chosen point. The holder object sits far off-screen at -555; instead of moving it, the first
 * Update that finds particles sets every one of them to ppos and clears the z part of its
 * velocity. The effect may destroy itself after a lifetime.
 */
using UnityEngine;

[System.Serializable]
public class particler : MonoBehaviour {
	public ParticleSystem prs;
	public ParticleSystem.Particle []pcls;
	public Vector3 ppos;
	public int p_tp,p_cnt;
	public float lf_tm;
	public int instr;
	public bool is_checked;
	
	public static particler create(Vector3 pos,int typ,int cnt,float lt) {
		GameObject nb=new GameObject();
		nb.transform.parent=entity.amb_onlevel.transform;
		nb.transform.localPosition=new Vector3(-555,-555,0);
		particler pp=nb.AddComponent(typeof(particler)) as particler;
		pp.ppos=pos;
		pp.init_par(typ,cnt,lt);
		return pp;
	}
	public virtual void init_par(int typ,int cnt,float lt) {
		string str=string.Empty;
		if(typ==0) str="par_gumparts";
		else if(typ==1) str="par_fog";
		else if(typ==2) str="par_gumcoal0_parts";
		else if(typ==3) str="par_gumcoal1_smoke";
		else if(typ==4) str="par_dust";
		else if(typ==5) str="par_gumparts_full";
		else if(typ==6) str="par_coinpar";
		else if(typ==7) str="par_magic_meat";
		else if(typ==8) str="par_drops_a";
		else if(typ==9) str="par_drops_b";
		else if(typ==10) str="par_drops_a_stat";
		else if(typ==11) str="par_drops_a_stat1";
		
		// Prefabs are loaded by name from the particles resource folder; types 0 to 11 map to the
		// names above.
		GameObject go=(GameObject)GameObject.Instantiate(Resources.Load("objs/_particles/"+str));
		if(!go) print("!no particle "+str);
		go.transform.parent=transform;
		go.transform.localPosition=new Vector3(0,0,0);
		prs=go.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		instr=cnt; p_tp=typ;
		// At most 100 particles are read back and moved to ppos.
		pcls=new ParticleSystem.Particle[100];
		lf_tm=lt;
		// Runs the first emission at once instead of waiting a frame; is_checked is set false
		// afterwards so the next Update moves the particles again.
		Update();
		is_checked=false;
	}
	public virtual void gen(int _cnt) {
		prs.Emit(_cnt); Update();
	}
	public virtual void make_layer(int _lr) {
		gameObject.layer=12;
		prs.gameObject.layer=12;
	}
	public virtual void Update() {
		float dt=Time.deltaTime;
		if(instr>0) {
			// The requested count is emitted once and then cleared.
			prs.Emit(instr); instr=0;
		}
		
		if(!is_checked) {
			p_cnt=prs.GetParticles(pcls);
			if(p_cnt>0) {
				Vector3 mv=prs.transform.position;
				for(int i=0;i<p_cnt;i++) {
					Vector3 w_pos=pcls[i].position;
					pcls[i].position=ppos;
					Vector3 t_vel=pcls[i].velocity; pcls[i].velocity=new Vector3(t_vel.x,t_vel.y,0);
				}
				prs.SetParticles(pcls,p_cnt);
				is_checked=true;
			}
		}
		// A lifetime of 999 or more keeps the effect until something else removes it.
		if(lf_tm<999) {
			lf_tm-=dt;
			if(lf_tm<=0) Destroy(gameObject);
		}
	}
}
