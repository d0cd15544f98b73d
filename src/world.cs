/*
 * Holds the game-wide settings and drives a level's state machine. The fields cover the store
 * flags, localization, screen scale and the current level. Awake sets the static handle and the
 * screen scale, and start_interface signs in, checks the purchase record, loads the strings,
 * resets the shared lists and opens the start menu. apply_prestart moves cond to pre_play (or
 * straight to play in help mode), and Update then runs explore_pre_play until play begins.
 * make_restart_after and make_final_after set a countdown in r_timer that Update decrements, which
 * leads to apply_restart or to the fade in explore_pre_final. The enums at the end are shared with
 * the rest of the game.
 */
using UnityEngine;
using System;

using System.Collections;
using System.Xml;

[Serializable]
public class world : MonoBehaviour
{	
	/// <summary>
	/// Store flags set by init_xpromo from the bundle name; after it runs, exactly one of
	/// is_android, is_andr_amzn and is_andr_nook is true.
	/// </summary>
	[NonSerialized] public static bool is_android=false;
	[NonSerialized] public static bool is_andr_amzn=false;
	/// <summary>
	/// When true, init_xpromo appends ".full" to the id and archive names it passes to xpromo.
	/// </summary>
	[NonSerialized] public static bool is_nook_full=false;
	
	[NonSerialized] public static bool is_freem_st=false;
	
	[NonSerialized] public static string app_id;

	[NonSerialized] public static bool is_cheat_levelopen=false;
	[NonSerialized] public static float is_cheat_levelopn_tm=0F;
	[NonSerialized] public static mlabel is_cheat_levelopn_al=null;
	
	/// <summary>
	/// Countdown for the pre_play phase: apply_prestart starts it at prestart_tm0*3 (1.8 s) and
	/// explore_pre_play splits it into three 0.6 s stages.
	/// </summary>
	public float prestart_tm;
	/// <summary>
	/// ln, l_str and xlstl are filled by make_localization; string4key reads xlstl, so it needs
	/// make_localization to have run first.
	/// </summary>
	[NonSerialized] public static lang ln;
	[NonSerialized] public static bool is_ln_asian=false;
	[NonSerialized] public static string l_str;	
	[NonSerialized] public static XmlDocument xlstl=null;
	
	
	public float gtime;

	/// <summary>
	/// Static handle to the instance, assigned in Awake.
	/// </summary>
	[NonSerialized] public static world w=null;

	//----------------- BG
	
	[NonSerialized] public static atlas n_wall_go=null;
	/// <summary>
	/// Background sprite created by apply_prestart in help mode; clean destroys it.
	/// </summary>
	[NonSerialized] public static Transform wall_helper=null;

	[NonSerialized] public static atlas sgn_atl0=null;
	[NonSerialized] public static atlas sgn_atl1=null;
	
	[NonSerialized] public static Texture wall_tex=null;
	
	[NonSerialized] public static GameObject[] n_cloud=null;
	[NonSerialized] public static float[] n_cloud_ps=null;

	
	/// <summary>
	/// Store detection tests "amzn" before "nook", so a bundle name containing both counts as
	/// Amazon; any other name counts as plain Android.
	/// </summary>
	public static void init_xpromo(){
		string b_name = PluginMessageReciever.getBundleName();
		print("bundlename: "+b_name);
		app_id=b_name;		// ссылки магазина на игру - по имени пакета

		
		string new_str=b_name;
		
		// All three flags are cleared first so that only the branch below decides which one is
		// true.
		is_android=false;
		is_andr_amzn=false;
		is_andr_nook=false;
		
		if(b_name.Contains("amzn")){
			is_andr_amzn=true;
			print("is_andr_amzn store");
		}
		else if(b_name.Contains("nook")){
			is_andr_nook=true;
			print("is_andr_nook store");
		}
		else{
			is_android=true;
			print("is_android store");
		}
		
			
		

		if(is_nook_full)
			new_str=new_str+".full";

		
		// When the streaming assets path lies under the Android obb folder, the archive names get
		// an "assets/" prefix; e.g. bundle "a.b" gives "assets/a.b_xpromo.zip" instead of
		// "a.b_xpromo.zip".
		if(Application.streamingAssetsPath.Contains("mnt/sdcard/Android/obb"))
			xpromo.Initialize(new_str,"assets/"+new_str+"_xpromo.zip","assets/"+new_str+"_upsell.zip");
		else
			xpromo.Initialize(new_str,new_str+"_xpromo.zip",new_str+"_upsell.zip");
	}

	/// <summary>
	/// Called from start_interface only for the Amazon store. The handlers are attached to the
	/// manager's static events before GameCircle.init, so results reported after init reach
	/// acheivement.
	/// </summary>
	public static void init_amzn_gamecircle(){
		GameObject gameCircleGO = new GameObject();
		gameCircleGO.name="game_circle";

		gameCircleGO.transform.parent=control.w.gui_place;	
		gameCircleGO.transform.localPosition=new Vector3(0.0F,0.0F,0.0F);
		
		GameCircleManager gc_comp=gameCircleGO.AddComponent(typeof(GameCircleManager)) as GameCircleManager;
		GameCircleManager.serviceReadyEvent += acheivement.serviceReadyEvent;
        GameCircleManager.serviceNotReadyEvent += acheivement.serviceNotReadyEvent;
        GameCircleManager.updateAchievementFailedEvent += acheivement.updateAchievementFailedEvent;
        GameCircleManager.updateAchievementSucceededEvent += acheivement.updateAchievementSucceededEvent;
        GameCircleManager.submitScoreFailedEvent += acheivement.submitScoreFailedEvent;
        GameCircleManager.submitScoreSucceededEvent += acheivement.submitScoreSucceededEvent;
        Debug.Log( "Initializing GameCircle" );
        GameCircle.init( false, true, true, false );
	}
	
	/// <summary>
	/// Joins the bundle name and the device id with "_on_". start_interface compares its MD5 with
	/// the stored purchase device id, so the purchase record only counts on the device whose id
	/// produced it.
	/// </summary>
	public static string id_string(){
		string ret=null;
		
		ret=PluginMessageReciever.getBundleName()+"_on_"+SystemInfo.deviceUniqueIdentifier;
		
		return ret;
	}
	
	public static bool is_logoineditor = false;
	
	[NonSerialized] public static string build_date="16-01-13";
	
	[NonSerialized] public static int build_iOS_num=38;
	
	[NonSerialized] public static int build_andr_num=18;
	
	
	//-----------------
	
	[NonSerialized] public static int max_level=20;
	[NonSerialized] public static int max_freelevel=6;
	[NonSerialized] public static int r1_freelevel=7;
				
	/// <summary>
	/// SetRoom wraps positive room numbers modulo this count.
	/// </summary>
	[NonSerialized] public static int max_room=3;
	
	/// <summary>
	/// init_xpromo overwrites this default.
	/// </summary>
	[NonSerialized] public static bool is_andr_nook=true;
	
	/// <summary>
	/// Cleared by start_interface when a matching purchase record exists on this device.
	/// </summary>
	[NonSerialized] public static bool is_freemium=true;
	
	/// <summary>
	/// When false, enter_gamecenter authenticates before opening any UI; delegate_entergamecenter
	/// sets it true on success.
	/// </summary>
	[NonSerialized] public static bool is_gamecenteron=true;
	[NonSerialized] public static string app_full_id=string.Empty;
	//---------
	[NonSerialized] public static float game_timescale=1.5F;
	
	[NonSerialized] public static float stat_dt=0.12F;
	[NonSerialized] public static int game_slower=1;

	/// <summary>
	/// clean sets Physics.gravity to (0, -gravity_val, 0).
	/// </summary>
	[NonSerialized] public static float gravity_val=6.1F;
	[NonSerialized] public static float act_obj_scl=0.5F;
	//------
	
	[NonSerialized] public static float prestart_tm0=0.6F;
	
	[NonSerialized] public static string font_str="arial";
	[NonSerialized] public static string font_bold_str="candaraB";
	
	/// <summary>
	/// Pending request for delegate_entergamecenter: 1 shows achievements, 2 the leaderboard, 0
	/// nothing; the second field decides whether a failed sign-in shows an alert.
	/// </summary>
	[NonSerialized] public static int gc_ret_ect=0;
	[NonSerialized] public static bool gc_is_shw_nogc=false;
	
	//-----------------
	
	public int 		room;
	public int 		level;
	
	public int      room_cselected;
	
	public bool 	is_helpmode;

	public int		lvl_dx;
	public int		lvl_dy;
	
	public float 	restart_time=2.0F;		
	public int		n_takles = 3 ;
	public int		n_takle_chains = 5 ;
		
	//trintakle
	public float 	max_dist=12.0F;
	public float 	min_dist=1.4F;
	public float 	chain_prf=0.23F;



	//-----------------
	
	public world_cond		cond ;
	
	/// <summary>
	/// Shared countdown for pre_restart and pre_final; Update decrements it only while it is
	/// positive and no menu is shown.
	/// </summary>
	public float			r_timer;

	// сколько собранно конфет
	public int 		coinsn;
	// время от старта до текущего соменты
	public float	g_time;
	
	// для подсчета очков
	
	public bool		is_bestscore;
	/// <summary>
	/// Filled by make_final_after: completion, coins, speed and their sum.
	/// </summary>
	public int 		pts_01;
	public int		pts_02;
	public int		pts_03;
	public int		pts_04;	// сумма очков
	
	//-----------------
	public float br_l=0;
	/// <summary>
	/// clean resets these level bounds, with br_l, to ±999.
	/// </summary>
	public float br_r=0;
	public float br_b=0;
	public float br_t=0;
	
	public bool		is_show_GUI=true;

	public bool		is_testcalc=false;
	public int		xx_cond=0;
	
	//-----------------
	
	
	public Transform m_fader;	// затенение в конце уровня
	
	
	//-----------------
	
	public splash_screens sscreen;

	
	[NonSerialized] public static bool is_fbconnected=false;


	//-----------------
	// параметры текущего (мб будущего) экрана
	
	[NonSerialized] public static float sw=0;
	/// <summary>
	/// g_xscl and g_wscl overwrite sw and sh on each call, so sw always holds the shorter screen
	/// side and sh the longer one, whatever the orientation.
	/// </summary>
	[NonSerialized] public static float sh=0;
	/// <summary>
	/// Computed once in Awake from sw, sh and xscl.
	/// </summary>
	[NonSerialized] public static float y2xk=0;
	
	[NonSerialized] public static float xscl=0;
	//-----------------

	
	public virtual void Awake(){
		// g_xscl must run before y2xk because it fills sw and sh; e.g. 1080x1920 gives xscl
		// 0.84375 and y2xk = 1.5*1080/1920/0.84375 = 1.0.
		w=this;
		xscl=g_xscl();
		y2xk=1.5F*sw/sh/xscl;	// половина ширины экрана в 10 ед.
		// Scene roots are looked up by name; apply_prestart later parents the background sprites
		// under ambience and amb_onlevel.
		entity.ambience=GameObject.Find("ambience");
		entity.amb_onlevel=GameObject.Find("amb_onlevel");
		entity.scene=GameObject.Find("scene");
		entity.creatures=GameObject.Find("creatures");
		texpack.initialize();
	}
	
	public virtual void start_interface(){
		
		Social.localUser.Authenticate(acheivement.auth_result);
		if(is_andr_amzn) init_amzn_gamecircle();
		
		// покупка, сделанная на этом устройстве
		if(PlayerPrefs.GetInt("full_purchased")==1 && PlayerPrefs.GetString("full_purchase_devId")==logic.crypt_md5(id_string())) is_freemium=false;
		is_freem_st=is_freemium;	// the free room leads the room select while the game is free
		
		make_localization();

		info_room.init_rooms();
		// The shared object, trampoline and trace lists are replaced with new empty arrays on each
		// call.
		entity.objs = new UnityScript.Lang.Array();
		entity.objs.Clear();
		batut.batuts = new UnityScript.Lang.Array();
		batut.batuts.Clear();
		wtrace.trcs = new UnityScript.Lang.Array();
		wtrace.trcs.Clear();
		
		nfc_startmenu.create();
	}
	
	/// <summary>
	/// Reduces the platform locale to a short code, picks the lang value and the font names, then
	/// loads Resources "localization/strings_&lt;code&gt;" into xlstl; e.g. Android "fr_FR" becomes
	/// "fr", lang.fr and strings_fr.
	/// </summary>
	public virtual void make_localization(){
		ln = lang.en;
		
		l_str = PluginMessageReciever.getLocale();
		
		// On Android builds a locale such as "de_DE" is cut to its two-letter code; codes with no
		// listed prefix pass through unchanged and reach the fallback below.
		if(is_android || is_andr_amzn || is_andr_nook){
			if(l_str.Contains("ru_")) l_str="ru";
			if(l_str.Contains("fr_")) l_str="fr";
			if(l_str.Contains("it_")) l_str="it";
			if(l_str.Contains("de_")) l_str="de";
			if(l_str.Contains("es_")) l_str="es";
			if(l_str.Contains("ja_")) l_str="ja";
			if(l_str.Contains("zh_")) l_str="zh";
			if(l_str.Contains("ko_")) l_str="ko";

		}
		
		// On Nook, any code outside the listed English, French, Italian, German and Spanish names
		// becomes "en" before the mapping.
		if(is_andr_nook && l_str!="en" && l_str!="English" && l_str!="fr" && l_str!="French" && l_str!="it" && l_str!="Italian" && l_str!="de"
		&& l_str!="German" && l_str!="es" && l_str!="Spanish") l_str="en";		// для нука все не дефолтные локали - переводим в en
		
		
		
		print("lang:"+l_str);
		
		// In the macOS editor the language is forced to Russian, overriding everything above.
		if(Application.platform == RuntimePlatform.OSXEditor)
			l_str = "ru";
		
		if(l_str=="ru" || l_str=="Russian") {
			l_str="ru";
			ln=lang.ru;
			font_str="arial";
			font_bold_str="candaraB";
		}
		else if(l_str=="en" || l_str=="English") {
			l_str="en";
			ln=lang.en;
			font_str="arial";
			font_bold_str="candaraB";
		}
		else if(l_str=="fr" || l_str=="French") {
			l_str="fr";
			ln=lang.fr;
			font_str="arial";
			font_bold_str="candaraB";
		}
		else if(l_str=="it" || l_str=="Italian")   {
			l_str="it";
			ln=lang.it;
			font_str="arial";
			font_bold_str="candaraB";
		}
		else if(l_str=="de" || l_str=="German") {
			l_str="de";
			ln=lang.de;
			font_str="arial";
			font_bold_str="candaraB";
		}
		else if(l_str=="es" || l_str=="Spanish")  {
			l_str="es";
			ln=lang.es;
			font_str="arial";
			font_bold_str="candaraB";
		}
		else if(l_str=="ja" || l_str=="Japanese")    {
			// Set true for Japanese, Chinese and Korean; the other branches leave it as it was.
			is_ln_asian=true;
			l_str="ja";
			ln=lang.ja;
			font_str="arial";
			font_bold_str="arial";
		}
		else if(l_str=="zh" || l_str=="zh-Hans" || l_str=="zh-Hant" || l_str=="Chinese")   {
			is_ln_asian=true;
			l_str="zh";
			ln=lang.zh;
			font_str="arial";
			font_bold_str="arial";
		}
		else if(l_str=="ko" || l_str=="Korean")  {
			is_ln_asian=true;
			l_str="ko";
			ln=lang.ko;
			font_str="gulim";
			font_bold_str="gulim";
		}
		else if(l_str=="pt-PT" || l_str=="pt_PT" || l_str=="Portuguese")    {
			// European Portuguese loads the "pt" strings, while a bare "pt" falls to the next
			// branch and loads Brazilian "ptB".
			l_str="pt";
			ln=lang.pt_PT;
			font_str="arial";
			font_bold_str="candaraB";
		}
		else if(l_str=="pt" || l_str=="pt-BR" || l_str=="pt_BR" || l_str=="Portuguese1")   {
			l_str="ptB";
			ln=lang.pt_BR;
			font_str="arial";
			font_bold_str="candaraB";				
		}
		else {
			// Any unrecognised code falls back to English.
			l_str="en";
			ln=lang.en;
			font_str="arial";
			font_bold_str="candaraB";
		}

		string xml_str="localization/strings_"+l_str;
		
		TextAsset loadx=Resources.Load(xml_str) as TextAsset;
		string xml_asstext=loadx.text;
		
		
		xlstl=new XmlDocument();
		xlstl.LoadXml(xml_asstext);
	}
	
	/// <summary>
	/// Scans every &lt;str&gt; element in order and returns the "val" of the first one whose "key"
	/// matches; setting e to 0 ends the loop. An unknown key returns an empty string.
	/// </summary>
	public static string string4key(string key){
		XmlNodeList itemnodelist=xlstl.GetElementsByTagName("str");
		string ret_string=string.Empty;

		
		int e = itemnodelist.Count;
		for(int i=0;i<e;i++){
			XmlAttributeCollection attrs=itemnodelist[i].Attributes;
			
			if(attrs["key"].Value==key) {
				ret_string=attrs["val"].Value;
				e=0;
			}
		}
		
		return ret_string;
	}
	
	
	//----------------------
	// если севрис не доступен вывести - наверх задний фаил с сообщением
	public static bool enter_gamecenter(bool is_shw_nogc, int ret_act){		// 1:ach 2:leb
		print("enter GC...");
		gc_ret_ect=ret_act;
		gc_is_shw_nogc=is_shw_nogc;
		
		if(!is_gamecenteron) Social.localUser.Authenticate(delegate_entergamecenter);
		else delegate_entergamecenter(true);
		
		return is_gamecenteron;
	}
	
	/// <summary>
	/// On success it marks the service on, logs the user and opens the requested UI, then clears
	/// the request. On failure it shows the alert only when asked, clears that flag, and leaves
	/// gc_ret_ect as it was.
	/// </summary>
	public static void delegate_entergamecenter(bool success){
		if (success) 	{
			is_gamecenteron=true;
			
			Debug.Log("GC Authentication successful");
			string userInfo = "Username: " + Social.localUser.userName +
				"\nUser ID: " + Social.localUser.id +
					"\nIsUnderage: " + Social.localUser.underage;
			Debug.Log(userInfo);
			
			if(gc_ret_ect==1) Social.ShowAchievementsUI();
			if(gc_ret_ect==2) Social.ShowLeaderboardUI();
			gc_ret_ect=0;
		} 
		else if(gc_is_shw_nogc){
			dialog.showAlert(string.Empty,"dlg_entergc_text","bt_ok");
			gc_is_shw_nogc=false;
		}
		
	}
		
	/// <summary>
	/// Resets per-level state before a level: the chain reach back to 12, the coins, gravity, the
	/// camera, the help background, the bounds and both timers.
	/// </summary>
	public virtual void clean(){

		max_dist=12.0F;
		
		coinsn=0;
		
		Physics.gravity=new Vector3(0.0F,-gravity_val, 0.0F);
		
		Vector2 n_v=new Vector2(0.0F,0.0F);
		
		int i=0;
		
		camcontrol.clean();
		
		if(wall_helper) Destroy(wall_helper.gameObject);
		
		help_sym.Disappear();
		is_helpmode=false;
		br_l=-999*1;
		br_r=999*1;
		br_b=-999*1;
		br_t=999*1;
		
		r_timer=0;

		g_time=0;				// """"время с начала уровня
	}
	
	//====
	
	public static float g_xscl(){
		
		// Normalises to portrait. The result is 1 when the short side is at least 2/3 of the long
		// side, otherwise short/(long*2/3); e.g. 1080x1920 gives 1080/1280 = 0.84375.
		sw=Screen.width;
		sh=Screen.height;
		
		if(sw>sh)  { float stm=sw; sw=sh; sh=stm; }
		
		float tst=(sh/3.0F*2)*1.0F;
		float tsw=sw;

		return tsw>=tst? 1.0F: tsw/tst;
	}
	
	// 15 ед - это в ширину . по высоте зависит от xscl
	public static float g_wscl(){
		
		sw=Screen.width;
		sh=Screen.height;
		
		if(sw>sh)  { float stm=sw; sw=sh; sh=stm; }
		
		// Scale factor for a world height of 15/xscl units; e.g. 1080x1920 gives
		// 1/((1920/0.84375)/15) ≈ 0.00659. It calls g_xscl, which rewrites sw and sh again.
		return  1.0F/((sh/g_xscl())/15.0F);
	}
	
	//---
	// точная векторов и трансформов
	//---
	public static Vector2 v2accurate(Vector2 _pos){
		// Snaps x and y to steps of 30/sh world units, one screen pixel when sh pixels span 30
		// units; e.g. sh 1920 gives k 64 and x 1.23 → round(78.72)=79 → 1.234375. sh must already
		// be set by g_xscl.
		float k=sh/30.0F;
		return new Vector2((Mathf.Round(_pos.x*k)/k), (Mathf.Round(_pos.y*k)/k));
	}
	
	public static Vector3 v3accurate(Vector3 _pos){
		float k=sh/30.0F;
	
		return new Vector3((Mathf.Round(_pos.x*k)/k), (Mathf.Round(_pos.y*k)/k),_pos.z);
	}
	
	public static void t2accurate(Transform _tran){
		// Only x and y are snapped; z keeps its value.
		Vector3 t_v=_tran.position;
		Vector2	tx = world.v2accurate(t_v);
		_tran.position = new Vector3(tx.x,tx.y,t_v.z);
	}
	
	// для позиции не транформного обхекта
	
	public static void t2accurate_pos(Transform _tran, Vector3 _pos){
		Vector2	tx = world.v2accurate(_pos);		
		_tran.position = new Vector3(tx.x,tx.y,_pos.z);
	}
	
	public static void t2accurate_locPos(Transform _tran, Vector3 _pos){
		// Sets the local position first, then snaps the resulting world position.
		_tran.localPosition=_pos;
		t2accurate(_tran);
	}
	
	//--------
	// для фонов и ихмн
	//--------
	public static void t2ahueyte(Transform _tran){
		Vector3 t_v=_tran.position;
		// Floors to a 0.1 grid and adds 0.05, centring the value inside its tenth; e.g. 1.27 →
		// 1.25 and -0.03 → -0.1+0.05 = -0.05.
		Vector2	tx = new Vector2(Mathf.Floor(t_v.x*10.0F)/10.0F+0.05F,Mathf.Floor(t_v.y*10.0F)/10.0F+0.05F);
		_tran.position = new Vector3(tx.x,tx.y,t_v.z);
	}
	
	
	public virtual void make_restart_after(float rtime){	// ожидание время рестарат после смерти

		cond = world_cond.pre_restart;		// нельзя передвигать игрока

		// Update counts this down, shrinks max_dist meanwhile, and calls apply_restart once it
		// drops below zero.
		r_timer = rtime;	// пусть время до начала пересощдания

	}
	
	public virtual void make_final_after(float rtime){		// когда игрок доходит до конца - входим в прфинал и показываем досезнаме и все тпо этому тогда

		float pts_t =1000.0F;
		
		// In free mode (room -1) freemium_rl gives the real room and level, which the leaderboard
		// and achievement checks use.
		int lvln = room;
		int levn = level;
		
		if(room==-1){
			Vector2 rl=freemium_rl(level);
			lvln=(int)rl.x;
			levn=(int)rl.y;
		}
		
		float tslv = g_time;			// в начале - сколько проходим +- выше - растет
		// урезаем до до нужных границ
		float t_max =1;
		// t_max is the time that earns the whole speed bonus (1 s) and t_min the time that earns none
		// (60 s); they also clamp the time. Swapping the values would flip the sign of the divisor below.
		float t_min =60;	// это все в это время и будет и больше - растет (+)
		
		if(tslv<t_max) tslv=t_max;
		if(tslv>t_min) tslv=t_min;
		// Maps the clamped time to 1 at 1 s and 0 at 60 s; e.g. 30.5 s gives 1-(29.5/59) = 0.5, so
		// with 3 coins the total is 1000+3000+1500 = 5500.
		tslv = 1.0F - ((tslv-t_max)/(t_min-t_max));
			
		
		pts_01 = (int) pts_t;			// за пройденный
		pts_02 = (int) (1000.0F*coinsn);	// за конфеты
		pts_03 = (int) (1000.0F*3.0F*tslv);		// за скорость
		
		pts_04 = pts_01 + pts_02 + pts_03;		// итого
		
		is_bestscore=(pts_04>info_room.lv_info(room,level).l_score);	// lv_info converts room -1 itself
		
		info_room.save_info();

		// Submits the total score of the real room, not just this level.
		acheivement.leaderboard_result(lvln,info_room.score_inroom(lvln));
		
		//----------------------------------- acheeve
		
		int all_stars = info_room.stars_all();
		
		//----------- First - all levels
		
		if(all_stars>=50) acheivement.acheive(ach_n.ache_Good_Jelly);
		// The thresholds are checked on every finish, so acheive is called again for goals already
		// reached.
		if(all_stars>=100) acheivement.acheive(ach_n.ache_Excellent_Jelly);
		if(all_stars>=180) acheivement.acheive(ach_n.ache_Master_Jelly);
		
		//----------- Castle, Chocolate, Waffles

		switch(lvln){
		case 0:				// Castle
			// Room achievements require exact counts: 20 completed levels and 60 stars.
			if(info_room.lvlcomplete_inroom(lvln)==20) acheivement.acheive(ach_n.ache_Cakes_Levels);
			if(info_room.stars_inroom(lvln)==60) acheivement.acheive(ach_n.ache_Cakes_Candy_Hunt);
			break;
		case 1:				// Chocolate
			if(info_room.lvlcomplete_inroom(lvln)==20) acheivement.acheive(ach_n.ache_Chocolate_Levels);
			if(info_room.stars_inroom(lvln)==60) acheivement.acheive(ach_n.ache_Chocolate_Candy_Hunt);
			break;
		case 2:				// Waffles
			if(info_room.lvlcomplete_inroom(lvln)==20) acheivement.acheive(ach_n.ache_Waffles_Levels);
			if(info_room.stars_inroom(lvln)==60) acheivement.acheive(ach_n.ache_Waffles_Candy_Hunt);
			break;
		}
		
		//----------------------------------- acheeve
		
		cond = world_cond.pre_final ;
		// From here explore_pre_final, called by Update, drives the fade using this countdown.
		r_timer = rtime;
		
		// сбросим фадер если конечно он был
		
		m_fader.localPosition=new Vector3(0.0F,0.0F,60.0F);
		m_fader.GetComponent<Renderer>().material.color=new Color(0.0F,0.0F,0.0F,0.0F);
	}
	
	
	/// <summary>
	/// In help mode the level starts at once in play with a help background and no slide trace.
	/// Otherwise the objects are hidden and a 1.8 s pre_play starts. In both cases the room
	/// background is built.
	/// </summary>
	public virtual void apply_prestart(){
		
		if(is_helpmode) {
			
			atlas n_tas = atlas.create_single(entity.ambience.transform,texpack.tu_byname("background"));
			n_tas.SetColorizedShader();
			wall_helper = n_tas.transform;
			wall_helper.localPosition=new Vector3(lvl_dx*0.5F,lvl_dy*0.5F,9.0F);
			
			control.w.slidetrace=null;
			
			cond = world_cond.play;
		}
		else{
			// Non-character objects start at zero scale so explore_pre_play can grow them in.
			foreach(entity ent in entity.objs) {if(ent && ent.tp!=w_type.character) ent.transform.localScale = new Vector3(0.0F,0.0F,1.0F);}
			
			if(room==0 && level==8){ 
				show_warning.create(new Vector2(3.0F,9.0F),0.0F);			// это не заранее делать - здесь
			}
			else if(room==1 && level==4){ 
				show_warning.create(new Vector2(6.5F,21.5F),45.0F);			// это не заранее делать - здесь
			}
			else if(room==1 && level==14){ 
				show_warning.create(new Vector2(4.0F,14.0F),0.0F);			// это не заранее делать - здесь
			}
			control.w.slidetrace = slide_trace.create(15);					// создаем след высотой 15 единиц

			prestart_tm=prestart_tm0*3;
			
			cond=world_cond.pre_play;
		}
		
		//---
		// фон уровня
		//---
				
		int room_n=1;
		
		// Room numbers map to background textures 0→back_01, 1→back_03, 2→back_02; any other room,
		// such as -1, keeps back_01.
		switch (room){
		case 0: room_n=1; break;
		case 1: room_n=3; break;
		case 2: room_n=2; break;
		}
		

		n_wall_go=atlas.create_single(entity.amb_onlevel.transform,texpack.tu_byname("back_0"+room_n));
		n_wall_go.SetOpaqueShader();
		
		
		if(texpack.is_iPh5) n_wall_go.MulScale(1.109375F );	// для того чтобы фон получше растянулся
		else if(texpack.is_android){
			print("level back world.xscl = "+xscl);
			// On Android the background grows as xscl shrinks; e.g. xscl 0.84375 gives
			// 0.9375/0.84375 ≈ 1.11.
			n_wall_go.MulScale(0.9375F/xscl);
		}
		
		if(n_wall_go){
			Vector2 tv = n_wall_go.transform.localScale;
			// Initial placement at the level centre; n_wall_explore then moves it with the camera
			// every frame.
			n_wall_go.transform.position=new Vector3(lvl_dx*0.5F,lvl_dy*0.5F,10.0F);		// ставим большое расстояние на месте камеры
		}
		
	}
	
	public virtual void apply_restart(){
		
		
		// With the helper loaded or an afterlevel present, the level is rebuilt in full; otherwise
		// it is reloaded in place and play resumes without the pre_play intro.
		if(files.is_tryhelper_loaded || (bool)afterlevel.w){
			
			files.level_clean();

			files.apply_leveldata();
		}
		else{
			menus.show_mainmenu(false);
		   
			coinsn=0;
			coin_place.clear_coins();
			
			files.apply_reloaddata();
		   
			level_num.create();

			trintakle.w.g_start_activate(1.0F,true);		// активируем трапеции
			
			cond = world_cond.play;			// нужно чтобы входить в игру после паузы
		}
	}
	
	public virtual void SetRoom(int r_num){
		
		// Acts only on a change. Zero and negative values such as -1 are kept as they are, and
		// positive ones wrap; e.g. with max_room 3, 4 becomes room 1 and 3 becomes room 0.
		if(room_cselected!=r_num){
			room_cselected=r_num;
			
			room=((r_num<=0)?r_num:(r_num%max_room));
			print("room: "+room);
		}
	}
	
	// для freemium . в виде x - это рум y - это левел
	
	public static Vector2 freemium_rl(int _fr_i){
		
		// The table holds 1-based room and level pairs, which are made 0-based by subtracting
		// (1,1); e.g. index 3 → (1,4) → (0,3). An index not listed yields (-1,-1).
		Vector2 ret=new Vector2(0,0);
		switch(_fr_i){
		case 0: ret = new Vector2(1,1); break;
		case 1: ret = new Vector2(1,2); break;
		case 2: ret = new Vector2(1,3); break;
		case 3: ret = new Vector2(1,4); break;
		case 4: ret = new Vector2(0,2); break;
		case 5: ret = new Vector2(0,3); break;
		}
		
		ret-=new Vector2(1,1);		// обычная нумерация в массиве
		
		return ret;
	}
	
	public virtual void OnApplicationPause(bool pause){
		
		// Runs on both pause and resume: while playing or waiting to restart, outside help mode,
		// the main menu opens.
		if(cond==world_cond.play || cond==world_cond.pre_restart){
			if(!is_helpmode) menus.show_mainmenu(true);
		}
		
		if(pause){
			xpromo.Suspend();
		}
		else{
			xpromo.Resume();
			
			// On resume a landing page is created after xpromo resumes.
			show_landingpage.create();
		}
	}

	public virtual void Update(){		// tie static - cam &pause
		
		float tdeltatime = Time.deltaTime;
				
		// While a menu is shown, the countdowns, level time and pre_play intro are frozen; the
		// camera and background still update.
		if(!menus.is_show){
			
			if(r_timer>0){

				r_timer-=tdeltatime;		// таймер рестарта
										
				if(cond==world_cond.pre_restart){
					
					// The chain reach shrinks by 13.2 per second to a floor of 0.1, so from 12 it
					// bottoms out after about 0.9 s; clean restores 12.
					max_dist -= tdeltatime * 13.2F;
					if(max_dist < 0.1F) max_dist = 0.1F;
					
					// Once r_timer is no longer positive this branch is skipped, so apply_restart
					// runs a single time.
					if(r_timer<0) apply_restart();
				}
				if(cond==world_cond.pre_final) explore_pre_final();
			}
			else {
				
				// Level time advances only when no countdown runs, so restart and finish delays
				// are not counted.
				g_time+=tdeltatime;			
			}

			if(cond==world_cond.pre_play) explore_pre_play();			//-- пре плей нужно чтобы была пауза после активароов и прешнарта
		}
		
		camcontrol.explore();		// камера
		
		if(n_wall_go) n_wall_explore();
		
		if(gtime>-1){
			// Saves whenever the value is about to cross a whole second; e.g. 4.98 plus 0.03
			// crosses 5, so 4.98 is written. A gtime of -1 or less stops both the counting and the
			// saving.
			if(Mathf.Ceil(gtime+tdeltatime)>Mathf.Ceil(gtime)) PlayerPrefs.SetFloat("gtime",gtime);					// сохраняемся всегда как секунда сработала
			gtime+=tdeltatime;
		}
		
	}

	
	
	//-------------
	//----------- пре игры перед началом игры - вход и отключение взаимодейтсвия елси геймовер
	//-------------
	
	public virtual void explore_pre_play(){
		
		// Three stages of prestart_tm0 each: from 1.8 to 1.2 s the scenery grows 0→1; from 1.2 to
		// 0.6 s the coins pop in; from 0.6 s to 0 the finish pops in; then play begins.
		float t_tm = Time.deltaTime;
		
		prestart_tm-=t_tm;

		UnityScript.Lang.Array t_objs = entity.objs;
		
		int o_i, o_e=t_objs.Count;

		if(prestart_tm>prestart_tm0*2.0F ){
			// Stage progress from 0 to 1; e.g. prestart_tm 1.5 gives 1-(0.3/0.6) = 0.5.
			float tspd = 1.0F-((prestart_tm-prestart_tm0*2.0F)/(prestart_tm0 ));
			
			o_i=0; while(o_i<o_e){
				
				 entity ent = t_objs[o_i] as entity;
				
				 // Characters, coins, the finish and trash are left out here because they keep
				 // their own scale or appear in later stages.
				 if(ent && ent.tp!=w_type.character && ent.tp!=w_type.coin && ent != finish.w && ent.tp!=w_type.trash_bad && ent.tp!=w_type.trash_good)
					ent.transform.localScale = new Vector3(tspd,tspd,1.0F);
					
				o_i++;
			}
		}
		else if(prestart_tm>prestart_tm0 ){
			float tspd = 1.0F-((prestart_tm-prestart_tm0*1.0F)/(prestart_tm0 ));
			
			// выход монет
			float foend=0.78F;		// массштаб для заднего края
			float famend=1.4F;
			
			// Overshoot curve: up to 0.78 of the stage the scale rises linearly to 1.4, then it
			// falls back to 1.0; e.g. 0.39 → 0.7 and 0.89 → 1.4-0.5*0.4 = 1.2.
			if(tspd<foend) tspd=tspd/foend*famend;
			else tspd=famend+((tspd-foend)/(1.0F-foend)*(1.0F-famend));

			o_i=0; while(o_i<o_e){
				
				 entity ent = t_objs[o_i] as entity;
				
				 if(ent)
					 if(ent.tp==w_type.coin) ent.transform.localScale = new Vector3(tspd,tspd,1.0F);
					 else if( ent.tp!=w_type.character && ent != finish.w ) ent.transform.localScale = new Vector3(1.0F,1.0F,1.0F);

				o_i++;
			}
		} else if(prestart_tm>0){
			
			// The subtracted term is zero, so progress is simply 1 - prestart_tm/0.6; the finish
			// uses the same curve with a 1.3 peak.
			float tspd = 1.0F-((prestart_tm-0*0.3F)/(prestart_tm0 ));
			
			// выход финиша 
			float foend=0.78F;		// массштаб для заднего края
			float famend=1.3F;
			
			if(tspd<foend) tspd=tspd/foend*famend;
			else tspd=famend+((tspd-foend)/(1.0F-foend)*(1.0F-famend));

			finish.w.transform.localScale=new Vector3(tspd,tspd,1.0F);

			o_i=0; while(o_i<o_e){
				
				 entity ent = t_objs[o_i] as entity;
				
				 if(ent && ent.tp!=w_type.character && ent!=finish.w ) ent.transform.localScale = new Vector3(1.0F,1.0F,1.0F);

				o_i++;
			}
		}
		else {
			// The same start steps as the in-place path of apply_restart: the level number, then
			// activating the trapezes.
			cond = world_cond.play;
			level_num.create();
			
			trintakle.w.g_start_activate(1.0F,true);
		}
		
	}
	
	//-------------
	//
	//----------- пре фенала перед переходом в финал - приближение и затмение
	//
	//-------------
	

	public virtual void explore_pre_final(){
		
		// A value above 5000 only occurs right after the countdown below set the timer to 5999, so this
		// branch runs once per finish: it builds the final menu, clears the level and plays the win sound.
		if(r_timer>5000){					// в первый тик - создаем финал!
			
			if(!files.is_tryhelper_loaded)
				menus.make_final_menu();			// грузим меню финала
			
			files.level_clean();
			sounds.play(snd.swin);
		}
		else if(r_timer<0){
			r_timer=5999;
			// When the countdown runs out the fader goes fully black, and the timer is set above
			// 5000 so the next call takes the first branch.
			m_fader.GetComponent<Renderer>().material.color=new Color(0.0F,0.0F,0.0F,1.0F);
		}
		else m_fader.GetComponent<Renderer>().material.color=new Color(0.0F,0.0F,0.0F,1.0F-r_timer*2.4F);
	}
		
	
	public virtual void n_wall_explore(){
		
		Vector2 asiz = n_wall_go.asize;
		
		float k0 = 30.0F/asiz.y;
		
		Vector2 t_cpos = camcontrol.gcam.transform.position;
		
		float t_scl = camcontrol.c_cscl*1.0F;

		// The background copies the camera scale and follows the camera position at depth 10, so
		// it stays fixed on screen.
		n_wall_go.transform.localScale = new Vector3(t_scl,t_scl,1.0F);
		n_wall_go.transform.position = new Vector3(t_cpos.x,t_cpos.y,10.0F);
		
	}
	
	public static System.Collections.IEnumerator wait(float delay){
		
		// Waits delay seconds of scaled game time, yielding one frame at a time.
		float timer = Time.time + delay;
		while(Time.time < timer) yield return null;
		
	}
}

/// <summary>
/// make_final_after unlocks the star goals (values 0 to 2) and the room goals (12 to 17).
/// </summary>
[Serializable]
public enum ach_n{
	ache_Good_Jelly=0,
	ache_Excellent_Jelly=1,
	ache_Master_Jelly=2,
	ache_Good_Jelly_drifter=3,
	ache_Excellent_Jelly_drifter=4,
	ache_Master_Jelly_drifter=5,
	ache_Trampoline_Fan=6,
	ache_Trampoline_Master=7,
	ache_Teleportation_Fan=8,
	ache_Teleportation_Master=9,
	ache_Electroshock_Fan=10,
	ache_Electroshock_Addict=11,
	ache_Cakes_Levels=12,
	ache_Cakes_Candy_Hunt=13,
	ache_Chocolate_Levels=14,
	ache_Chocolate_Candy_Hunt=15,
	ache_Waffles_Levels=16,
	ache_Waffles_Candy_Hunt=17,
	ache_Looser=18,
	ache_Inveterate_Looser=19,
}

[Serializable]
public enum bcn_type{next=0,play=1,replay=2,ups=3,stats=4,prev=5,level0=6,level1=7,level2=8,level3=9,llock=10,pause_min=11,play_min=12,b_revw=13,mm_text=14,mm_fbconn=15,mm_now=16,mm_unlock=17,mm_msc=18,mm_linktype=19}

[Serializable]
public enum cmpr_anim{
	a_static=0, a_free=1,
	a_tensed1=2, a_tensed2=3, a_tensed3=4, a_aim1=5, a_flight=6, a_show=7, a_batut=8,
	a_teleport_in=9,a_teleport_out=10, a_elcity_death=11, a_spike_death=12,
	
	a_candy=13,
	
	a_smile=14,a_fear=15,a_hungry=16,
	
	a_spyeyes=17,a_pulls1=18, a_pulls2=19,
	
	a_cnt=20}

[Serializable]
public enum dlg{d_none=0,d_reset=1,d_rateit=2}




[Serializable]
public enum j_pose{p_static=0, p_free, p_tensed1, p_tensed2, p_tensed3, p_cnt}

[Serializable]
public enum l_snd{ls_can_rotation=0,ls_elcity_clock=1,ls_elcity_work=2,ls_spike_rotation=3,ls_timer=4,ls_cnt}

/// <summary>
/// Chosen by make_localization; pt_PT loads the "pt" strings and pt_BR the "ptB" strings.
/// </summary>
[Serializable]
public enum lang{en=0,ru,fr,it,de,es,ja,zh,ko,pt_PT,pt_BR}

/// <summary>
/// statik, then pre_play from apply_prestart, play, pre_restart from make_restart_after, and
/// pre_final from make_final_after.
/// </summary>
[Serializable]
public enum world_cond{statik=0,pre_play,play,pre_restart,pre_final}

// Objects are sorted by type after a level loads (entity.en_sort): the creature first, the object 0 of the helper scripts (help_sym.sym_by_level).
[Serializable]
public enum w_type{character=0,wall,wall_circle,wall_circle_h,block,spike,elcity,coin,finish,teleport,batut,trash_bad,trash_good}

[Serializable]
public enum menu_funcs{
	mf_main_menu=0,mf_restart,mf_selectroom,mf_selroom_back,mf_skip,mf_playroom,mf_acheivements,mf_lboards,
	mf_options,mf_level,mf_afterlevel_immed,mf_credits,mf_credits_back,mf_tellafriend,mf_opt_back,
	mf_opt_loadfromserver,mf_opt_snd_swp,mf_opt_mus_swp,mf_opt_reset,mf_hiper_replay,mf_dlgbtn,
	mf_playgame_shift,mf_unlock,mf_fbconn,mf_fbpostresult,mf_link_g5,mf_link_dortador}

// One value per source that sounds.sss_by_snd maps: 60 in all, as stop_all and pause_snds count.
[Serializable]
public enum snd{
	sbubble_blow=0,sbubble_inflate,ssurprise,schaaw,schew,shrap,sdrop,sfinal,sflight_airline,sflight_simple,
	spull,spull1,spull2,sstart,stakle_cut,sflyout,sdead_by_spin,sdead_by_clock,sdead_by_elcity,
	snewspaper,szomboyashik,
	swin,sroom_ch,sroom_sel,sbutton,scount,scount1,scount2,shiscore,
	sbatut_jump,scan_hang0,scan_hang,scan_rotation,scancap_fall,scoin_get0,scoin_get1,scoin_get2,scoin_proyob,
	selcity_clock,selcity_fade,selcity_get,selcity_work,sgoodtrash_get,sspike_rotation,steleport_ation,steleport_ation1,stimer,
	sc_jelly_fill,sc_jelly_out,sc_refreg_close,sc_idea,sc_blink,sc_mouse_sorrw,sc_lick,sc_refreg_open,sc_thought,
	sc_look_up,sc_jump_down,sc_surprised,sc_step}

// Music tracks; smusic_off is the value past the last track, so asking for oggs_count stops the music.
[Serializable]
public enum snd_bg{smusic_0=0,smusic_0a=1,smusic_menu=2,oggs_count=3,smusic_off=oggs_count}

[Serializable]
public enum texv_type{tv_transparent=0}

// Touch states as control.tcond returns them: 0 none or lost, 1 began, 2 held or moved, 3 ended.
[Serializable]
public enum ttype{tbreak=0,tbegin=1,tmove=2,tend=3}

// Spaces of control.tpos.
[Serializable]
public enum POS_SPACE{SCREEN=0}
