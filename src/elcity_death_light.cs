/*
 * Plays a short electric flash as a three-frame atlas sprite held at a point on a rectangle around
 * the camera. It has an optional delay with the sprite hidden, then three frames at 0.09 s each
 * and a 0.32 s fade, after which the object destroys itself. Every frame the sprite is
 * repositioned and scaled from the camera, so it stays fixed on screen.
 */
using UnityEngine;

 public class elcity_death_light : MonoBehaviour {
	public float ltm=0;
	public float pre_tm=0;

	public atlas atl;

	public Vector2 apos;

	/// <summary>
	/// Окончание электрического разряда в случае, когда объект уничтожается
	/// </summary>
	/// <returns>The create.</returns>
	/// <param name="tpe">Tpe.</param>
	/// <param name="stime">Stime.</param>
	/// <param name="ang0">Ang0.</param>
	public static elcity_death_light create(int tpe, float stime, float ang0){
		// tpe 0 to 3 picks the texture sheet and the first-row origin, cell size and anchor in
		// pixels; the grid (1,3) below stacks three frames vertically.
		int mmp=0;
		Vector2 mpclu=new Vector2(); Vector2 mspcu=new Vector2(); Vector2 manc=new Vector2();
		switch(tpe){
		case 0:
			mmp=1;
			mpclu=new Vector2(0, 342); mspcu=new Vector2(415, 342); manc=new Vector2(398, 64);
			break;
		case 1:
			mmp=1;
			mpclu=new Vector2(415, 276); mspcu=new Vector2(480, 276); manc=new Vector2(461, 126);
			break;
		case 2:
			mmp=2;
			mpclu=new Vector2(0, 341); mspcu=new Vector2(425, 341); manc=new Vector2(411, 98);
			break;
		case 3:
			mmp=2;
			mpclu=new Vector2(425, 341); mspcu=new Vector2(368, 341); manc=new Vector2(356, 243);
			break;		
		}
		
		var mt2=(Texture2D)texpack.tex4name ("death_el_atlas_0"+mmp);
		var mat=atlas.create (entity.amb_onlevel.transform, new Vector3(0,0,0), mt2, 1);
		mat.make_atlasset (0, mpclu,mspcu, new Vector2(1,3), manc);
		mat.SetScale (0.5f);
		mat.SetVisible (stime==0);
		var mdl=(elcity_death_light)mat.gameObject.AddComponent(typeof(elcity_death_light));
		mdl.atl=mat;
		mdl.ltm=0;
		mdl.pre_tm=stime;
		
		Vector2 mpos;
		float mang;
		// ang0 walks the edge of a 20 by 30 rectangle: 0 to 1 the top from left to right, 1 to 2
		// the right side downwards, 2 to 3 the bottom from right to left, 3 to 4 the left side
		// upwards.
		if(ang0<1){mang=ang0; mpos=new Vector2(20*mang, 30);}
		else if(ang0<2) {mang=2-ang0; mpos=new Vector2(20, 30*mang);}
		else if(ang0<3){mang=3-ang0; mpos=new Vector2(20*mang, 0);}
		else {mang=ang0-3; mpos=new Vector2(0, 30*mang);}
		
		// The sprite faces along its offset from the rectangle's centre; ang0 1.5 gives (20,15),
		// offset (10,0) and angle 0.
		var md=mpos-new Vector2(10, 15);
		var mg=Mathf.Atan2(md.y, md.x);
		
		mdl.apos=md;
		mdl.transform.eulerAngles=new Vector3(0,0,mg*180/Mathf.PI);
		
		return mdl;
	}
	
	public void Update(){
		var mdt=Time.deltaTime;

		if(pre_tm>0){
			pre_tm-=mdt;
			if(!(pre_tm>0))atl.SetVisible(true);
		}else {
			ltm+=mdt;
			float addconst_t0=0.09f, addconst_t1=0.32f;
			
			if(ltm>=addconst_t0*3){
				// The fade starts after the third frame; ltm 0.43 gives alpha 0.5.
				var mvis=1-((ltm-addconst_t0*3)/addconst_t1);
				if(mvis>0)atl.arenderer.material.color=new Color(1,1,1,mvis);
				else Destroy (gameObject);
			}else atl.SetCadr ((int)(ltm/addconst_t0));
		}
		float mcscl=camcontrol.r_cscl;
		var cam=(Vector2)camcontrol.gcam.transform.position;
		// apos is in camera-scaled units, so it is multiplied by the same r_cscl that is applied
		// to localScale.
		var mpos=cam+apos*mcscl;
		transform.position=new Vector3(mpos.x, mpos.y, -5);
		transform.localScale=new Vector3(mcscl, mcscl, 1);
	}
}
