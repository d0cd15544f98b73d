/*
 * Shows a row of coin icons on the GUI layer and lights them as coins are gathered. create builds
 * a single panel held in the static w and replaces any earlier one. init gives each coin a dimmed
 * icon with two hidden children: a rotating glow and a blink overlay. ad_coin lights icons in
 * order and clear_coins dims them all again. place4 gives an icon's world position, and Update
 * plays a randomly timed blink on each lit icon.
 */
using UnityEngine;

[System.Serializable]
public class coin_place : MonoBehaviour
{
    [System.NonSerialized]
	public static coin_place w;
	
	public atlas al_place;
	public atlas[] al_coins; // coins 
	public atlas[] al_coin_glows;
	public atlas[] al_coin_blinks;
	public float[] al_coin_blk_tm;

	// score 
	public mlabel lb_ccnt;

	public Vector2 coin_sz;

	public int cs_cnt;
	public int ac_cnt;
	public float ctm;
	// trash
	public atlas al_her;
	public mlabel lb_wth;

	
	
	
	/// <summary>
	/// delete runs first so w refers to one panel. cs_cnt is set before init because init sizes
	/// every per-coin array from it.
	/// </summary>
	public static void create(int cnm) {
		
		delete();
		GameObject go = new GameObject();
		go.name = "coin_place";
		go.transform.parent = control.w.gui_place;
		go.transform.position = new Vector3(10,15/world.xscl,-10);
		go.layer = 12;
		w = (go.AddComponent(typeof(coin_place))) as coin_place;
		w.cs_cnt = cnm;
		w.init();
	}
	
	public static void delete() {
		if(w) {
			UnityEngine.Object.Destroy(w.gameObject);
		}
	}
	
	
	public virtual void init() 
	{
		int lrm = world.w.room % world.max_room;
		
		
		int tbf = 0; 
		al_place = null;

		float wscl = world.g_wscl();
		
		
		// With wscl 1 and y2xk 1, sX is -11 and sY is -15.4. Coin i is centered at sX -
		// coin_sz.x*(0.5+i), so the row grows leftward from sX.
		float sX = -5*wscl*2.2f + (world.y2xk-1)*10f;
		float sY = -7*wscl*2.2f;
		
		al_coins = new atlas[cs_cnt];
		al_coin_glows= new atlas[cs_cnt];
		al_coin_blinks= new atlas[cs_cnt];
			al_coin_blk_tm= new float[cs_cnt];

		for(int i=0;i<cs_cnt;i++) {
		 
			// Only the first coin loads textures and shaders; every later coin copies its three
			// objects from coin 0.
			if(i==0) {
				al_coins[0] = atlas.create_single(transform,
					texpack.tu_byname("candy_80x80"),
				                                          new Vector2(3,1),new Vector2(0.5f,0.5f));
				al_coins[0].SetColorizedShader ();
				coin_sz = al_coins[0].asize;
				
				al_coin_glows[0] = atlas.create(transform,
				                                new Vector3(0,0,0.1f),
				                                (Texture2D) Resources.Load("tex/objects/candy_particle",typeof(Texture2D)), 1);
				al_coin_glows[0].SetShader( Shader.Find ("Added/Additive"));
				al_coin_glows[0].make_fullatlas();
				al_coin_glows[0].SetScale(0.25f);
				
				al_coin_blinks[0] = atlas.create(transform,
				                                new Vector3(0,0,-0.1f),
				                                (Texture2D) Resources.Load("tex/objects/candy_over_gloss",typeof(Texture2D)), 1);
				al_coin_blinks[0].make_atlasset(
						0,
						new Vector2(0,170),
		        						new Vector2(170,170),
						new Vector2(3,3),new Vector2(0x55,0x55));
				al_coin_blinks[0].SetShader( Shader.Find ("Added/Additive"));
				al_coin_blinks[0].SetScale(0.235f);

			}
			else {
				al_coins[i] = atlas.copy_from(al_coins[0]);
				al_coin_glows[i] = atlas.copy_from(al_coin_glows[0]);
				al_coin_blinks[i] = atlas.copy_from(al_coin_blinks[0]);

			}
			// Each coin shows frame i of its atlas. An alpha of 0.3 marks a coin not yet
			// collected, and ad_coin raises it to 1.
			al_coins[i].SetCadr(i);
			al_coins[i].transform.localPosition = new Vector3((sX-coin_sz.x*(0.5f+(tbf+i))), (sY)-coin_sz.y*0.5f, -0.1f);
			
			al_coins[i].SetColor(new Color(1,1,1,0.3f));
			
			
			// Glow and blink are parented to the coin so they follow it, sitting just behind it (z
			// +0.1) and in front of it (z -0.1).
			al_coin_glows[i].transform.parent = al_coins[i].transform;
			al_coin_glows[i].transform.localPosition = new Vector3(0,0,0.1f);
			
			al_coin_glows[i].SetVisible(false);
			rotator rr =  al_coin_glows[i].gameObject.AddComponent(typeof(rotator)) as rotator;
			rr.rvel = 21;
			rr.svel = 13;
			rr.shei = 0.22f;
			
			
			al_coin_blinks[i].transform.parent = al_coins[i].transform;
			al_coin_blinks[i].transform.localPosition = new Vector3(0,0,-0.1f);
			
			al_coin_blinks[i].SetVisible(false);
			
			
			
			
		} // for(i coin amn
		
		
		lb_wth = null;
		
	}
	
	/// <summary>
	/// Repeats the x and y layout of init and adds the camera position, so the result is in world
	/// space. It returns (0,0) when no panel exists.
	/// </summary>
	public static Vector2 place4(int ci) {
		Vector2 vr = new Vector2(0,0);
		if(w) {
		float wscl = world.g_wscl();
		Vector2 cpos = (Vector2)(camcontrol.gcam.transform.position + (Vector3)new Vector2(10,15/world.xscl)); // pos 
		 vr = cpos + (Vector2)new Vector3(-w.coin_sz.x*(0.5f+ci*1) - 5*wscl*2.2f + (world.y2xk-1)*10, -w.coin_sz.y*0.5f - 7*wscl*2.2f,0);
		}
		return vr;
	}

	public static void ad_coin() {
		if(w) {
		
		// Lights coins 0 to ac_cnt-1, so ac_cnt going from 1 to 2 lights coins 0 and 1. Counts
		// beyond cs_cnt light nothing new.
		w.ac_cnt ++;
			for(int i=0;i<w.cs_cnt;i++) if(i<w.ac_cnt) {
				w.al_coins[i].SetColor(new Color(1,1,1,1));
				w.al_coin_glows[i].SetVisible(true);
				
			}
		}
		
	}

	
	
	
	public static void clear_coins() {
		if(w) {
		w.ac_cnt = 0;
			for(int i=0;i<w.cs_cnt;i++)   {
				w.al_coins[i].SetColor(new Color(1,1,1,0.3f));
				w.al_coin_glows[i].SetVisible(false);
				w.al_coin_blinks[i].SetVisible(false);
				
			
			}
		}
		
	}
	
	
	// add_trash
	public static void ad_trash() {
		// Acts only when lb_wth is set; init leaves it null.
		if(w && w.lb_wth) w.lb_wth.SetText("");
	}
	
	public virtual void Update ()
	{
		float dt = Time.deltaTime;
		// Only coins whose glow is visible blink, and glows are shown only by ad_coin.
		for(int i=0;i<cs_cnt;i++) if(al_coin_glows[i].visible) {
		
			// The timer runs at 0.8 to 1.1 times frame time. Past 3 it restarts at a random value
			// in (-2, 0], which gives a random pause.
			al_coin_blk_tm[i] += dt*(0.8f+Random.value*0.3f);	// blink tm
			if(al_coin_blk_tm[i]>3) al_coin_blk_tm[i] = -Random.value*2;
			// The cast truncates toward zero. A timer of 0.45 gives frame 4 and shows the overlay,
			// while 1.5 gives 15 and -0.5 gives -5; both become 9, which hides it.
			int cda = (int) (al_coin_blk_tm[i]/0.1f);
			if(cda<0 || cda>9) cda = 9;
			
			// The overlay is touched only when its frame changes, so visibility is not rewritten
			// every frame.
			if(al_coin_blinks[i].cadr_i != cda) {
				al_coin_blinks[i].SetCadr(cda);
				if(cda==9) al_coin_blinks[i].SetVisible(false);
				else al_coin_blinks[i].SetVisible(true);
			}
		}
		
		
		
	}
	
	
}
