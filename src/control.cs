/*
 * Turns each frame's touch or mouse input into static state: ml holds the phase (0 none, 1 began,
 * 2 held, 3 ended) and mp the scene position, with earlier positions in mp0 and mp1. Update offers
 * the input to a chain of screen handlers, and the first one that claims it wins. It also routes
 * Escape by the active screen and keeps the device awake until 120 idle units pass. The static
 * helpers query a touch by finger id and convert pixels to game-camera or menu-camera coordinates.
 */
using UnityEngine;

[System.Serializable]
public class control : MonoBehaviour
{
	[System.NonSerialized]
	public static control w;


	public static Vector2 mp_cl = new Vector2(0,0); // mouse pos
	public static Vector2 mp = new Vector2(0,0); // cursor scene pos
	public static Vector2 mp0 = new Vector2(0,0); // _
	public static Vector2 mp1 = new Vector2(0,0); // prev pos
	public static int ml,ml_use; // mouse etc




	public static float ptch_timer=0; // pinch timer for avoid double touch
	public static bool is_idle=false; // stop all control

	public static float dbltouch_timer=0.35f;

	// dbg 
	public GameObject dbg_dot,dbg_dot1,dbg_dot2;
	
	public Transform mcam;
	public static Camera cam;
	public Transform gui_place;
	// menu_place
	public float mpg_vel=0;
	public static Vector2 menu_placeg_pos = new Vector2(0,0);
	
	
	public static bool con_touch = false;
	

	
	// slidetrace
	public slide_trace slidetrace;
	
	
	public virtual void Awake()
	{
		w = this;
		// Touch input is read only on iPhone and Android; every other platform reads the mouse.
		con_touch = (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android);
		cam = mcam.camera;
		// Sets the menu camera's half-height to 15 divided by world.g_xscl(); curpos2mnupos scales
		// by this size.
		cam.orthographicSize = 15/world.g_xscl();
		mp = new Vector2(0,0);
		ml = 0; ptch_timer = 0;
		t_sleep = 0;
		// Starting with is_screenfade true and t_sleep 0 makes the first Update switch to
		// NeverSleep.
		is_screenfade = true;
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
	
	
	public float t_sleep;
	public bool is_screenfade;
	
	public static int esc_dialog;
	
	// update
	public virtual void Update ()
	{
		float dt =Time.deltaTime;
		// ml is cleared every frame, so the phase handlers see belongs only to this frame.
		ml = 0; 
		ptch_timer += dt;
		
		// While idle, ml stays 0 and no input, sleep timer or Escape handling runs, though
		// ptch_timer still advances.
		if(is_idle ) return;
		
		if(con_touch) {
			if(Input.touchCount!=0 ) {
			// Only the first touch drives ml and mp_cl. With no touch down, mp_cl keeps its last
			// value.
			if(Input.GetTouch(0).phase == TouchPhase.Began) ml = 1;
			else
			if(Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended) ml = 3;
			else 
			if(Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary) ml = 2;
			mp_cl = Input.GetTouch(0).position;
			}
		}
		else {
			if (Input.GetMouseButtonDown(0)) { ml = 1; } 
			else if (Input.GetMouseButtonUp(0)) { ml = 3; } 
			else if (Input.GetMouseButton(0)) { ml = 2; }
			mp_cl = Input.mousePosition;

		}
		
		
		

		
		
		
		
		// reset sleeptime
		if(ml>0) t_sleep = 0; 
	
		// Any press resets the timer. Once the time, divided by world.game_timescale, passes 120,
		// the system sleep setting returns, and the next press restores NeverSleep. The timeout is
		// written only when the state flips.
		t_sleep += dt/world.game_timescale;
		bool tnew = (t_sleep>120);
		if(is_screenfade != tnew ) {
			is_screenfade = tnew;
			print ("screen fade: "+is_screenfade);
			if(is_screenfade) Screen.sleepTimeout = SleepTimeout.SystemSetting;
			else Screen.sleepTimeout = SleepTimeout.NeverSleep;
			
		}
		
		
		// The shift runs before mp is recomputed, so mp0 holds the previous frame's position and
		// mp1 the one before the last change.
		if(mp0!=mp) {
			mp1 = mp0;
			mp0 = mp;
		}
		mp = camcontrol.mpconvert(mp_cl);
		// On a new press all three positions are made equal, so motion from the previous gesture
		// is not carried over.
		if(ml==1) {
			mp0 = mp;
			mp1 = mp;
			ml_use = 0; // сброс захвата
		}//start touch

		
		
		// Each touch_behaviour returns true when it took the input. The empty bodies just stop the
		// chain, so earlier handlers win.
		if(show_landingpage.touch_behaviour()) {
		}
		else
		if(gbutton.touch_behaviour()) {
		}// кнопки пользовательского интерфейса
		else
		
		if(!menus.is_show && world.w.cond==world_cond.play) {
		
			if(trintakle.w && ! world.w.is_helpmode) trintakle.w.touch_this ();	// нитка
			
			// slidetrace 
			if(slidetrace && ml_use==0 && ml>0 ) {
				if(ml==1) slidetrace.clear(); // restart stride
				slidetrace.ins_dot(curpos2mnupos(mp_cl));
			}
			
			
			
			
		}
		else
		{
			
			if(nfc_startmenu.touch_behaviour()) {
			}
			else
			if(room_select.touch_behaviour()) {
			}
			else
			if(nfc_options.touch_behaviour()) {
			}
			else
			if(level_select.touch_behaviour()) {
			}
			else
			
			
			if(	clip_start.touch_behaviour()) {
			}
			else
			
			if(afterlevel.touch_behaviour()) {
			}
			
		}
				

	
		
		// Escape only sets esc_dialog to 1. The dialog opens on the following Update and the flag
		// is cleared, so it opens once.
		if(esc_dialog==1) {
				PluginMessageReciever.showDialog(world.string4key("dlg_exit_capt"), world.string4key("dlg_exit_text") ,world.string4key("bt_cancel") , world.string4key("bt_ok"), new SocialTypes.DialogReceiver(delegate_leave));

			
			
			esc_dialog = 0;
		}
		
		
		// escape
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			
			// landing page
			if(show_landingpage.is_exist()) {
				print ("hide lpg");
				show_landingpage.w.ccr = 3;
			}
			else
			// start menu
		if(nfc_startmenu.w) {
				// more games screen active: the key goes to xpromo below
				if( nfc_startmenu.m_UIMoreGames != 0 && xpromo.GetUIState(nfc_startmenu.m_UIMoreGames) != xpromo.STATE.Minimized)
				{
				}
				else
				// close upsell screen if active
				if( nfc_startmenu.m_UIUpsellScreen != 0)
				{
					nfc_startmenu.delegate_upsellpress("close");
				}
				else
				{
					// In the macOS editor, Escape on the start menu quits at once instead of
					// asking.
					if(Application.platform == RuntimePlatform.OSXEditor){
						
						print ("escape out");
						Application.Quit();
					}
					else {
						if(esc_dialog==0)  {
							print ("enter esc dialog");
							esc_dialog = 1;
						}
						
					}
				}
			
		}
		else
			
		if(room_select.w) {
				
			// Room select reacts only while its out_tm is 0.
			if(room_select.w.out_tm==0) menus.button_call(menu_funcs.mf_selroom_back, 0);
		}
		else
			
		if(nfc_options.w) {
			menus.button_call(menu_funcs.mf_opt_back, 0);
		}
		else
		
		if(nfc_credits.w) {
			menus.button_call(menu_funcs.mf_credits_back, 0);
		}
		else
			
		if(level_select.is_show) {
					menus.make_roomselect();
		}
		else
		if(afterlevel.w) {
			if(dialog.current()==dlg.d_rateit) dialog.w.make_choice(2);
			else menus.make_levelselect();
		}
		else
		if(world.w.is_helpmode) help_sym.finish();
		else
		if(clip_start.w) clip_start.is_finimmed = true;
		else menus.show_mainmenu(!menus.is_show);
			
		
		
		}
		
		

		
		// While the more-games view exists, Escape press and release are also forwarded to xpromo,
		// apart from the chain above.
		if(nfc_startmenu.w && nfc_startmenu.m_UIMoreGames != 0) {
			int g_ui = nfc_startmenu.m_UIMoreGames;
			int key_code = (int)KeyCode.Escape | 0x40000000 ;
			
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				
				xpromo.OnKeyPressed(g_ui,key_code);
			}
			
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				
				xpromo.OnKeyReleased(g_ui,key_code);
			}
		}
		
		
		//F5
		if(Input.GetKeyDown(KeyCode.F5) && Application.platform == RuntimePlatform.OSXEditor) {
			print ("eyboard skip");
			menus.button_call(menu_funcs.mf_skip, 0);
		}
		
		
		
		
	}// update
	
	
	public static void delegate_leave(int result)
	{
		// Only a result of 1 quits; any other result leaves the game running.
		if( result == 1 )
		{
			Application.Quit();
		}
	}
	
		
		
		
	// -------------------------- touch functions -----------------
	// tcount
	public static int tcount() {
			// Counts touches on touch devices. With a mouse it is 1 in any frame where the left
			// button is pressed, held or released, and 0 otherwise. It gives 0 while idle.
			int tr = 0;
		if(is_idle) return 0;
		if(con_touch) tr = Input.touchCount;
		else
		if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0) || Input.GetMouseButton(0)) {
			tr = 1;
		} else {
			tr = 0;
		}
		return tr;

	}

	// tnum to touch index
	public static int ttouch(int tn) {
		int tr = 0;
	// Returns the finger id of the tn-th touch. With a mouse or an out-of-range tn it returns 0,
	// which is also a valid finger id.
	if(con_touch && tn<Input.touchCount) tr = Input.GetTouch(tn).fingerId;
		return tr;
		
	}
	
	// tcond touch cond tn - index
	public static int tcond(int tch) {
			// tch is a finger id, not an index, so the touch list is searched for it. The result
			// is 0 when idle or not found. The mouse ignores tch and reads the left button.
			int tr = 0;
		if(is_idle) return 0;
		if(con_touch ) {
			int ttchi = -1;
			for(int i=0;i<Input.touchCount;i++)
			if(Input.GetTouch(i).fingerId==tch) ttchi = i;
			
			if(ttchi>=0) {
				Touch ttch = Input.GetTouch(ttchi);
				if(ttch.phase == TouchPhase.Began) tr = 1;
				else
				if(ttch.phase == TouchPhase.Canceled || ttch.phase == TouchPhase.Ended) tr = 3;
				else 
				if(ttch.phase == TouchPhase.Moved || ttch.phase == TouchPhase.Stationary) tr = 2;
			}
		}
	else
		if (Input.GetMouseButtonDown(0)) {
			tr = 1;
		} else if (Input.GetMouseButtonUp(0)) {
			tr = 3;
		} else if (Input.GetMouseButton(0)) {
			tr = 2;		}
		return tr;

	}
	
	// tpos touch pos cmi 0- screen; 1 - mnu
	public static Vector2 tpos(int tch, int cmi) {
			// A finger id that is not found leaves (0,0), which is still converted below. cmi 0
			// gives game-camera coordinates, 1 gives menu coordinates, and other values return raw
			// pixels.
			Vector2 ct = new Vector2(0,0);
		
		if(con_touch ) {
			int ttchi = -1;
			for(int i=0;i<Input.touchCount;i++)
				if(Input.GetTouch(i).fingerId==tch) ttchi = i;
			
			if(ttchi >= 0) {
				Touch ttch = Input.GetTouch(ttchi);
				ct = ttch.position;
			}
		}
		else  ct = Input.mousePosition;
		
		
		
		if(cmi==0) ct = curpos2scrpos(ct);
		else
		if(cmi==1) ct = curpos2mnupos(ct);
		return ct;
		
	}
	
	// scr coordinators
	public static Vector2 curpos2scrpos(Vector2 mpcl) {
			Camera gcam = camcontrol.gcam;
			Vector3 cpos = gcam.transform.position;
			// scl is pixels per world unit. Height 1080 and orthographic size 15 give 36, so on a
			// 1920-wide screen pixel x 996 maps to 1 unit right of the camera.
			float scl = Screen.height/2/gcam.orthographicSize;
			return new Vector2((mpcl.x-Screen.width*0.5f)/scl + cpos.x,(mpcl.y-Screen.height*0.5f)/scl + cpos.y);
	}
	
	public static Vector2 curpos2mnupos(Vector2 mpcl) {
			// Uses the same scale taken from the menu camera, with the screen center as origin and
			// no camera offset.
			float scl = Screen.height/2f/cam.orthographicSize;
			return new Vector2((mpcl.x-Screen.width*0.5f)/scl,(mpcl.y-Screen.height*0.5f)/scl);	
	}

	
	
	
}
