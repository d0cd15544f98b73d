/*
 * Builds an animated logo: two logo halves plus a coin with a rotating, pulsing glow and a gloss
 * flash that plays from time to time. Positions depend on the device type set in texpack. The
 * static w holds the single instance, and clear destroys it. Update steps the gloss frames and
 * sways the coin.
 */
using UnityEngine;

[System.Serializable]
public class show_glogo : MonoBehaviour {
	public static show_glogo w;
	public atlas al_wr0,al_wr1,al_wr2;
	public Transform bg_go;
	public atlas al_coin;
	public atlas atl_blink;
	public float d_sin;
	public float blink_tm;
	public int blink_cr;
	
	public static void create() {
		GameObject nb=new GameObject();
		nb.name="show_glogo";
		nb.transform.parent=entity.amb_onlevel.transform;
		nb.transform.localPosition=new Vector3(0,0,0);
		w=nb.AddComponent(typeof(show_glogo)) as show_glogo;
		w.init();
	}
	public static void clear() {
		if(w) { Destroy(w.gameObject); w=null; }
	}
	
	public virtual void init() {
		Vector3 pos0=new Vector3(4.7f, 7.8f,-0.1f);
		// pos0 places both logo halves and posc places the coin group; the defaults apply to
		// devices not matched below.
		Vector3 posc=new Vector3(2.0f,13.4f, 1.0f);
		
		if(texpack.is_iPh5) {
			pos0=new Vector3(5.44f,9.80f,-0.1f);
			posc=new Vector3(2.74f,15.40f,1.00f);
		} else if(texpack.is_iPhone || texpack.is_android) {
			pos0=new Vector3(5.47f,7.80f,-0.1f);
			posc=new Vector3(2.77f,13.40f,1.00f);
		}
		
		al_wr0=atlas.create_single(transform,texpack.tu_byname("logo_p0"),new Vector2(1,1),new Vector2(1,0));
		al_wr0.crop_atlesset(new Vector4(0,0,-1,0));
		al_wr0.transform.localPosition=pos0;
		
		al_wr1=atlas.create_single(transform,texpack.tu_byname("logo_p1"),new Vector2(1,1),new Vector2(0,0));
		al_wr1.crop_atlesset(new Vector4(1,0,0,0));
		al_wr1.transform.localPosition=pos0;
		if(texpack.is_android && !texpack.is_2x) al_wr1.transform.localPosition=pos0+new Vector3(-0.03f,0,0);
		
		bg_go=new GameObject().transform;
		bg_go.name="coin";
		bg_go.parent=transform;
		bg_go.position=posc;
		
		al_coin=atlas.create_single(bg_go,texpack.tu_byname("candy_80x80"),new Vector2(3,1),new Vector2(0.5f,0.5f));
		
		atlas atl0=atlas.create(bg_go,new Vector3(0,0,0.1f),Resources.Load("tex/objects/candy_particle",typeof(Texture2D)) as Texture2D,1);
		atl0.MulScale(0.396f);
		atl0.make_fullatlas();
		atl0.SetShader(Shader.Find("Added/Additive"));
		rotator rr=atl0.gameObject.AddComponent(typeof(rotator)) as rotator;
		// Glow turns 21 degrees per second and pulses its scale by up to 22 percent.
		rr.rvel=21; rr.svel=13; rr.shei=0.22f;
		
		atl_blink=atlas.create(bg_go,new Vector3(0,0,-0.1f),Resources.Load("tex/objects/candy_over_gloss",typeof(Texture2D)) as Texture2D,1);
		atl_blink.MulScale(0.262f);
		// Gloss is cut into a 3 by 3 set of frames; Update shows frames 0 to 8.
		atl_blink.make_atlasset(0,new Vector2(0,170),new Vector2(170,170),new Vector2(3,3),new Vector2(88,82));
		atl_blink.SetShader(Shader.Find("Added/Additive"));
	}
	public virtual void Update() {
		float dt=Time.deltaTime;
		if(atl_blink) {
			blink_tm+=dt;
			// After 3 seconds the timer restarts at a negative value, up to -2, which gives a
			// random pause before the next flash.
			if(blink_tm>3) blink_tm=-Random.value*2;
			int cdr=(int)(blink_tm/0.1f);
			// Frames run every 0.1 seconds, so a timer of 0.45 shows frame 4; negative times and
			// times past 0.9 map to 9, which hides the gloss.
			if(cdr<0 || cdr>9) cdr=9;
			if(blink_cr!=cdr) { blink_cr=cdr;
				if(blink_cr==9) atl_blink.SetVisible(false); else {
					atl_blink.SetVisible(true);
					atl_blink.SetCadr(blink_cr);
				}
			}
		
			d_sin+=dt*(0.9f+0.2f*Random.value);
			// The coin sways up to 11.2 degrees each way, with a slightly random speed each frame.
			al_coin.transform.eulerAngles=new Vector3(0,0,Mathf.Sin(d_sin*7.6f)*11.2f);
		}
	}
}
