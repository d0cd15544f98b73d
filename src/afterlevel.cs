/*
 * Runs the level-complete screen. create() instantiates the afterlevel_place prefab under the GUI
 * root, stores it in the static w and calls init(). init() reports the level, lays out the
 * buttons, score labels and three candy icons, blanks every text and may offer a rating prompt.
 * Update() then plays a chain of countdown phases: a black fader fades out, the panel fades in,
 * the candies pop in one by one, the three point rows count up, the total swells in, and the
 * best-score stamp appears. Each phase sits in an else-if chain (the counting phases also wait for
 * is_idle), so it starts only after the previous one ends. A tap handled by touch_behaviour() sets
 * is_immediatef, which makes the remaining timers run out almost at once, and delete() tears the
 * screen down and clears w.
 */
using System;
using UnityEngine;


[System.Serializable]
public class afterlevel : MonoBehaviour
{
	/// <summary>
	/// The one live screen: set by create() and cleared by delete(); touch_behaviour() returns
	/// false and delete() does nothing while it is null.
	/// </summary>
	[NonSerialized]
	public static	afterlevel	w;
	/// <summary>
	/// Set true in init(); the first three phases of Update() advance only while it is true.
	/// </summary>
	[NonSerialized]
	public static	bool		is_active;

	public gbutton	gb_replay;
	public gbutton	gb_stats;
	public gbutton	gb_play;
	public gbutton	gb_ups;

	public mlabel	by_level_num,	by_level_lb;
	public mlabel	by_crystals_num,by_crystals_lb;
	public mlabel	by_time_num,	by_time_lb;
	public mlabel	total_num,		total_lb;
	public Vector3	by_level_num_pos,	by_level_lb_pos;
	public Vector3	by_crystals_num_pos,by_crystals_lb_pos;
	public Vector3	by_time_num_pos,	by_time_lb_pos;
	public Vector3	total_num_pos,	total_lb_pos;
	public atlas	atl_place;
	public atlas	atl_bestscore;
	public mlabel	atl_greats;

	public gbutton		gb_fbpost;
	public atlas		al_backg;
	public atlas		al_piala;

	public fin_trin		ju_obj;
	/// <summary>
	/// is_touch records a press that began inside the tap rectangle; is_immediatef, set on a
	/// matching release, makes Update() step 100 s per frame and blocks any new press.
	/// </summary>
	public bool			is_touch;
	public bool			is_immediatef;

	// coins anim
	public atlas[]		al_coins;
	/// <summary>
	/// Per-candy pop timer: -1 means idle, otherwise seconds since that candy appeared; ccnt is the
	/// number of candies (3) and coinsn how many were earned.
	/// </summary>
	public float[]		tm_coins;
	public int			ccnt;
	public int			coinsn;

	// other? anim
	public float		ant;
	public float		rot;

	// anim interholder

	public float		tm_fd0;

	/// <summary>
	/// Each of these holds the seconds left in its phase and is reloaded from the matching static
	/// duration in init().
	/// </summary>
	public float		tm_st0;
	public float		tm_st1;

	public float		tm_grts0;

	public float		tm_trs0;

	public float		tm_cns0;
	/// <summary>
	/// Counts 3 down to 0 and doubles as the index of the candy just revealed, so candies appear in
	/// the order 2, 1, 0.
	/// </summary>
	public int			tm_cns_ct;
	public static float	tm_fd0s		= 0.5f;
	public static float	tm_st0s		= 0.1f;			// for col = 1-> 0
	public static float	tm_st1s		= 0.01f;			// for col = 1-> 0
	public static float	tm_grts0s	= 0.3f;			// delay before greats showers
	public static float	tm_cns0s	= 0.2f;			// --1--1--1 colors of coins
	public static float	tm_trs0s	= 0.4f;

	public static float	tm_tms0s	= 0.8f;			// for PTS point counting
	public static float tm_tms1s	= 0.5f;			// set neskol points to show as sum(namber)
	public static float	tm_bst0s	= 0.7f;			// pause before best score will be shown
	public float		tm_tms0;
	public float		tm_tms1;
	public float		tm_bst0;
	/// <summary>
	/// 3, 2 and 1 select the level, candy and time rows in that order; 0 means counting is over.
	/// </summary>
	public int			tm_tms_ct;

	// save redundant "lb_text"-assingments
	public bool			tm_in;
	/// <summary>
	/// Countdown between tick sounds and the index (0 to 2) of the last tick sound played.
	/// </summary>
	public float		count_tm;
	public int			count_i;

	// low-lvl ops
	public static void	operate(
		int _op)
	{
		if (_op == 1)
		{
			if (!files.is_tryhelper_loaded)
				menus.make_final_menu();

			files.level_clean();
			sounds.play(snd.swin);
		}
		if (_op == 2)
		{
		}
	}

	/// <summary>
	/// The prefab sits at the local origin of control.w.gui_place; the component goes into w before
	/// init() lays it out, and the final clip is created last.
	/// </summary>
	public static void	create()
	{
		var go = (GameObject)UnityEngine.Object.Instantiate(
											Resources.Load("objs/afterlevel_place"));
		go.name = "afterlevel_place";
		go.transform.parent = control.w.gui_place;
		go.transform.localPosition = new Vector3(0,0,0);

		w = (afterlevel)go.GetComponent(typeof(afterlevel));
		w.init();
		clip_final.create();
	}

	/// <summary>
	/// al_backg is destroyed on its own before the screen object; w is set to null even when no
	/// screen exists, so a second call only clears it again.
	/// </summary>
	public static void	delete()
	{
		if (w)
		{
			if (w.al_backg)
				UnityEngine.Object.Destroy(w.al_backg.gameObject);

			UnityEngine.Object.Destroy(w.gameObject);
			clip_final.clear();
		}
		w = null;
	}

	/// <summary>
	/// Returns true when this screen consumes the input. Only points strictly inside x -10..10, y
	/// -8..15 count. With control.ml 1 inside, a press starts; 2 while pressed is consumed; 3
	/// inside while pressed sets is_immediatef.
	/// </summary>
	public static bool	touch_behaviour()
	{
		if (!w)
			return false;

		var	res = false;
		var	r = new Vector4(-10,-8, 10,15);
		var	ml = control.ml;
		var	mp = control.mp;

		if (ml == 1 && !w.is_touch && !w.is_immediatef)
		if (mp.x>r.x && mp.x<r.z && mp.y>r.y && mp.y<r.w)
		{
			w.is_touch = true;
			res = true;
		}
		if (ml == 2 && w.is_touch)
		{
			res = true;
		}
		if (ml == 3 && w.is_touch)
		if (mp.x>r.x && mp.x<r.z && mp.y>r.y && mp.y<r.w)
		{
			w.is_immediatef = true;
			res = true;
		}
		else w.is_touch = false;	// released outside: the next press starts again
		return res;
	}

	// iters
	public virtual void	init()
	{
		float	schl = world.g_xscl();

		ant = 0;

		// Room and level are 0-based in world.w and reported 1-based: room 0, level 4 gives
		// 'level_1_5'.
		xpromo.Report(
			"ce_levelcomplete('level_" +
			(world.w.room+1) + "_" + (world.w.level+1) +
			"')\n");

		is_active = true;
		sounds.play_bg(snd_bg.smusic_off, 1);
		gbutton.clear_buttons();

		var off = new Vector2(0,0);
		var offx= off.x + 3.4f; // центр между 2х и 3х кнопками.
		// With schl 1, offy is 2.8; as schl grows the row moves up toward 17.8.
		var offy= -15f/schl + 15 + 2.8f;
		// Buttons are 4.4 apart from x 3.4: replay 3.4, stats 7.8, next 12.2, rooms 16.6. In
		// freemium only the next button is made, and it is moved to x 10.
		var gap = 4.4f;

		if (!world.is_freemium)
		{
			// replay //
			gb_replay = gbutton.make_button(
				bcn_type.replay, menu_funcs.mf_restart, off, control.w.gui_place);
			gb_replay.transform.localPosition = new Vector3(offx + gap*0,	offy, -30);
			gb_replay.make_uplabel(world.string4key("lb_restart"));

			// stats //
			gb_stats = gbutton.make_button(
				bcn_type.stats, menu_funcs.mf_playroom, off, control.w.gui_place);
			gb_stats.transform.localPosition = new Vector3(offx + gap*1,	offy, -30);
			gb_stats.make_uplabel(world.string4key("lb_levels"));
		}

		// next //
		gb_play = gbutton.make_button(
			bcn_type.play, menu_funcs.mf_afterlevel_immed, off, control.w.gui_place);
		gb_play.transform.localPosition = new Vector3(offx + gap*2,	offy, -30);
		gb_play.make_uplabel(world.string4key("lb_next"));

		// rooms //
		if (!world.is_freemium)
		{
			gb_ups = gbutton.make_button(
				bcn_type.ups, menu_funcs.mf_selectroom, off, control.w.gui_place);
			gb_ups.transform.localPosition = new Vector3(offx + gap*3,	offy, -30);
			gb_ups.make_uplabel(world.string4key("lb_rooms"));
			if (world.ln == lang.es)
				gb_ups.lb_uplabel.transform.localPosition = new Vector3(-1, 2.2f,-0.1f);
		}
		else
		{
			gb_play.transform.localPosition = new Vector3(10, offy, -30);
		}


		// big backg /
		var	hzoom = 3.8f/schl;
		var	hupof = 0;

		this.transform.localPosition = new Vector3(0.42f, hzoom,0);

		// for big best score //
		var	place = (Vector2)atl_place.transform.localPosition;
		// The panel starts fully transparent for the fade-in; its local position, read just above,
		// is the origin every label and candy position is measured from.
		atl_place.SetColor(new Color(1,1,1,0));

		if (world.w.is_bestscore)
		{
			var	tun = texpack.tu_byname("best_score_" + world.l_str);
			// Falls back to the English stamp when the localized lookup gives index 0.
			if (tun.indx == 0)
				tun = texpack.tu_byname("best_score_en");
			atl_bestscore = atlas.create_single(
					this.transform, tun, new Vector2(1,1), new Vector2(0.5f,0.5f));
			atl_bestscore.SetColorizedShader();
			atl_bestscore.SetAlpha(0.7f);
			atl_bestscore.gameObject.name = "atl_bestscore";
			atl_bestscore.MulScale(0.65f);
		atl_bestscore.transform.localPosition = new Vector3(13.7f, 14.8f, -22);
		atl_bestscore.transform.eulerAngles = new Vector3(0,0,-22);
		}
		else
			atl_bestscore = null;

		// sf1 compresses the row heights; offx_bol and offx_pts shift labels and numbers right for
		// some languages, and offx_pts_lb shrinks labels to 0.8 for ja, zh and ko.
		var	sf1		= 0.953f;
		var offx_bol = 
			(world.ln == lang.ja ||
			 world.ln == lang.pt_BR ||
			 world.ln == lang.pt_PT)? 0.9f: 0;
		if (world.ln == lang.it)
			offx_bol = 1.2f;
		var	offx_pts =
			(world.ln == lang.it)? 0.4f: 0;
		var	offx_pts_lb =
			(world.ln == lang.ja ||
			 world.ln == lang.zh ||
			 world.ln == lang.ko)? 0.8f: 1;

		atl_greats.transform.localPosition = new Vector3(7.75f, -12.5f-hupof, -11);

		// Rows are 1.55 and 1.65 apart before scaling; course lifts every position except the
		// total number by 0.25.
		var	course = 0.25f;
		by_level_lb_pos		= new Vector3(11.8f-place.x+offx_bol,	20.9f*sf1-place.y-hupof+course,		-11);
		by_level_num_pos	= new Vector3(14.3f-place.x+offx_pts,	20.9f*sf1-place.y-hupof+course,		-11);
		by_crystals_lb_pos	= new Vector3(11.8f-place.x+offx_bol,	19.35f*sf1-place.y-hupof+course,	-11);
		by_crystals_num_pos	= new Vector3(14.3f-place.x+offx_pts,	19.35f*sf1-place.y-hupof+course,	-11);
		by_time_lb_pos		= new Vector3(11.8f-place.x+offx_bol,	17.7f*sf1-place.y-hupof+course,		-11);
		by_time_num_pos		= new Vector3(14.3f-place.x+offx_pts,	17.7f*sf1-place.y-hupof+course,		-11);
		total_lb_pos		= new Vector3(10-place.x,				15.5f*sf1-place.y-hupof+course,		-11);
		total_num_pos		= new Vector3(10-place.x,				13.2f*sf1-place.y-hupof,			-11);

		// Numbers get their final values before MakeBMFont(), then are blanked further down so
		// nothing shows until Update() counts them in.
		by_level_num.SetText(""+Mathf.Floor(world.w.pts_01));
		by_level_num.MakeBMFont();
		by_level_num.transform.localPosition = by_level_num_pos;
		world.t2ahueyte(by_level_num.transform);

		by_level_lb.MakeBMFont();
		if (by_level_lb.lb_exbf)
			((exPlane)by_level_lb.lb_exbf).anchor = exPlane.Anchor.MidRight;
		by_level_lb.transform.localPosition = by_level_lb_pos;
		world.t2ahueyte(by_level_lb.transform);

		by_crystals_num.SetText(""+Mathf.Floor(world.w.pts_02));
		by_crystals_num.MakeBMFont();
		by_crystals_num.transform.localPosition = by_crystals_num_pos;
		world.t2ahueyte(by_crystals_num.transform);

		by_crystals_lb.MakeBMFont();
		if (by_crystals_lb.lb_exbf)
			((exPlane)by_crystals_lb.lb_exbf).anchor = exPlane.Anchor.MidRight;
		by_crystals_lb.transform.localPosition = by_crystals_lb_pos;
		world.t2ahueyte(by_crystals_lb.transform);

		by_time_num.SetText(""+Mathf.Floor(world.w.pts_03));
		by_time_num.MakeBMFont();
		by_time_num.transform.localPosition = by_time_num_pos;
		world.t2ahueyte(by_time_num.transform);

		by_time_lb.MakeBMFont();
		if (by_time_lb.lb_exbf)
			((exPlane)by_time_lb.lb_exbf).anchor = exPlane.Anchor.MidRight;
		// Re-spaces the time label evenly below the other two: (2*19.35 - 20.9)*0.953 = 17.8*0.953
		// plus the shared offsets, about 0.1 above its number at 17.7*0.953.
		by_time_lb_pos.y = by_crystals_lb_pos.y*2-by_level_lb_pos.y;
		by_time_lb.transform.localPosition = by_time_lb_pos;
		world.t2ahueyte(by_time_lb.transform);

		total_num.SetText(""+Mathf.Floor(world.w.pts_04));
		total_num.transform.localPosition = total_num_pos;
		world.t2ahueyte(total_num.transform);

		total_lb.MakeBMFont();
		total_lb.transform.localPosition = total_lb_pos;
		world.t2ahueyte(total_lb.transform);

		var	acl = new Color(0.3254902f,
							0.18431373f,
							0, 1);

		by_level_num.SetColor(acl);
		by_level_lb.SetColor(acl);
		by_crystals_num.SetColor(acl);
		by_crystals_lb.SetColor(acl);
		by_time_num.SetColor(acl);
		by_time_lb.SetColor(acl);
		total_num.SetColor(acl);
		total_lb.SetColor(acl);

		var	lbs = 0.390625f;
			by_level_num.SetSize(lbs);
			by_level_lb.SetSize (lbs*offx_pts_lb);
			by_crystals_num.SetSize(lbs);
			by_crystals_lb.SetSize(lbs*offx_pts_lb);
			by_time_num.SetSize(lbs);
			by_time_lb.SetSize (lbs*offx_pts_lb);
			total_num.SetSize(lbs);
			total_lb.SetSize (0.42f);

		// for coins
		ccnt = 3;
		coinsn=world.w.coinsn;
		al_coins	= new atlas[ccnt];
		tm_coins	= new float[ccnt];

		for (var i=0; i<ccnt; i++)
		{
			// Earned candies take the highest indices: with coinsn 1 only index 2 passes ccnt-i-1
			// < coinsn, with coinsn 2 indices 1 and 2; earned ones show frame i of the candy
			// texture, the rest a training sprite.
			if (ccnt-i-1 < coinsn)
			{
				al_coins[i]	= atlas.create_single(this.atl_place.transform,
						texpack.tu_byname("candy_154x154"), new Vector2(3,1), new Vector2(0.5f,0.5f));
				al_coins[i].SetCadr(i);
			}
			else
				al_coins[i]	= atlas.create_single(this.atl_place.transform,
						texpack.tu_byname("candy_training_150x150"), new Vector2(1,1), new Vector2(0.5f,0.5f));
			al_coins[i].gameObject.name = "atl_coin_" + i;
			// Candies are 3.2 apart around x 10: index 0 at 6.8, 1 at 10, 2 at 13.2, all minus
			// place.x.
			al_coins[i].transform.localPosition = new Vector3(10-place.x+3.2f*(i-1),
													(24.2f)*sf1-place.y-hupof, -13);
			al_coins[i].SetVisible(false);
			tm_coins[i]= -1;
		}

		by_level_num.SetText("");
		by_level_lb.SetText("");
		by_crystals_num.SetText("");
		by_crystals_lb.SetText("");
		by_time_num.SetText("");
		by_time_lb.SetText("");
		total_num.SetText("");
		total_lb.SetText("");
		// Right-anchored labels end at their x, so longer texts extend to the left.
		by_level_lb.lb_mesh.anchor = TextAnchor.MiddleRight;
		by_crystals_lb.lb_mesh.anchor = TextAnchor.MiddleRight;
		by_time_lb.lb_mesh.anchor = TextAnchor.MiddleRight;
		if (atl_bestscore)
			atl_bestscore.SetVisible(false);
		atl_greats.SetText("");


		// The fader starts at z 60 as opaque black; the first phase of Update() fades it out.
		world.w.m_fader.localPosition = new Vector3(0,0,60); 
		world.w.m_fader.renderer.material.color  = new Color(0,0,0,1);

		tm_fd0 = tm_fd0s;

		tm_st0 = tm_st0s;
		tm_st1 = tm_st1s;

		tm_grts0 = tm_grts0s;
		tm_cns0 = tm_cns0s;
		tm_cns_ct = 3;
		tm_trs0 = 0;
		tm_tms0 = tm_tms0s;
		tm_tms_ct= 3;
		tm_tms1 = tm_tms1s;
		// A zero timer skips the best-score phase when no stamp was created.
		tm_bst0 = atl_bestscore? tm_bst0s: 0;

		count_tm = 0;
		count_i = 0;

		// Offered only while is_rated is 0 and only on finishing one of these three room/level
		// pairs.
		if (PlayerPrefs.GetInt("is_rated", 0) == 0)
		{
			var	is_good = false;
			if (world.w.room == -1 && world.w.level == 5) is_good = true;
			if (world.w.room ==  0 && world.w.level == 19) is_good = true;
			if (world.w.room ==  1 && world.w.level == 19) is_good = true;
			if (is_good)
			{
				print("show RateIt dialog");

				if (texpack.is_android)
				{
					// With several store flags set, the last matching line wins; ss selects the
					// store-specific string keys.
					string	ss = null;
					if (world.is_android) 	ss = "andrd";
					if (world.is_andr_amzn)	ss = "amazone";
					if (world.is_andr_nook)	ss = "nook";
					
					dialog.create(dlg.d_rateit,
						world.string4key("dlg_review_" + ss + "_btn_yes"),
						world.string4key("dlg_review_" + ss + "_btn_no"),
						world.string4key("dlg_review_" + ss + "_btn_dnknw"));
				}
				else
				{
					// Other platforms use the native dialog, whose answer arrives in
					// delegate_review().
					PluginMessageReciever.showDialog(
						world.string4key("dlg_review_capt"),
						world.string4key("dlg_review_text"),
						world.string4key("bt_later"),
						world.string4key("bt_reteit"),
						delegate_review);
				}
			}
		}

	}

// buttons-processing
	public virtual void delegate_review(int result)
	{
		// Answer 1 opens the store page for the current Android store, with NOOK going through the
		// plugin instead of a URL, and reports the URL.
		if (result == 1)
		{
			string url = null;
			if (world.is_android)
				url = "market://details?id=" 				+ world.app_id;
			if (world.is_andr_amzn)
				url = "http://www.amazon.com/gp/mas/dl/android?p=" + world.app_id;
			if (world.is_andr_nook)
				url = "nookapps://details?ean=0000000000000";
			
			if (world.is_andr_nook)
				PluginMessageReciever.s3eDSUtilsGotoNOOKShop("0000000000000");
			else
				Application.OpenURL(url);

			xpromo.Report(
				"sys('" + url + "')\n");
		}

		// is_rated is saved on answer 1, and on Android also on 0, so init() stops asking; any
		// other answer leaves the prompt to come back.
		if (result == 1 || (texpack.is_android && result == 0))
		{
			PlayerPrefs.SetInt("is_rated", 1);
			PlayerPrefs.Save();
		}
	}

	// iter
	public virtual void Update()
	{
		// Frame time divided by world.game_timescale; skip mode replaces it with 100 s.
		float	timem = Time.deltaTime/world.game_timescale;

		if (is_immediatef)
			timem = 100;

		var	ccit = 0;
		// is_idle stays true only when none of the first three phases ran this frame; the counting
		// phases below wait for it.
		var	is_idle = is_active;
		if (is_active && tm_fd0 > 0)
		{
			// The fade step is capped at 0.06 s, so even in skip mode the 0.5 s fade takes at
			// least 9 frames.
			if (timem > 0.06f) timem = 0.06f;

			tm_fd0-=timem;
			var	val= tm_fd0/tm_fd0s;

			world.w.m_fader.renderer.material.color  = new Color(0,0,0,val);
			if (tm_fd0 <= 0)
			{
				world.w.m_fader.transform.position = new Vector3(-555,-555,-557);
				world.w.m_fader.renderer.material.color  = new Color(0,0,0,0);
				tm_in = false;
			}
			is_idle = false;
		}
		else
		if (is_active && tm_st0 > 0)
		{
			// Alpha rises 0 to 1 over 0.1 s: with 0.05 s left, val is 0.5.
			tm_st0-=timem;
			var	val= 1.0f - tm_st0/tm_st0s;
			atl_place.SetColor(new Color(1,1,1,val));
			if (gb_fbpost)
				gb_fbpost.atl.SetColor(new Color(1,1,1,val));

			if (tm_st0 <= 0)
			{
				atl_place.SetColor(new Color(1,1,1,1));
				tm_in = false;
			}
			is_idle = false;
		}
		else
		if (is_active && tm_cns0 > 0)
		{
			tm_cns0-=timem;
			if (tm_cns0 <= 0)
			{
				tm_cns_ct--;
				if (tm_cns_ct != 0)
					tm_cns0 = tm_cns0s;
				al_coins[tm_cns_ct].SetVisible(true);
				tm_coins[tm_cns_ct] = 0;
				// coinsn > 2 - index tells whether the candy just shown was earned; with coinsn 2,
				// indices 2 and 1 spark and play get sounds, while index 0 plays the plain count
				// sound.
				if (coinsn > 2-tm_cns_ct)
				{
					menus.spark_at(al_coins[tm_cns_ct].transform.position);

					ccit = 2-tm_cns_ct;	// the first earned candy, the second, the third
					switch (ccit)
					{
					case 0:
						sounds.play(snd.scoin_get0);
						break;
					case 1:
						sounds.play(snd.scoin_get1);
						break;
					case 2:
						sounds.play(snd.scoin_get2);
						break;
					}
				}
				else
				{
					sounds.play(snd.scount);
				}

				tm_in = false;
			}
			is_idle = false;
		}

		for (var i=0; i<ccnt; i++)
		if (tm_coins[i] >= 0)
		{
			tm_coins[i]+= timem;

			// Pop over 0.23 s: scale rises linearly to 1.1 by 80% (0.184 s), then eases back to 1
			// and the timer parks at -1; at 0.092 s, 0.4*1.1/0.8 = 0.55.
			var	sce=	tm_coins[i]/0.23f;
			var	pos = 0.8f;
			var	eff = 1.1f;
			if (sce < pos)
				sce *= eff/pos;
			else
			if (sce < 1)
				sce = 1 + (eff-1)*(1-sce)/(1-pos);
			else
			if (sce >= 1)
			{
				sce = 1;
				tm_coins[i] = -1;
			}
			
			al_coins[i].transform.localScale = new Vector3(sce,sce,sce);
			
		}

		if (is_idle && tm_tms0 > 0)
		{
			tm_tms0-=timem;

			// val is progress 0 to 1 over 0.8 s; cbl bumps the number's scale to 1.32 at val 0.9
			// and back to 1, e.g. val 0.95 gives 1 + 0.05*3.2 = 1.16.
			var	val= 1f - tm_tms0/tm_tms0s;
			var	cck = 0;
			var	cbl = 1f;
			if (val > 0.8f && val < 0.9f)
				cbl+= (val - 0.8f)*3.2f;
			else
				if (val >= 0.9f)
					cbl+= (1f - val)*3.2f;

			// On a row's first frame (tm_in false) only its label is written; later frames show
			// floor(val*points).
			switch (tm_tms_ct)
			{
			case 3:
				if (!tm_in)
				{
					by_level_lb.SetText(world.string4key("lb_level_pts"));
					tm_in = true;
				}
				else
				{
					cck = (int)Mathf.Floor(val*world.w.pts_01);
					by_level_num.SetText(""+cck);
					by_level_num.transform.localScale = new Vector3(cbl,cbl,1);
				}
				break;
			case 2:
				if (!tm_in)
				{
					by_crystals_lb.SetText(world.string4key("lb_candy_pts"));
					tm_in = true;
				}
				else
				{
					cck = (int)Mathf.Floor(val*world.w.pts_02);
					by_crystals_num.SetText(""+cck);
					by_crystals_num.transform.localScale = new Vector3(cbl,cbl,1);
				}
				break;
			case 1:
				if (!tm_in)
				{
					by_time_lb.SetText(world.string4key("lb_time_pts"));
					tm_in = true;
				}
				else
				{
					cck = (int)Mathf.Floor(val*world.w.pts_03);
					by_time_num.SetText(""+cck);
					by_time_num.transform.localScale = new Vector3(cbl,cbl,1);
				}
				break;
			}

			// While a non-zero value counts up, a tick plays every 0.11 s, cycling through three
			// count sounds.
			if (cck > 0)
			{
				count_tm -= timem;
				if (count_tm < 0)
				{
					count_tm = 0.11f;
					count_i = (count_i + 1)%3;
					switch (count_i)
					{
					case 0:
						sounds.play(snd.scount);
						break;
					case 1:
						sounds.play(snd.scount1);
						break;
					case 2:
						sounds.play(snd.scount2);
						break;
					}
				}
			}

			// At a row's end its exact value and normal scale come back with a spark; the next row
			// restarts the 0.8 s timer, and after the last tm_tms0 stays at or below 0 so the
			// total phase takes over.
			if (tm_tms0 <= 0)
			{
				var	vok = new Vector3(0,0,0);

				switch (tm_tms_ct)
				{
				case 3:
					by_level_num.SetText(""+Mathf.Floor(world.w.pts_01));
					vok = by_level_num.transform.position;
					by_level_num.transform.localScale = new Vector3(1,1,1);
					break;
				case 2:
					by_crystals_num.SetText(""+Mathf.Floor(world.w.pts_02));
					vok = by_crystals_num.transform.position;
					by_crystals_num.transform.localScale = new Vector3(1,1,1);
					break;
				case 1:
					by_time_num.SetText(""+Mathf.Floor(world.w.pts_03));
					vok = by_time_num.transform.position;
					by_time_num.transform.localScale = new Vector3(1,1,1);
					break;
				}

				menus.spark_at(vok);

				tm_tms_ct--;
				if (tm_tms_ct != 0)
					tm_tms0=tm_tms0s;
				tm_in = false;
			}
		}
		else
		if (is_idle && tm_tms1 > 0)
		{
			tm_tms1-=timem;
			// sc runs 0 to 1.12 over the first 90% of 0.5 s, then back to 1; at 45% progress sc =
			// 0.45/0.9*1.12 = 0.56.
			var	sc = 1f - tm_tms1/tm_tms1s;
			var	step = 0.9f;
			var	effec = 0.12f;
			if (sc < step)
				sc = sc/step*(1f+effec);
			else
				sc = 1f + (1f - (sc-step)/(1f-step))*effec;

			if (!tm_in)
			{
				total_lb.SetText(world.string4key("lb_total_pts"));
				total_num.SetText(""+Mathf.Floor(world.w.pts_04));
				tm_in = true;
			}

			// Both texts scale about the midpoint of their x values; since init() puts both at 10
			// - place.x, they keep that x while growing.
			var	shx = (total_num_pos.x+total_lb_pos.x)*0.5f;
			
			total_lb.transform.localScale = new Vector3(sc,sc,1);
			total_lb.transform.localPosition = new Vector3(
					shx + sc*(total_lb_pos.x - shx),
					total_lb_pos.y,
					total_lb_pos.z);

			total_num.transform.localPosition = new Vector3(
					shx + sc*(total_num_pos.x - shx),
					total_num_pos.y,
					total_num_pos.z);
			total_num.transform.localScale = new Vector3(sc,sc,1);

			if (tm_tms1 <= 0)
			{
				total_lb.transform.localScale = new Vector3(1,1,1);
				total_lb.transform.localPosition = total_lb_pos;
				world.t2ahueyte(total_lb.transform);
				total_num.transform.localScale = new Vector3(1,1,1);
				total_num.transform.localPosition = total_num_pos;
				menus.spark_at(total_num.transform.position);

				tm_in = true;
				// From here the next button runs mf_skip instead of mf_afterlevel_immed.
				gb_play.bcn_func = menu_funcs.mf_skip;
				sounds.play(snd.shiscore);
			}
		}
		else
		if (is_idle && tm_bst0 > 0)
		{
			tm_bst0-=timem;
			if (tm_bst0 <= 0)
			{
				// Reached only when a stamp exists, because tm_bst0 starts at 0 otherwise.
				atl_bestscore.SetVisible(true);
				sounds.play(snd.shiscore);
			}
		}
	}
	public virtual void Main()
	{
	}
}
