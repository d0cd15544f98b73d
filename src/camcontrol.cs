using UnityEngine;

// The level camera: set to the level's camera area when a level is set up, follows the creature inside
// that area each frame and zooms in on it when it dies. control.w.mcam (the menu camera) hangs on it, so
// a screen point through gcam plus mcam.localPosition is where the menu camera sees it (gbutton).
[System.Serializable]
public class camcontrol
{
	public static Camera gcam;
	public static float r_cscl=1;				// масштаб камеры сейчас (с фокусом)
	public static float c_cscl=1;				// масштаб камеры уровня (без фокуса)
	public static float ar_l,ar_r,ar_b,ar_t;	// область камеры уровня
	public static Vector4 ar1;					// стартовое поле: x-лево, y-низ, z-право, w-верх
	public static Vector2 brs1=new Vector2(10,15);	// полуразмер основного поля камеры
	public static bool is_ret_x,is_ret_y;		// может ли камера возвращаться назад (влево, вниз)
	public static float cam_focus_tm0b;			// сколько держать фокус
	public static float cam_focus_tm0a=0.3f;	// время наезда и отъезда
	public static float cam_focus_tm,cam_focus_scl;
	public static int cam_focus;
	public static Vector2 cam_focus_p0,cam_focus_p1;
	public static Vector2 cam_start;
	public static bool is_atstart;
	
	static void init() {
		if(gcam) return;
		GameObject go = new GameObject();
		go.name = "gcam";
		gcam = go.AddComponent(typeof(Camera)) as Camera;
		gcam.orthographic = true;
		gcam.orthographicSize = 15/world.g_xscl();
		control.w.mcam.parent = go.transform;
	}
	
	// уровень убран: область в один экран, фокус снят; камера в нуле (точки касания от центра экрана),
	// камера меню остается на месте: замороженные кнопки вернутся туда же
	public static void clean() {
		init();
		Vector3 m=control.w.mcam.position;
		gcam.transform.position=new Vector3(0,0,gcam.transform.position.z);
		control.w.mcam.position=m;
		ar_l=0; ar_r=brs1.x*2; ar_b=-brs1.y; ar_t=brs1.y;
		ar1=new Vector4(ar_l,ar_b,ar_r,ar_t);
		is_ret_x=true; is_ret_y=true;
		cam_focus=0;
		is_atstart=false;
		c_cscl=1; r_cscl=1;
		gcam.orthographicSize = 15/world.g_xscl();
	}
	
	public static void prepare() {
		init();
		cam_focus=0;
		c_cscl=1; r_cscl=c_cscl;
		gcam.orthographicSize = 15/world.g_xscl()*r_cscl;
	}
	
	// камера встанет внизу стартового поля в первом кадре уровня (после того как меню уровня поставлено)
	public static void putatstart() {
		cam_start=in_area(new Vector2((ar1.x+ar1.z)*0.5f,ar1.y+brs1.y*r_cscl));
		is_atstart=true;
	}
	
	static Vector2 in_area(Vector2 p) {
		Vector2 h=brs1*r_cscl;
		p.x= ar_r-ar_l<h.x*2? (ar_l+ar_r)*0.5f : Mathf.Clamp(p.x,ar_l+h.x,ar_r-h.x);
		p.y= ar_t-ar_b<h.y*2? (ar_b+ar_t)*0.5f : Mathf.Clamp(p.y,ar_b+h.y,ar_t-h.y);
		return p;
	}
	
	public static void explore() {
		init();
		float dt=Time.deltaTime;
		Vector2 cp=gcam.transform.position;
		
		if(is_atstart) {
			cp=cam_start;
			is_atstart=false;
		}
		else if(cam_focus>0) {	// фокус на смерти: наезд, держим, отъезд
			cam_focus_tm+=dt;
			float k=1;
			if(cam_focus_tm<cam_focus_tm0a) k=cam_focus_tm/cam_focus_tm0a;
			else if(cam_focus_tm>cam_focus_tm0a+cam_focus_tm0b) k=1-(cam_focus_tm-cam_focus_tm0a-cam_focus_tm0b)/cam_focus_tm0a;
			if(k<=0) { k=0; cam_focus=0; }
			r_cscl=c_cscl*(1+(cam_focus_scl-1)*k);
			cp=Vector2.Lerp(cam_focus_p0,cam_focus_p1,k);
		}
		else if(world.w.cond!=world_cond.statik && trintakle.w && trintakle.w.is_alive) {	// следим за существом, пока уровень не убран
			Vector2 tp=in_area(trintakle.w.transform.position);
			if(!is_ret_x && tp.x<cp.x) tp.x=cp.x;
			if(!is_ret_y && tp.y<cp.y) tp.y=cp.y;
			cp+=(tp-cp)*Mathf.Min(1,dt*4);
		}
		gcam.transform.position=new Vector3(cp.x,cp.y,gcam.transform.position.z);
		gcam.orthographicSize = 15/world.g_xscl()*r_cscl;
	}
	
	// точка экрана в точку мира через камеру уровня
	public static Vector2 mpconvert(Vector2 mpcl) {
		init();
		return control.curpos2scrpos(mpcl);
	}
	
	// fc: 1 - наехать на существо; kind: 1 шипы/часы, 2 электричество
	public static void make_focus_anm(int fc, int kind) {
		cam_focus=fc;
		cam_focus_tm=0;
		cam_focus_tm0b=1.2f;
		cam_focus_scl= kind==2? 0.6f : 0.75f;
		cam_focus_p0=gcam.transform.position;
		cam_focus_p1= trintakle.w? (Vector2)trintakle.w.transform.position : cam_focus_p0;
	}
}
