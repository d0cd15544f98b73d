/*
 * One-shot burst of glowing stars that fly out from a point, slow down, shrink and vanish, after
 * which the object destroys itself. init loads the star texture for the first sprite, copies it
 * for the rest, and gives each star its own direction, speed, size and lifetime of 81 to 100
 * percent of lt_mx. Update moves each live star by its velocity scaled by its remaining life
 * fraction and hides it when that life ends.
 */
using UnityEngine;

[System.Serializable]
public class particl_mstars : MonoBehaviour {
	public static float lt_mx=0.9f;
	public atlas []al_stars;
	public float []als_lt;
	public Vector2 []als_vel;
	public int scnt;
	public float lt;
	
	public static particl_mstars create(Vector2 _ps) {
		GameObject nb=new GameObject();
		nb.name="particle menu stars";
		nb.transform.parent=entity.amb_onlevel.transform;
		nb.transform.localPosition=new Vector3(_ps.x,_ps.y,-32);
		nb.layer=12;
		particl_mstars ps=nb.AddComponent(typeof(particl_mstars)) as particl_mstars;
		ps.init();
		return ps;
	}
	
	public virtual void init() {
		// The burst holds 20 to 26 stars.
		lt=lt_mx; scnt=(int)(20+Random.value*6);
		al_stars=new atlas[scnt];
		als_lt=new float[scnt];
		als_vel=new Vector2[scnt];
		for(int i=0;i<scnt;i++) {
			if(i==0) {
				al_stars[0]=atlas.create(transform,new Vector3(0,0,-0.1f),Resources.Load("tex/objects/binger",typeof(Texture2D)) as Texture2D,1);
				al_stars[0].make_fullatlas();
				al_stars[0].SetShader(Shader.Find("Added/Additive"));
			} else al_stars[i]=atlas.copy_from(al_stars[0]);
			al_stars[i].SetScale(0.19f+0.08f*(Random.value));
			float a=Mathf.PI*2*Random.value; float vel=1.3f+3.5f*(Random.value);
			als_vel[i]=new Vector2(Mathf.Cos(a),Mathf.Sin(a))*vel;
			als_lt[i]=lt_mx*(0.81f+0.19f*Random.value);
			float tt=als_lt[i]/lt_mx;
			// Stars start a short way out along their own flight direction instead of at the
			// centre.
			al_stars[i].transform.localPosition=(Vector3)als_vel[i]*(0.12f+0.26f*(Random.value));
			al_stars[i].transform.eulerAngles=new Vector3(0,0,360*Random.value);
			al_stars[i].transform.localScale=new Vector3(tt,tt,1);
		}
	}
	public virtual void Update() {
		float dt=Time.deltaTime;
		// When the game clock is stopped a fixed fraction of stat_dt is used, so the burst still
		// plays while paused.
		if(dt==0) dt=world.stat_dt*0.3f;
		lt-=dt;
		if(lt>0) {
			for(int i=0;i<scnt;i++) {
				if(als_lt[i]>0) {
					als_lt[i]-=dt;
					if(als_lt[i]>0) {
						float tt=als_lt[i]/lt_mx;
						Vector3 pos=al_stars[i].transform.localPosition;
						al_stars[i].transform.localPosition
							=pos+(Vector3)als_vel[i]*tt*dt;
						al_stars[i].transform.localScale=new Vector3(tt,tt,1);
					} else al_stars[i].SetVisible(false);
				}
			}
		} else Destroy(gameObject);
	}
}
