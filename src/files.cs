/*
 * Loads a level's XML, either from bundled resources or, when is_use_ftp is set, by web request,
 * and builds the scene from it. load_level picks the room and level and chooses between the helper
 * variant (suffix h) and the plain file. It passes the text through lstr to apply_leveldata, which
 * resets the world and applies the info attributes to world and camera. apply_leveldata then
 * creates each obj through create_by_ac and adds either the help symbol or a three-coin panel.
 * Static flags carry helper state between calls, so once a helper exists, restarts of a level
 * alternate between the two variants.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml;
using System.IO;
using System.Globalization;

[System.Serializable]
public class files : MonoBehaviour
{

	[System.NonSerialized]
	public static bool is_use_ftp = false; // key 
	
	[System.NonSerialized]
	public static files s;
	
		
	public virtual void  Awake ()
	{
		s = this;
	}
	
	
	[System.NonSerialized]
	public static string level_path;
	[System.NonSerialized]
	public static string lstr,lhstr;
	
	[System.NonSerialized]
	public static bool is_tryhelper,is_tryhelper_loaded,is_helper_exist; // помочь
	[System.NonSerialized]
	public static int lst_lv=-1;
	[System.NonSerialized]
	public static int lst_rm=-1;
	
	public static void load_level() {
		
		// Room and level are zero-based here and are raised by one for file names.
		int rm0 = world.w.room ;// current number
		int lv0 = world.w.level ;

		// Room -1 marks a freemium level; world.freemium_rl gives its room in x and its level in
		// y.
		if(rm0 == -1) {
			Vector2 vr =  world.freemium_rl(lv0);
			rm0 = (int) vr.x;
			lv0 = (int) vr.y;
			
		}// load freemium lvl
		
				rm0 ++;
				lv0 ++;
		
		// On the same level, the helper is tried only when one exists and the last load was not
		// the helper. A new level always tries the helper first and forgets whether one existed.
		if(lst_lv == lv0 && lst_rm == rm0) {
			is_tryhelper = is_helper_exist && (!is_tryhelper_loaded); // это урвоень с помощью
			is_tryhelper_loaded = false; // помощь не загружана
		}
		else {
			is_helper_exist = false;
			is_tryhelper = true;
		}
		
		lst_lv = lv0;
		lst_rm = rm0;
		
		
		if(! is_use_ftp) {
		// Room 0, level 4 becomes room 1, level 5, giving the path Levels/room_1/Level_105, with h
		// appended for the helper.
		level_path = "Levels/room_"+rm0+"/Level_"+rm0+(lv0/10)+(lv0%10)+(is_tryhelper?"h":"");
		TextAsset ta = Resources.Load(level_path) as TextAsset;
		
		if(ta) {
			lstr = ta.text;
			apply_leveldata();
		} else {
			// A missing helper calls load_level again. Because it is the same level and
			// is_helper_exist is false, that call picks the plain file.
			if(is_tryhelper) {
				print ("no helper");
				load_level();
				return;
			}
			
		}
		
		}
		else { // utp
			// Menus stay off until getFeed finishes. The cached web data file is deleted first,
			// and the time-of-day query makes each request address differ.
			menus.all_off = true;
			string cch_path = Application.temporaryCachePath + "//com.dortador.trintakles//Cache.db";
			if(File.Exists(cch_path)) File.Delete(cch_path);
			
			level_path = "http://store.levels.example/trintakles/levels/Level_"+
				rm0 + (lv0/10)+(lv0%10)
			+(is_tryhelper?"h":"")+".xml";
			level_path = level_path +
				"?p=" + DateTime.Now.ToString("hh-mm-ss");
			s.StartCoroutine(s.getFeed(level_path)); 
			
		}
		
		
		print (level_path +" loading..."+ (is_tryhelper?"  helper":""));
		
		
		
		
	}//load_level
	
	
	// загрузка прошедшего уровня (с изменениями)
	public static void apply_reloaddata() {
		// Rebuilds only character, coin and finish objects from the last loaded text, after
		// entity.restart_clean.
		XmlDocument svl = new XmlDocument();
		svl.LoadXml(lstr);
		
		
		entity.restart_clean();
		XmlNodeList lst;
		// ==============   OBJlist =======
		lst = svl.GetElementsByTagName("obj");
		int tmn = lst.Count;
		
		for(int i=0;i<tmn;i++){
			XmlAttributeCollection ac = lst[i].Attributes;
			
			string des = ac["type"].Value;
			if(des=="character" || des=="coin"|| des=="finish") {
				create_by_ac(ac);
					
			}
			
		} 
		
		
		Resources.UnloadUnusedAssets();
		
		
	}//apply...
	
	
	
	
	
	
	// загружается когда пришли данные с сети
	public static void apply_leveldata() {
		
		
		// If a helper was the last thing loaded, this data is dropped and load_level runs again,
		// which for the same level selects the plain file.
		if(is_tryhelper_loaded) load_level();
		else {
		entity.clean();	// чистим все
		world.w.clean();
		world.w.cond = world_cond.statik;
		world.w.is_helpmode = is_tryhelper;	// режим подсказки
		
		if(!string.IsNullOrEmpty(lstr)) {
			print ("level data:"+lstr);
			XmlDocument svl = new XmlDocument();
			svl.LoadXml(lstr);
	
				
			
			XmlNodeList lst;
			// ======= info  =======
			lst = svl.GetElementsByTagName("info"); // инфо секции
		
			XmlAttributeCollection aci = null;
			if(lst.Count>0) {
				aci = lst[0].Attributes;		
			
				
				
				// Every info attribute is optional; one left out keeps whatever value it had
				// before.
				if(aci["wld_x"] != null)  world.w.lvl_dx =int.Parse(aci["wld_x"].Value);
				if(aci["wld_y"] != null)   world.w.lvl_dy =int.Parse( aci["wld_y"].Value);
				
				if(aci["br_l"] != null) world.w.br_l =float.Parse(aci["br_l"].Value, CultureInfo.InvariantCulture);
				if(aci["br_r"] != null) world.w.br_r =float.Parse(aci["br_r"].Value, CultureInfo.InvariantCulture);
				if(aci["br_b"] != null) world.w.br_b =float.Parse(aci["br_b"].Value, CultureInfo.InvariantCulture);
				if(aci["br_t"] != null) world.w.br_t =float.Parse(aci["br_t"].Value, CultureInfo.InvariantCulture);
				
				if(aci["ar_l"] != null)  camcontrol.ar_l =float.Parse(aci["ar_l"].Value, CultureInfo.InvariantCulture);
				if(aci["ar_r"] != null)   camcontrol.ar_r =float.Parse(aci["ar_r"].Value, CultureInfo.InvariantCulture);
				if(aci["ar_b"] != null) camcontrol.ar_b =float.Parse(aci["ar_b"].Value, CultureInfo.InvariantCulture);
				if(aci["ar_t"] != null) camcontrol.ar_t =float.Parse(aci["ar_t"].Value, CultureInfo.InvariantCulture);
				
				// ar1_l only acts as a switch: when present, ar1_b and ar1_t are read; otherwise
				// ar1 takes ar_b and ar_t.
				if(aci["ar1_l"] != null) {
					camcontrol.ar1 =new Vector4(0, float.Parse(aci["ar1_b"].Value, CultureInfo.InvariantCulture), 20, float.Parse(aci["ar1_t"].Value, CultureInfo.InvariantCulture));
					
				} else camcontrol.ar1 = new Vector4(0,camcontrol.ar_b,20,camcontrol.ar_t);
				
				// основное поле камеры
				camcontrol.brs1 = new Vector2(10,15);
	
	
			
				// Only the value 1 turns returning on; any other number turns it off.
				if(aci["ret_x"] != null) camcontrol.is_ret_x =( int.Parse( aci["ret_x"].Value) == 1);
				if(aci["ret_y"] != null) camcontrol.is_ret_y =( int.Parse( aci["ret_y"].Value) == 1);
	
			}
			
			// инициализация камеры
			camcontrol.prepare();
			// Camera setup comes after the info attributes it uses and before any object is
			// created.
			camcontrol.putatstart();
			
			
			
			
		
			// загрузка объектов согласно XML
			// ==============   OBJlist =======
			lst = svl.GetElementsByTagName("obj");
			int tmn = lst.Count;
			 
			for(int i=0;i<tmn;i++){
				XmlAttributeCollection ac = lst[i].Attributes;
				
				create_by_ac(ac);
			}
			
			// отсортируем немного
			entity.objs.Sort(entity.en_sort);
			
			
			
				
			// Runs after all objects exist and have been sorted.
			world.w.apply_prestart(); // запуск на старте
			
			//якорь 
			if(is_tryhelper) {
				// A loaded helper records that one exists and replaces the coin panel with the
				// help symbol; the plain level gets a three-coin panel instead.
				is_helper_exist = true;
				coin_place.delete();
				help_sym.Appear();
				
			}
			

			
			if(!is_tryhelper) coin_place.create(3);	// create coins
			
			// Kept so that the next load of the same level switches variant.
			is_tryhelper_loaded = is_tryhelper;
				
			menus.make_mainmenu();
			
			Resources.UnloadUnusedAssets();
		}
		else {
			Debug.Log("no level data");
			
		}
	}
	}//apply_leveldata
	
	
	
	public static void create_by_ac(XmlAttributeCollection ac) 
	{
		
		string des = ac["type"].Value;
						
		// px, py, sx and sy are required on every obj; numbers are written with a dot whatever the device language.
		Vector2 spos = new Vector2(float.Parse(ac["px"].Value, CultureInfo.InvariantCulture),float.Parse(ac["py"].Value, CultureInfo.InvariantCulture));
		Vector2 ssub= new Vector2(float.Parse(ac["sx"].Value, CultureInfo.InvariantCulture),float.Parse(ac["sy"].Value, CultureInfo.InvariantCulture));
		
		// create entity
		entity obj = entity.create(
										des,
									spos,
									ssub,
									ac
									);
	}
	
	// для перехода с уровня на уровень
	public static void level_clean() {
		
		
		// Stops the world, removes the coin panel, entities and object list, then silences all
		// sounds before the next level loads.
		world.w.clean();
		world.w.cond = world_cond.statik;	
		coin_place.delete();
		entity.clean();

		entity.objs.Clear();
		sounds.stop_all();
		
	}//clean
	
	// Folder of the game's own files (room progress), ending in "/".
	public static string GetDocumentsPath() {
		return Application.persistentDataPath + "/";
	}

	/// <summary>
	/// On error a missing helper falls back to the plain level, as the local files do; any other
	/// error gives the menus back.
	/// </summary>
	public virtual IEnumerator getFeed(string URL) { 
		WWW feed = new WWW(URL);
		yield return feed;
		if (feed.error != null) {
			print("ERROR: " + URL + ": " + feed.error);
			feed.Dispose();
			if(is_tryhelper) { is_helper_exist = false; load_level(); } else menus.all_off= false;
			yield break;
		}
		
		print ("SUCCESS: www download");
		
		
		
		// load level
		if(is_tryhelper) {
		// The helper variant is the level that apply_leveldata parses.
		lstr = lhstr = feed.text;
		
		apply_leveldata();	// загрузить данные уровня
		
		
		} else {
		lstr = feed.text;
		// The plain level waits for the hlp_php download to finish before it is applied.
		yield return s.StartCoroutine(
			hlp_php.w.getFeed("http://www.levels.example/hpl/hpl.php")
			);
		
		apply_leveldata();
		
		}

		// Menus come back only after the downloaded level has been applied.
		feed.Dispose();
		menus.all_off= false;
	}
	
	
	
	
	
	
}
