using System;
using UnityEngine;
using SocialTypes;

[Serializable]
public class menus : MonoBehaviour
{
	[NonSerialized] public static menus s;
	[NonSerialized] public static bool is_show;
	[NonSerialized] public static bool is_breakable;
	[NonSerialized] public static int cmenu;
	[NonSerialized] public static Rect wnd_rc;
	
	[NonSerialized] public static string filesave_name;
	[NonSerialized] public static int sbc_menu;
	[NonSerialized] public static string str_wld_x;
	[NonSerialized] public static string str_wld_y;
	
	[NonSerialized] public static bool all_off;
	
	[NonSerialized] public static gbutton pause_gb;
	[NonSerialized] public static gbutton restart_gb;
	[NonSerialized] public static gbutton mgb0;
	[NonSerialized] public static gbutton mgb1;
	[NonSerialized] public static gbutton mgb2;
	[NonSerialized] public static gbutton mgb3;
	
	[NonSerialized] public static bool is_loadfromserverbutton;
	[NonSerialized] public static Vector2 fload_scrollpos = Vector2.zero;
	
	[NonSerialized] public static gbutton gb_serv;
	
	
	public	void 	Awake() 
	{
		s = this;
		is_show = false;
	}
	
	public static void button_call(menu_funcs mf,int tg)
	{
		if(all_off) return;
		
		switch(mf)
		{
			case menu_funcs.mf_main_menu:			cmf_main_menu();		break;
			case menu_funcs.mf_restart:				cmf_restart();			break;
			case menu_funcs.mf_selectroom:			make_roomselect();		break;			
			
			case menu_funcs.mf_selroom_back:
				room_select.clear();
				nfc_startmenu.create();
			break;
			
			case menu_funcs.mf_skip:				cmf_skip();				break;
			case menu_funcs.mf_playroom:			make_levelselect();		break;
			case menu_funcs.mf_acheivements:		cmf_acheivements();		break;
			case menu_funcs.mf_lboards:				cmf_lboards();			break;
			
			case menu_funcs.mf_options:
				xpromo.Report("ce_menubutton('Options')\n");
				nfc_startmenu.clear();
				nfc_options.create();
			break;
			case menu_funcs.mf_level:							cmf_level(tg);			break;
			case menu_funcs.mf_afterlevel_immed:	afterlevel.w.is_immediatef = true;		break;
			
			case menu_funcs.mf_credits:
				nfc_options.clear();
				nfc_credits.create();
			break;
			case menu_funcs.mf_credits_back:
				nfc_credits.clear();
				nfc_options.create();
			break;
			case menu_funcs.mf_tellafriend:			xpromo.TellAFriend();				break;
			
			case menu_funcs.mf_opt_back:
				nfc_options.clear();
				nfc_startmenu.create();
			break;
			
			case menu_funcs.mf_opt_loadfromserver:	cmf_opt_loadfromserver();	break;
			case menu_funcs.mf_opt_snd_swp:			cmf_opt_snd_swp();			break;
			case menu_funcs.mf_opt_mus_swp:			cmf_opt_mus_swp();			break;
			case menu_funcs.mf_opt_reset:			cmf_opt_reset();			break;
			case menu_funcs.mf_hiper_replay:		cmf_hiper_replay();			break;
			case menu_funcs.mf_dlgbtn:				cmf_dlgbtn(tg);				break;
			
			case menu_funcs.mf_playgame_shift:
				xpromo.Report("ce_menubutton('Play')\n");
				nfc_startmenu.clear();
				if(world.is_freemium && info_room.lv_info(-1, world.max_freelevel - 1).is_completed)
				{
					world.w.room = 0;
					world.w.room_cselected = 0;
					make_levelselect();
				}
				else
				if(world.is_freemium && PlayerPrefs.GetInt("is_freefirststart") == 0)
				{
					print("play free start");
					PlayerPrefs.SetInt("is_freefirststart", 1);
					world.w.room = -1;
					world.w.room_cselected = -1;
					menus.cmf_level(0);
				}
				else
				room_select.create();
			break;
			
			case menu_funcs.mf_unlock:
				xpromo.Report("ce_menubutton('UnlockNow')\n");
				nfc_startmenu.show_upsellscreen();
			break;
			
			case menu_funcs.mf_fbconn:				nfc_startmenu.w.fbconn();					break;
			case menu_funcs.mf_fbpostresult:		print("fb post commented");						break;
			
			case menu_funcs.mf_link_g5:
				print("call wwww elnolor");
				Application.OpenURL("http://www.g5e.com");
			break;
			
			case menu_funcs.mf_link_dortador:
				print("call wwww dortador");
				Application.OpenURL("http://dortador.com");
			break;
		}
	}
	
	static void	cmf_main_menu()	//главное меню в игре
	{
		menus.show_mainmenu(!is_show);
	}
	static void	cmf_restart() 
	{
		if(world.w.is_helpmode) 
		{
			help_sym.finish();
		}
		else
		if(files.is_helper_exist)
		{
			print("load helper");
			files.load_level();
		}
		else
		{
			menus.show_mainmenu(false);
			world.w.make_restart_after(0.01f);
		}
	}
	
	static void	cmf_skip()
	{
		if(clip_start.w) { clip_start.is_finimmed = true; return; }
		
		world.w.coinsn = 0;
		world.w.g_time = 999;
		world.w.pts_04 = 0;
		info_room.save_info();
		files.level_clean();
		menus.show_mainmenu(false);
		if(world.is_freemium && world.w.room == 0 && world.w.level == world.r1_freelevel)
		{
			print("go try upsell");
			menus.clear_menu();
			make_levelselect();
		}
		else
		{
			if(world.w.level < world.max_level - 1)
			if(! (world.w.room == -1 && world.w.level == world.max_freelevel - 1) )
			{
				world.w.level++;
				files.load_level();
				return;
			}
			make_roomselect();
			room_select.make_autoshift();
		}
	}
	
	static void cmf_acheivements()
	{
		if(world.is_andr_amzn)
		{
			#if UNITY_ANDROID
				GameCircle.showAchievementsOverlay();
			#endif
		}
		else
		{	
			world.enter_gamecenter(true, 1);
		}
	}
	
	static void cmf_lboards()
	{
		if(world.is_andr_amzn)
		{
			#if UNITY_ANDROID
				GameCircle.showLeaderboardsOverlay();
			#endif
		}
		else
		{
			world.enter_gamecenter(true, 2);
		}
	}
	
	static void	cmf_level(int tg)	//меню выбора уровня
	{	
		if(world.is_freemium)
		if(	(world.w.room == 0 && tg > world.r1_freelevel)
			|| world.w.room > 0
			)
		{
			print("go upsell");
			level_select.hide();
			clear_menu();
			world.w.room_cselected = -1;
			world.w.room = -1;
			nfc_startmenu.create();
			nfc_startmenu.show_upsellscreen();
			nfc_startmenu.is_xpromoafterUpsell = true;
			return;
		}
		
		if(level_select.is_show)
		if(! (level_select.sh_x >= 1 ))
		if(tg == 16) level_select.sh_gx = 1;
		
		level_select.hide();
	  world.w.level = tg;
		if(tg == 0 && world.w.room < 1 && ! clip_start.is_played )
		{
			print("start staert clipp");	
			clip_start.create();
		}
		else
	  files.load_level();
	}
	static void	cmf_opt_loadfromserver()
	{
		files.is_use_ftp = ! files.is_use_ftp;
		gb_serv.make_label("Use server: "+(files.is_use_ftp?"on":"off"));
	}
	static void	cmf_opt_snd_swp()
	{
		acheivement.acheive(ach_n.ache_Master_Jelly_drifter);
		sounds.snd_on = ! sounds.snd_on;
		PlayerPrefs.SetInt("snd_on", sounds.snd_on? 1 : 0);
		if(nfc_options.opt_snd_check) nfc_options.opt_snd_check.make_label(world.string4key("bt_sound")+world.string4key(sounds.snd_on? "bt_on" : "bt_off"));
	}
	static void	cmf_opt_mus_swp()
	{
		sounds.mus_on = ! sounds.mus_on;
		PlayerPrefs.SetInt("mus_on", sounds.mus_on? 1 : 0);
		sounds.play_bg(sounds.mus_on? snd_bg.smusic_0 : snd_bg.oggs_count, 1);
		if(nfc_options.opt_mus_check) nfc_options.opt_mus_check.make_label(world.string4key("bt_music")+world.string4key(sounds.mus_on? "bt_on" : "bt_off"));
	}
	static void	cmf_opt_reset()
	{
		if(Application.platform == RuntimePlatform.OSXEditor)
		dialog.create(dlg.d_reset,"YES","NO",string.Empty);
		else
		PluginMessageReciever.showDialog(world.string4key("dlg_reset_capt"),world.string4key("dlg_reset_text"),world.string4key("bt_cancel"),world.string4key("bt_ok"),delegate_reset);
	}
	
	public static void delegate_reset(int result)
	{
		MonoBehaviour.print("reset game result: "+result);
		if(result == 1)
		{
			MonoBehaviour.print("start reset...");
			info_room.clear_rooms();
			room_select.update_galaxylabels();
			MonoBehaviour.print("reset game ok");
		}
	}
	
	static void	cmf_hiper_replay()
	{
		files.apply_leveldata();
	}
	
	static void	cmf_dlgbtn(object tg)
	{
		dialog.w.make_choice((int)tg);
	}
	
		
//===========================================================
	
	public static void 		clear_menu()
	{
		gbutton.clear_buttons();
		control.w.mcam.position = new Vector3(0,0,-100);
		hide_menuplace();
		afterlevel.delete();
		room_select.clear();
		Time.timeScale = world.game_timescale;
	}
	
	public static void	make_mainmenu()
	{
		clear_menu();
		
		float ws = world.g_wscl();
		Vector2 cl = new Vector2(0,0);
		float midxm = 2.2f;
				
		Vector2 asz = new Vector2();
		
		if(world.w.is_helpmode)
		{
			pause_gb = gbutton.make_button(bcn_type.play, 	menu_funcs.mf_restart,	new Vector2(0,0), control.w.gui_place, true,true);
			asz = pause_gb.atl.asize;
			pause_gb.transform.position = new Vector3(-9.6f*world.y2xk+asz.x*0.5f,  -(15/world.xscl-asz.y*0.5f-14*ws), -30.0f);
			pause_gb.make_uplabel(world.string4key("lb_play"));
			pause_gb.lb_uplabel.transform.localPosition = new Vector3(1f,2.2f,-0.1f);
		}
		else
		{
			pause_gb = gbutton.make_button(bcn_type.pause_min, 	menu_funcs.mf_main_menu,	new Vector2(0,0), control.w.gui_place, true,true);
			asz = pause_gb.atl.asize;
			Vector3 def_pos = new Vector3(-10*world.y2xk+asz.x*0.5f + 20*ws, 15/world.xscl-asz.y*0.5f-16*ws, -30.0f);
			pause_gb.transform.position = def_pos;
			
			restart_gb	= gbutton.make_button(bcn_type.replay,	menu_funcs.mf_restart,	new Vector2(0,0), control.w.gui_place, true,true);
			restart_gb.transform.position = def_pos + new Vector3(asz.x*1.3f,0,0);
			restart_gb.atl.MulScale(0.75f);
			GameObject.Destroy(restart_gb.al_glow.gameObject);
			
			mgb0	= gbutton.make_button(bcn_type.play, 	menu_funcs.mf_main_menu,	new Vector2(0,0), control.w.gui_place,true,true);
			mgb0.transform.position = new Vector3(                  	cl.x-midxm*3,  -15/world.xscl+4, 		-30.0f);
			mgb0.make_uplabel(world.string4key("lb_play"));
			mgb0.make_hide();
		
			mgb1	= gbutton.make_button(bcn_type.replay,	menu_funcs.mf_restart,		new Vector2(0,0), control.w.gui_place,true,true);
			mgb1.transform.position = new Vector3(					cl.x-midxm*(world.is_freemium?0:1),  	 -15/world.xscl+4, 		-30.0f);
			mgb1.make_uplabel(world.string4key("lb_restart"));
			mgb1.make_hide();

			if(! world.is_freemium)
			{			
				mgb2 	= gbutton.make_button(bcn_type.next, 	menu_funcs.mf_skip,			new Vector2(0,0), control.w.gui_place,true,true);
				mgb2.transform.position = new Vector3(					cl.x+midxm*1, 	 		-15/world.xscl+4, 		-30.0f);
				mgb2.make_uplabel(world.string4key("lb_skip"));
				mgb2.make_hide();
			}
			mgb3	= gbutton.make_button(bcn_type.stats, 	menu_funcs.mf_playroom,	new Vector2(0,0), control.w.gui_place,true,true);
			mgb3.transform.position = new Vector3(                  	cl.x+midxm*3, 	 		-15/world.xscl+4, 		-30.0f);
			mgb3.make_uplabel(world.string4key("lb_levels"));
			mgb3.make_hide();
		}
		is_show = false;
		
		sounds.play_bg(snd_bg.smusic_0,1);
	}
	
	public	static	void	make_roomselect()
	{
		files.level_clean();
		clear_menu();
		level_select.hide();
		world.w.level = 0;
		
		room_select.create();
		
		is_show = true;
		is_breakable = false;
	}
	
	public	static	void	make_levelselect()
	{
		files.level_clean();
		clear_menu();
		level_select.show();
		files.lst_lv = -1;
		files.lst_rm = -1;
		files.is_tryhelper_loaded = false;
		Texture2D ttext = (Texture2D)Resources.Load("Font/font_10_"+world.w.room, typeof(Texture2D));
		atlas tlb2 = null;
		atlas tlb1 = null;
		atlas tlb3 = null;
		atlas tlb4 = null;
		atlas tlb5 = null;
		
		int max_levs = world.max_level;
		int min_levs = 0;
		if(world.w.room == -1) 			max_levs = world.max_freelevel;
		if(world.w.room == 0  && world.is_freem_st) min_levs = 4;
		for(int ilv=min_levs; ilv < max_levs; ilv++ )
		{
			info_level inf_lvl = info_room.lv_info(world.w.room,ilv);
			int is_tpen_lv = ilv==min_levs? 1 : 0;
			int istp = is_tpen_lv != 0 || inf_lvl.is_opened? 0 : 1;
			float g = 0.15f;
			Vector2 pnpos = new Vector2(g+(1-g*2)*(ilv%4)*1f/3f*1.5f, 0.88f-0.14f*(ilv/4));
			int img_ind = istp != 0? 4 : (int)(UnityEngine.Random.value*4);
			gbutton gb_lv = gbutton.make_button((bcn_type)(6+img_ind), 		menu_funcs.mf_level, pnpos, control.w.gui_place,true,true);
			gb_lv.gameObject.name = "button_lvl_"+ilv;
			level_select.make_lvl_gbutton(gb_lv,world.w.room,ilv );
			if(istp != 0)
			if(! world.is_cheat_levelopen)	
			if(! world.is_freemium
				|| ((world.w.room != 0 || ilv <= world.r1_freelevel) && world.w.room <= 0)
			)	gb_lv.make_active(false);
			
			if(istp == 0)
			{	int n_stars = inf_lvl.star_cnt;
					for(int i=0; i < 3; i++)
					{
						if(i < n_stars)
						{
							atlas itlb5 = null;
							if(! tlb3)
							{
								tlb3 = atlas.create_single(gb_lv.transform, texpack.tu_byname("candy_62x62"), new Vector2(3,1), new Vector2(0.5f,0.5f));
								tlb5 = tlb3;
								tlb1 = atlas.create(gb_lv.transform, new Vector3(0,0,0),  (Texture2D)Resources.Load("tex/objects/candy_particle", typeof(Texture2D)), 1 );
								tlb1.SetShader(Shader.Find("Added/Additive"));
								tlb1.make_fullatlas();
								tlb1.SetScale(0.24f);
								itlb5 = tlb1;
							}
							else
							{
								tlb5 = atlas.copy_from(tlb3);
								itlb5 = atlas.copy_from(tlb1);
							}
							tlb5.SetCadr((i));
							
							itlb5.transform.parent = tlb5.transform;
							itlb5.transform.localPosition = new Vector3(0,0,0.1f);
							itlb5.gameObject.layer = 0;
							rotator rot = (rotator)itlb5.gameObject.AddComponent(typeof(rotator));
							rot.rvel = 21;
							rot.svel = 13;
							rot.shei = 0.22f;
						}
						else
						if(! tlb2)
						{
							tlb2 = atlas.create_single(gb_lv.transform, texpack.tu_byname("candy_training_60x60"), new Vector2(1,1), new Vector2(0.5f,0.5f) );
							tlb5 = tlb2;
						}
						else 						
							tlb5 = atlas.copy_from(tlb2);
						
						tlb5.transform.parent = gb_lv.transform;
						tlb5.transform.localPosition = new Vector3(-1*(i-1),-0.77f,-0.3f-0.1f*i);
						tlb5.gameObject.layer = 0;
					}
					int md_ilv = ilv+1;
					if(world.w.room == 0 && world.is_freem_st) md_ilv -= 4;
					mlabel itlb4 = mlabel.create_label(new Vector2(0,0), ""+md_ilv, 0.5f);
					itlb4.SetColor(new Color(0x53/255.0f, 0x2f/255.0f,0,1));
					itlb4.transform.parent = gb_lv.transform;
					itlb4.transform.localPosition = new Vector3(0,0.5f,-0.5f);
					itlb4.transform.localEulerAngles = new Vector3(0,0,0);
					itlb4.gameObject.layer = 0;
			}
			else
			{
				if(! tlb4)
				{
					tlb4 = atlas.create(gb_lv.transform, new Vector3(0,0,0),   null,    1);
					tlb4.make_unitset(0,  texpack.tu_byname("lock"), new Vector2(1,1), new Vector2(0.5f,0.7743056f));
					tlb5 = tlb4;
				}
				else 
					tlb5 = atlas.copy_from(tlb4);
				
				tlb5.transform.parent = gb_lv.transform;
				tlb5.transform.localPosition = new Vector3(0,
				                                              1.2f,
				                                              -0.2f
				                                              );
				world.t2accurate( tlb5.transform);
				tlb5.gameObject.layer = 0;
			}
			
			gb_lv.b_tag = ilv;
			gb_lv.make_layer(0);
		}
		
		pause_gb = gbutton.make_button(bcn_type.prev,	menu_funcs.mf_selectroom,	new Vector2(0.21f,0.1f), control.w.gui_place,true,true);
		pause_gb.transform.position = new Vector3(-6.1f*world.y2xk, -15/world.xscl+3, -20);
		pause_gb.make_uplabel(world.string4key("lb_back"));
		pause_gb.is_swipable = true;

		is_show = true;
		is_breakable = false;
	}
	
	public	static	void	make_final_menu()
	{
		afterlevel.create();
	}
	
	public static void freeze_buttons()
	{
		foreach(gbutton gb in gbutton.buttons)
		if(gb)
		{
			if(gb.b_freeze_lvl == 0)
			{gb.b_frz_pos = gb.transform.position;
			 gb.transform.position = new Vector3(-555,-555,0); }
			
			gb.b_freeze_lvl = gb.b_freeze_lvl + 1;
		}
	}
	
	public static void unfreeze_buttons()
	{
		foreach(gbutton gb in gbutton.buttons)
		if(gb)
		{
			gb.b_freeze_lvl = gb.b_freeze_lvl - 1;
			if(gb.b_freeze_lvl == 0)
			gb.transform.position = gb.b_frz_pos;
		}
	}
			
	public static void show_mainmenu(bool vis)
	{
		sounds.pause_snds(vis);
		if(vis != is_show)
		if(vis)
		{
			is_show = true;
			is_breakable = true;
			
			pause_gb.make_visible(false);
			if(restart_gb) restart_gb.make_visible(false);
			show_menuplace(1);
		}
		else
		{
			cmenu = 0;
			is_show = false;
			
			if(pause_gb) pause_gb.make_visible(true);
			if(restart_gb) restart_gb.make_visible(true);
			hide_menuplace();
		}
		Time.timeScale = ! is_show? world.game_timescale : 0;
	}
	
	public	static	void	show_menuplace(int mpn)
	{
		hide_menuplace();
		if(mpn == 0) return;
		if(mpn == 1)
		{
			mgb0.make_showout();
			mgb1.make_showout();
			if(mgb2) mgb2.make_showout();
			mgb3.make_showout();

			world.w.m_fader.localPosition = new Vector3(0,0,75);
		}
	}	
	public	static	void	hide_menuplace()
	{
		if(mgb0) mgb0.make_visible(false);
		if(mgb1) mgb1.make_visible(false);
		if(mgb2) mgb2.make_visible(false);
		if(mgb3) mgb3.make_visible(false);

		world.w.m_fader.localPosition = new Vector3(-5555,-5555,-5555);
		world.w.m_fader.renderer.material.color = new Color(0,0,0,0.5f);
	}
	
	public static void spark_at(Vector2 _sp)
	{
		particler plr = particler.create( new Vector3(_sp.x,_sp.y,-13.5f), 6,28,2);
		plr.prs.gameObject.layer=12;
	}
}
