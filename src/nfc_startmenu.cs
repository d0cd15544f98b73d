/*
 * Builds and runs a start menu that lays out a background, logo and a column of buttons, opens a
 * cross-promotion panel and plays menu music. The single live instance is reached through the
 * static w: create makes it, and clear releases the xpromo panels and buttons before destroying
 * it. Touches are forwarded to the open xpromo panels, and Update fades the music while the promo
 * panel's state is non-zero. Unlocking runs from show_upsellscreen to delegate_upsellpress, then
 * to a store purchase or restore, then to delegate_purrpurr. That last step either saves the
 * unlock and rebuilds the menu or calls unlock_buttons to give control back.
 */
using UnityEngine;
using System;
using System.Linq;

[System.Serializable]
public class nfc_startmenu : MonoBehaviour 
	{
	/// <summary>
	/// Current menu instance; static methods check it before touching instance fields, and it is
	/// null between clear and create.
	/// </summary>
	public static nfc_startmenu w;	
	public atlas al_backg;
	public atlas al_workround;
	public gbutton gb_play;
	public gbutton gb_unlock;
	public gbutton gb_opt;
	public gbutton gb_share;
	
	//**********
	public static int is_fbfirstpost;
	/// <summary>
	/// Set when the upsell screen is requested; delegate_upsellpress clears it first, so a second
	/// button event before the next request is ignored.
	/// </summary>
	public static bool is_unlock;
	public static bool is_silent_purchase;
	public static bool is_upsell_ready;
	/// <summary>
	/// Handles from xpromo for the open panels; 0 means no panel.
	/// </summary>
	public static int m_UIMoreGames;
	public static int m_UIUpsellScreen;
	public static bool is_xpromoafterUpsell;
	public static bool is_alreadypaid;
	public static bool is_showmgUI;
	
	//**********
	public float bg_vol;

	/// <summary>
	/// The object is parented under the GUI place at local origin, and init runs right away, so
	/// every button exists once create returns.
	/// </summary>
	public static void create()
		{
		GameObject go = new GameObject();
		go.name = "nfc_startmenu";
		go.transform.parent = control.w.gui_place;
		go.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
		
		w = (nfc_startmenu) go.AddComponent(typeof(nfc_startmenu));
		w.init();
		}
		
	public static void clear()
		{
		if (w)
			{
			// The reset to 0 is a separate statement after the if, so the handle is zeroed whether
			// or not a panel was destroyed.
			if (m_UIMoreGames != 00) xpromo.DestroyUI(m_UIMoreGames); m_UIMoreGames = 00;
			if (m_UIUpsellScreen != 00) xpromo.DestroyUI(m_UIUpsellScreen); m_UIUpsellScreen = 00;
			gbutton.remove_button(w.gb_play);
			// gb_unlock is made only in freemium mode, hence the existence check here alone.
			if(w.gb_unlock) gbutton.remove_button(w.gb_unlock);
			gbutton.remove_button(w.gb_opt);
			gbutton.remove_button(w.gb_share);
			show_glogo.clear();
			Destroy(w.gameObject);
			w = null;
			}
		}
	
	/// <summary>
	/// Reads only the first touch and forwards its begin, move or end phase to the open panels at
	/// the integer-cast pointer position.
	/// </summary>
	public static bool touch_behaviour()
		{
		if (!w) return false;
		if (control.tcount() != 0) 
			{
			int tid = control.ttouch(0);
			Vector2 pointer_pos = control.mp_cl;

			if (control.tcond(tid) == (int)ttype.tbegin)
				{
				if (m_UIMoreGames > 0 ) xpromo.OnPointerPressed(m_UIMoreGames, (int)pointer_pos.x, (int)pointer_pos.y);
				// The upsell panel gets input only after show_upsellscreen has marked it ready.
				if (m_UIUpsellScreen > 0 && is_upsell_ready ) xpromo.OnPointerPressed(m_UIUpsellScreen, (int)pointer_pos.x, (int)pointer_pos.y);
				}
			else if (control.tcond(tid) == (int)ttype.tmove) 
				{
				if (m_UIMoreGames > 0 ) xpromo.OnPointerMoved(m_UIMoreGames, (int)pointer_pos.x, (int)pointer_pos.y);
				if (m_UIUpsellScreen > 0 && is_upsell_ready ) xpromo.OnPointerMoved(m_UIUpsellScreen, (int)pointer_pos.x, (int)pointer_pos.y);
				}
			else if (control.tcond(tid) == (int)ttype.tend) 
				{
				if (m_UIMoreGames > 0 ) xpromo.OnPointerReleased(m_UIMoreGames, (int)pointer_pos.x, (int)pointer_pos.y);
				if (m_UIUpsellScreen > 0 && is_upsell_ready ) xpromo.OnPointerReleased(m_UIUpsellScreen, (int)pointer_pos.x, (int)pointer_pos.y);
				}
			}
		// Every path returns false.
		return false;
		}
	
	public void init () 
		{
		level_num ln;
		
		// In cheat builds a temporary label shows the build date and Android build number for 12
		// units of its timer.
		if (world.is_cheat_levelopen)
			{		
			ln = level_num.create();
			ln.lvt_l.SetText("Build version");
			ln.lv_l.SetText(world.build_date + " v" + world.build_andr_num);
			ln.transform.localPosition = new Vector3(0, -13.4f/world.xscl, 60);
			ln.dt1_stay = 12;
			}

		al_backg = atlas.create_single(transform, texpack.tu_byname("smenu_back"));
		al_backg.SetOpaqueShader();
		al_backg.transform.position = new Vector3(0, 0, 1.3f);
		
		show_glogo.create();
		
		// Buttons are stacked downward from this y; each placed button lowers it by its atlas
		// height plus y_offset.
		float logo_ypos   =  (21.3f);		// меняем эту величину
		
		float pos_bposy   = (-10);
		float logo_height = (3.2f);
		float y_offset    = (0.39f);
	
		bool btn_unlock_no = world.is_freemium==false;
		
		atlas logo;
		// Chinese, Japanese and Korean get an extra logo image, and the stack starts 3.4 lower, at
		// 17.9.
		if ((world.ln == lang.zh)||(world.ln == lang.ja)||(world.ln == lang.ko))
			{
			logo = atlas.create_single(transform, texpack.tu_byname("asian_" + world.l_str));
			logo.transform.position = new Vector3(0, 6.8f, -1);
			logo_ypos -= 3.4f;
			}
	
		// Without the unlock button the stack still drops 1.4, so in a non-Asian full version the
		// play button sits at 21.3 - 1.4 = 19.9.
		if (btn_unlock_no==false)
			{
			gb_unlock = gbutton.make_button(bcn_type.mm_unlock, menu_funcs.mf_unlock, new Vector2(0,0), control.w.gui_place, true, true);
			gb_unlock.transform.localPosition = new Vector3(10, logo_ypos, pos_bposy);
			// Label scale shrinks for Spanish, French and Brazilian Portuguese, whose translated
			// text is wider.
			float f=0.32f; //14pt
			if(world.ln == lang.es) f=0.28f;
			if(world.ln == lang.fr) f=0.25f;
			if(world.ln == lang.pt_BR) f=0.28f;
			gb_unlock.make_label(world.string4key("bt_unlock_game"), f, -0.15f );
			gb_unlock.make_labelshade(new Vector3(50, 2, 54));
			gb_unlock.make_label_bold();
			gb_unlock.make_bll(16);
			world.t2accurate(gb_unlock.transform);
			logo_ypos -= (gb_unlock.atl.asize.y + y_offset);
			}
		else
			{
			logo_ypos -= 1.4f;
			}

		gb_play = gbutton.make_button(bcn_type.mm_now, menu_funcs.mf_playgame_shift, new Vector2(0,0), control.w.gui_place, true, true);
		gb_play.transform.localPosition = new Vector3(10, logo_ypos, pos_bposy);
		gb_play.make_label(world.string4key("bt_play_game"), 0.37f, -0.15f);
		gb_play.make_labelshade(new Vector3(15, 18, 63));
		gb_play.make_label_bold();
		gb_play.make_bll(16);
		world.t2accurate(gb_play.transform);
		
		logo_ypos -= (gb_play.atl.asize.y + y_offset);

		
		gb_opt = gbutton.make_button(bcn_type.mm_msc, menu_funcs.mf_options, new Vector2(0,0), control.w.gui_place, true, true);
		gb_opt.transform.localPosition = new Vector3(10, logo_ypos, pos_bposy);
		gb_opt.make_label(world.string4key("bt_help_n_options"), 0.26f, -0.08f);
		gb_opt.make_labelshade(new Vector3(22, 52, 59));
		gb_opt.make_label_bold();
		gb_opt.make_bll(16);
		world.t2accurate(gb_opt.transform);

		float dev_coef = 1;
		// On Android the share button is scaled by 68/64, and its half-size below is scaled to
		// match.
		if(texpack.is_android) dev_coef = 1.0666667f;	//64 to 68

		gb_share = gbutton.make_button(bcn_type.mm_fbconn, menu_funcs.mf_fbconn, new Vector2(0,0), control.w.gui_place, true, true);
		if(texpack.is_android) gb_share.SetScale(dev_coef);
		
		Vector2 btnsize = gb_share.atl.asize * 0.5f * dev_coef;
		// Places the button so its lower-left corner sits at x = -10 and just above y = -15/xscl,
		// by adding half the button size to that corner.
		gb_share.transform.position=new Vector3(-10+btnsize.x,-15/world.xscl -0.03125f*dev_coef +btnsize.y,pos_bposy);
		// The share texture is split into a 1×2 grid, and frame 0 is shown; the empty suffix gives
		// the not-connected image.
		gb_share.atl.make_unitset(0, texpack.tu_byname("share_btn"+string.Empty), new Vector2(1,2), new Vector2(0.5f,0.5f)); //share_btn
		gb_share.atl.SetCadr(0);
		world.t2accurate(gb_share.transform);
		
		m_UIMoreGames = xpromo.CreateMoreGamesUI(); print("inited UIMoreGames: " + m_UIMoreGames);
		
		bg_vol = 1;
		
		sounds.play_bg(snd_bg.smusic_menu, 1.0f);
		// Runs after the menu textures are loaded, so assets left from the previous screen can be
		// released.
		Resources.UnloadUnusedAssets();
		}
		
	/// <summary>
	/// Does nothing when the menu is not live.
	/// </summary>
	public static void show_upsellscreen()
		{
		print("Unlock try!");
		if (w)
			{
			m_UIUpsellScreen = xpromo.CreateUpsellScreenUI(); print("inited UIUpsellScreen: " + m_UIUpsellScreen);
			// A returned handle of 1 is treated the same as 0, meaning no upsell screen.
			if (m_UIUpsellScreen == 1) m_UIUpsellScreen = 0;			
			is_unlock = true;
			if (m_UIUpsellScreen != 0) 
				{
				// The promo panel is closed while the upsell is open; unlock_buttons recreates it
				// later.
				if (m_UIMoreGames != 0) xpromo.DestroyUI(m_UIMoreGames); m_UIMoreGames = 0;
				is_upsell_ready = true;
				// The matching unsubscribe is in unlock_buttons, which pairs the handler with
				// every shown upsell.
				xpromo.OnUpsellButtonPressed += new xpromo.UpsellButtonHandler(delegate_upsellpress);
				
				w.gb_play.make_active(false);
				w.gb_unlock.make_active(false);
				w.gb_opt.make_active(false);
				w.gb_share.make_active(false);
				}
			}		
		}
	
	public static void delegate_upsellpress(string _buttonID)
		{
		if (is_unlock==false) return;
		is_unlock = false;
		is_upsell_ready = false;
		bool is_working = false;
		
		print("apcel skrin butten: " + _buttonID);
		// Network availability is checked once and used for both the buy and the restore branches.
		bool same_net_check = PluginMessageReciever.isNetworkAvailable();
		if (_buttonID == "buy")
			{
			if (same_net_check == true)
				{
				print("bue: " + world.app_full_id);		
	
				// When world.is_andr_nook is set, a store page is opened and reported instead of
				// an in-app purchase, so no spinner is shown.
				if (world.is_andr_nook) 
					{
				 	print("nook store go");
					PluginMessageReciever.s3eDSUtilsGotoNOOKShop("2940043937360");
					xpromo.Report("sys('nookapps://details?ean=2940043937360')\n");
					}
				else
					{
					is_working = true;
					PluginMessageReciever.purchaseItem(world.app_full_id, string.Empty, new SocialTypes.ErrorReceiver(delegate_purrpurr));
					}
				}
			else dialog.showAlert(string.Empty, "dlg_noinet_text", "bt_ok");
			}

		if (_buttonID == "unlock")			//restoreTransaction
			{
			if (same_net_check==true)
				{
				if (world.is_android || world.is_andr_amzn) PluginMessageReciever.restoreAllPurchasedItems(new SocialTypes.ErrorReceiver(delegate_purrpurr));
				else
					{
					PluginMessageReciever.restoreTransaction(string.Empty, new SocialTypes.ErrorReceiver(delegate_purrpurr));
					is_working = true;
					}
				}
			else dialog.showAlert(string.Empty, "dlg_noinet_text", "bt_ok");
			// Every non-unlock button clears is_alreadypaid, so delegate_purrpurr reports those
			// purchases as buy rather than restore.
			is_alreadypaid = true;
			}
		else is_alreadypaid = false;
		
		// Any button other than close cancels the promo panel that would open after the upsell.
		if (_buttonID == "close") print("close");
		else is_xpromoafterUpsell = false;
		
		if (is_working)
			{
			// A rotating working indicator on layer 12 keeps the menu locked until
			// delegate_purrpurr calls unlock_buttons.
			w.al_workround= atlas.create(w.transform, new Vector3(10, 15, -20), (Texture2D) Resources.Load("tex/gui/working", typeof(Texture2D)), 1);
			w.al_workround.gameObject.layer = 12;
			w.al_workround.make_fullatlas();
			rotator ro = (rotator) w.al_workround.gameObject.AddComponent(typeof(rotator));
			ro.rvel = -40;
			}
		// If no indicator was created, no store reply is awaited, so the menu is restored at once.
		if (!w.al_workround) w.unlock_buttons();
		}
		
	/// <summary>
	/// Store callback for both purchase and restore; success is confirmed by asking the store
	/// whether the full item is owned.
	/// </summary>
	public static void delegate_purrpurr(SocialTypes.CatchedErrors callback)
		{
		print("back from shop...: " + callback);

		bool is_itemPurchased = false;
		is_itemPurchased = PluginMessageReciever.checkPurchasedItem(world.app_full_id, null);
		print("full purchase: " + is_itemPurchased);
		bool is_completed = false;
		
		// Success needs all three: a None or Duplication result, freemium mode still active, and
		// the item reported as purchased.
		if ((callback == SocialTypes.CatchedErrors.None) || (callback == SocialTypes.CatchedErrors.Duplication))
			if (world.is_freemium == true) if (is_itemPurchased == true)
				{
				print("unlock completion...");
				// A Duplication result or a restore counts as already paid and is sent as restore;
				// only a new None purchase is reported as an in-app purchase.
				if ((is_alreadypaid == false)&&(callback == SocialTypes.CatchedErrors.None)) 
					{
				 	xpromo.Report("inapp_purchase('" + world.app_full_id + "')\n");
					}
				else is_alreadypaid = true;
				xpromo.Report("!unlock_full()\n");
				SocialFacade.SendPurchaseInfo(PluginMessageReciever.getBundleName(), world.l_str, (is_alreadypaid == false)?"buy":"restore", null);
				if (is_silent_purchase == false) dialog.showAlert("dlg_purok_capt", "dlg_purok_text", "bt_ok");
				world.is_freemium = false;
				world.is_freem_st = false;
				// The unlock flag is stored with an MD5 of the device id string, tying the saved
				// unlock to this device.
				string s = world.id_string();
				string s1 = logic.crypt_md5(s);
				PlayerPrefs.SetInt("full_purchased", 1);
				PlayerPrefs.SetString("full_purchase_devId", s1);
				PlayerPrefs.Save();
				// Rebuilding the menu now that is_freemium is false drops the unlock button and
				// the upsell handle.
				if (w)
					{
					clear();
					create();
					}
				is_completed = true;
				}
		
		if (is_completed == false)
			{
			// Cancelling gives no failure alert, and silent purchases never show one.
			if (callback != SocialTypes.CatchedErrors.Cancel) if (is_silent_purchase == false) dialog.showAlert("dlg_purfail_capt", "dlg_purfail_text", "bt_ok");
			if (w) w.unlock_buttons();
			}
		
		// Silent mode lasts for a single store reply.
		is_silent_purchase = false;
		}

	/// <summary>
	/// Undoes the upsell lock: closes the upsell screen, removes the spinner, re-enables the
	/// buttons and reopens the promo panel if needed.
	/// </summary>
	public void unlock_buttons()
		{
		print("unlock_buttons");
		if (m_UIUpsellScreen != 0) 
			{
			xpromo.DestroyUI(m_UIUpsellScreen);
			m_UIUpsellScreen = 0;
			// A fresh delegate from the same static method compares equal, so this removes the
			// handler added in show_upsellscreen.
			xpromo.OnUpsellButtonPressed -= new xpromo.UpsellButtonHandler(delegate_upsellpress);
			}
		if (w.al_workround) Destroy(w.al_workround.gameObject);
		w.al_workround = null;
		
		w.gb_play.make_active(true);
		w.gb_unlock.make_active(true);
		w.gb_opt.make_active(true);
		w.gb_share.make_active(true);
		if (m_UIMoreGames == 0) m_UIMoreGames = xpromo.CreateMoreGamesUI();
		
		if (is_xpromoafterUpsell)
			{
			print("open moregames");
			// The promo panel is forced open after an upsell at most once per install, tracked in
			// PlayerPrefs.
			if (PlayerPrefs.GetInt("is_once_xpromoafterUpsell", 0) != 1)
				{
				PlayerPrefs.SetInt("is_once_xpromoafterUpsell", 1);
				PlayerPrefs.Save();
				xpromo.SetUIState(m_UIMoreGames, (xpromo.STATE)100);	//kind of hardcode
				}
			is_xpromoafterUpsell = false;
			}
		}
		
	/// <summary>
	/// Reopens the promo panel, then logs out if connected or starts an asynchronous login that
	/// answers in delegate_fbconn.
	/// </summary>
	public void fbconn()
		{
		if (m_UIMoreGames != 0)
			{
			xpromo.DestroyUI(m_UIMoreGames);
			m_UIMoreGames = xpromo.CreateMoreGamesUI();
			}
			
		if (SocialFacade.fbIsConnected())
			{
			print("try disconnect...");
			SocialFacade.fbLogout();
			world.is_fbconnected = false;
			// Because the flag was just cleared, the suffix is always empty here, which is the
			// disconnected frame.
			gb_share.atl.make_unitset(0, texpack.tu_byname("share_btn" + ((world.is_fbconnected==true)?"0":string.Empty)), new Vector2(1,2), new Vector2(0.5f,0.5f));
			}
		else
			{
			print("try connect...");
			SocialFacade.fbLogin(new SocialTypes.ErrorReceiver(delegate_fbconn));
			}
		}
		
	/// <summary>
	/// Updates the button image from the real connection state; suffix "0" marks connected.
	/// </summary>
	public void delegate_fbconn(SocialTypes.CatchedErrors callback)
		{
		print("delegate_fbconn callback=" + callback);
		world.is_fbconnected = SocialFacade.fbIsConnected();
		print("set btn:" + gb_share);
		if (w) if (w.gb_share) w.gb_share.atl.make_unitset(0, texpack.tu_byname("share_btn" + ((world.is_fbconnected==true)?"0":string.Empty)), new Vector2(1,2), new Vector2(0.5f,0.5f));
		
		// A successful connect schedules the wall post three Update frames later.
		if (world.is_fbconnected)
			{
			world.is_fbconnected = true;	
			is_fbfirstpost = 3;
			}
		print("finish delegate");
		}
		
	public void delegate_fbfirstconn(int result)
		{
		if (result == 1)
			{
			print("is_fbfirstpost");
			is_fbfirstpost = 12;
			}
		}

	/// <summary>
	/// Music volume moves 0.9 per second, so a full fade from 1 to 0 takes about 1.1 s while the
	/// promo panel is in a non-zero state.
	/// </summary>
	public void Update () 
		{
		var dt1 = Time.deltaTime;
		control.is_idle = false;
		
		if (m_UIMoreGames != 0)
			{
			if (xpromo.GetUIState(m_UIMoreGames) != 0)
				{
				 if(bg_vol > 0)
				 {
				 	bg_vol -= dt1 *0.9f;
				 	if(bg_vol < 0) bg_vol=0;
				 	sounds.bg_volume(bg_vol);
				 }
				}
			else
				{
				if(bg_vol < 1)
				{
				 	bg_vol += dt1 *0.9f;
				 	if(bg_vol > 1) bg_vol=1;
				 	sounds.bg_volume(bg_vol);
				}
				}
			}
		
		// is_fbfirstpost counts frames, and the post fires on the frame it reaches 0; 3 and 12
		// give those delays.
		if (is_fbfirstpost > 0)
			{
			is_fbfirstpost--;
			if (is_fbfirstpost == 0) post_to_facebook();
			}
		}
		
	/// <summary>
	/// Fills the static wall-post fields with the platform and store name and link, then calls
	/// fbPostToWall.
	/// </summary>
	public void post_to_facebook()
		{
		string picurl = "http://dortador.com/wp-content/themes/dortador/images/GJ_512_" + ((texpack.is_iPad==false)? string.Empty : "HD") + ".png";
		string pspsmes = string.Empty;
		
		PluginDefine.FB_WALL_NAME        = "Green Jelly";
		PluginDefine.FB_WALL_CAPTION     = "I have just started the captivating adventure in the delicious game Green Jelly.";
		pspsmes += "Learn more, read reviews and download Green Jelly for ";
		if (texpack.is_iPhone) pspsmes+= "iPhone";
		else if (texpack.is_iPad) pspsmes+= "iPad";
		else if (texpack.is_android) pspsmes+= "android";
		pspsmes += " by ELNOLOR Entertainment on the ";
		if (world.is_android)	{
			pspsmes += "Android Market";
			PluginDefine.FB_WALL_LINK =  "http://play.google.com/store/apps/details?id="+ world.app_id;
		} else if (world.is_andr_amzn) {
			pspsmes += "Amazon AppStore";
			PluginDefine.FB_WALL_LINK =  "http://www.amazon.com/gp/mas/dl/android?p="+ world.app_id;
		} else if (world.is_andr_nook) {
			pspsmes += "Nook Shop";
			PluginDefine.FB_WALL_LINK = "http://search.barnesandnoble.com/books/e/2940043937360";
		} else {
			pspsmes += "AppStore";
			PluginDefine.FB_WALL_LINK = "http://phobos.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=" + world.app_id + "&mt=8";
		}
		pspsmes += "."; 
		
		PluginDefine.FB_WALL_PICTURE     = picurl;
		PluginDefine.FB_WALL_DESCRIPTION = pspsmes;
		SocialFacade.fbPostToWall();
		print("post to wall");
		}
		
		
	/// <summary>
	/// Both panels are redrawn on every GUI pass while the menu exists.
	/// </summary>
	public void OnGUI()
		{
		if (w)
			{
			if (m_UIMoreGames != 0) xpromo.RenderUI(m_UIMoreGames);
			if (m_UIUpsellScreen != 0) xpromo.RenderUI(m_UIUpsellScreen);
			}
		}
		
	}
