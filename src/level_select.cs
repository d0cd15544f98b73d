using UnityEngine;

// The level select that menus.make_levelselect fills: its tiles come in one after another and the
// page follows a finger dragged across it and springs back. The tiles are seen by the level camera
// (layer 0) and the rest by control.w.mcam, so a shift sh_x moves camcontrol.gcam by sh_x and mcam
// back by it: the tiles show at their place minus sh_x, as gbutton.mp_button_test counts them.
[System.Serializable]
public class level_select : MonoBehaviour
{
	[System.NonSerialized] public static level_select w;
	[System.NonSerialized] public static bool is_show;
	[System.NonSerialized] public static float sh_x,sh_gx;	// сдвиг страницы и куда он идет
	[System.NonSerialized] public static int c_tch=-1;
	[System.NonSerialized] public static float ct_x;
	
	public static void show() {
		hide();
		GameObject go = new GameObject();
		go.name = "level_select";
		go.transform.parent = control.w.gui_place;
		go.transform.localPosition = new Vector3(0,0,0);
		w = go.AddComponent(typeof(level_select)) as level_select;
		is_show = true;
	}
	
	public static void hide() {
		if(w) Destroy(w.gameObject);
		w = null;
		if(is_show) {
			is_show = false;
			sh_x = 0;
			apply_shift();
		}
		sh_gx = 0;
		c_tch = -1;
	}
	
	// кнопка уровня выходит по очереди
	public static void make_lvl_gbutton(gbutton gb, int room, int level) {
		gb.e_delay = 0.03f*(level+1);
		gb.make_showfromzero();
		gb.make_visible(false);
	}
	
	static void apply_shift() {
		Transform gt = camcontrol.gcam.transform;
		gt.position = new Vector3(sh_x, gt.position.y, gt.position.z);
		Vector3 ml = control.w.mcam.localPosition;
		control.w.mcam.localPosition = new Vector3(-sh_x, ml.y, ml.z);
	}
	
	// палец тянет страницу; отпустили - она возвращается
	public static bool touch_behaviour() {
		if(!is_show) return false;
		if(c_tch<0) {
			if(control.tcount()!=0) {
				int t = control.ttouch(0);
				int tc = control.tcond(t);
				if(tc==1 || tc==2) { c_tch = t; ct_x = control.tpos(t,1).x+sh_gx; }
			}
		}
		else if(control.tcond(c_tch)==2) sh_gx = ct_x-control.tpos(c_tch,1).x;
		else { c_tch = -1; sh_gx = 0; }
		return c_tch>=0;
	}
	
	public virtual void Update() {
		if(!is_show) return;	// закрыт в этом кадре: камера уже у уровня
		float dt = Time.deltaTime;
		sh_x += (sh_gx-sh_x)*Mathf.Min(1,dt*12);
		apply_shift();
		foreach(gbutton gb in gbutton.buttons)
		if(gb && gb.e_delay>0) {
			gb.e_delay -= dt;
			if(gb.e_delay<=0) gb.make_visible(true);
		}
	}
}
