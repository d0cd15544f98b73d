using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using Xunit;

// Playing: the first free level (Levels/room_1/Level_101: walls in a zigzag, three candies, a spike, the finish at the top)
// driven from the start menu with the person's touches; the other free levels picked from the level select in the open-levels mode. Screen points: level (x, y) is (320+32(x-10), 480+32y) while the camera is at its start. The full version is bought through the upsell (full).
public class playing_tests
{
	// Start menu, first Play, the intro clip skipped with Escape; the level's helper file plays first.
	const string to_helper = "wait 1\ntap 320 480\nwait 4\ntap 320 597\nwait 1\nkey Escape\nwait 0.1";
	// The same with the open-levels mode (a 5 s hold in the options' top-left corner) turned on first; Escape ends the helper.
	const string open_levels = "wait 1\ntap 320 480\nwait 4\ntap 320 513\nwait 1\ndown 80 848\nwait 5.3\nup 80 848\ntap 124 96\nwait 1\ntap 320 597\nwait 1\nkey Escape\nwait 0.5\nkey Escape";
	// The creature at (10,-11): a tentacle pulled up to the wall at (10,-8) takes hold.
	const string hook_first = "down 320 128\nmove 320 160\nmove 320 190\nmove 320 220\nwait 0.5\nup 320 224\nwait 1.5";
	// From there up the zigzag of walls to the finish, past the three candies.
	internal const string to_finish = hook_first +
		"\ndown 320 160\nmove 340 200\nmove 400 260\nmove 448 320\nwait 0.6\nup 448 320\nwait 1" +
		"\ndown 387 258\nmove 360 300\nmove 330 380\nmove 320 416\nwait 0.6\nup 320 416\nwait 1" +
		"\ndown 358 320\nmove 400 400\nmove 440 480\nmove 448 512\nwait 0.6\nup 448 512\nwait 1" +
		"\ndown 413 409\nmove 380 480\nmove 340 560\nmove 320 608\nwait 0.6\nup 320 608\nwait 1" +
		"\ndown 347 523\nmove 380 600\nmove 430 680\nmove 448 704\nwait 0.6\nup 448 704\nwait 1" +
		"\ndown 415 620\nmove 400 680\nmove 360 760\nmove 320 800\nwait 0.6\nup 320 800\nwait 1.5" +
		"\ndown 357 702\nmove 370 760\nmove 384 832\nwait 1\nup 384 832";
	// Hanging from the first wall, a tentacle pulled to the screen's bottom drags the creature under the level's bottom border.
	const string fall_out = hook_first + "\ndown 320 144\nmove 320 100\nmove 320 50\nmove 330 1\nwait 0.6\nup 330 1";

	// A game at its first start, the statics an earlier test changed set back as a new process has them.
	internal static run fresh(string package = null)
	{
		run game = new run(package);
		clip_start.is_played = false; help_sym.is_exist = false; world.is_freemium = true;
		files.lst_lv = files.lst_rm = -1; files.is_tryhelper_loaded = files.is_helper_exist = false;
		return game;
	}
	// Runs to the level proper (its helper done); returns all that was printed meanwhile.
	internal static string to_level(run game, string said = null)
	{
		if (said == null) said = game.does(to_helper);
		for (int i = 0; i < 300 && !said.Contains("Levels/room_1/Level_101 loading"); i++) said += game.does("wait 0.1");
		return said;
	}
	// The full version bought as a person buys it (the test's own billing set paid), then Play, the first room, its first level, the intro clip skipped.
	static string full(run game)
	{
		game.does("wait 1\ntap 320 480\nwait 4");
		Device.set_paid_for_test(true);
		return game.does("tap 320 682\nwait 1\ntap 120 890\nwait 1\nanswer ok\ntap 320 637\nwait 2\ntap 320 500\nwait 2\ntap 72 844\nwait 1\nkey Escape\nwait 0.1");
	}
	// Pause, levels, a level of the free room picked at a screen point; its helper, if any, ended with Escape; the objects grown in.
	static string pick(run game, string at)
	{
		string said = game.does("wait 2\ntap 60 902\ntap 531 128\nwait 1\ntap " + at + "\nwait 1");
		return said + game.does((said.Contains("h loading") ? "key Escape\n" : "") + "wait 5");
	}

	// Drags from the creature to each hold in turn (level points), where they show on screen, as a person would.
	static string climb(run game, params float[] holds)
	{
		string said = "";
		for (int i = 0; i < holds.Length; i += 2)
		{
			Vector3 c = camcontrol.gcam.WorldToScreenPoint(trintakle.w.transform.position), h = camcontrol.gcam.WorldToScreenPoint(new Vector3(holds[i], holds[i + 1], 0));
			said += game.does(string.Format(System.Globalization.CultureInfo.InvariantCulture, "down {0} {1}\nmove {2} {3}\nmove {4} {5}\nwait 0.6\nup {4} {5}\nwait 1", c.x, c.y, (c.x + h.x) / 2, (c.y + h.y) / 2, h.x, h.y));
		}
		return said;
	}

	[Fact]
	public void level_loads_with_camera_grows_in_and_shows_its_number()
	{
		using (run game = fresh())
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");	// a device whose numbers take a comma: the level's dots still read as dots
			try { to_level(game); } finally { CultureInfo.CurrentCulture = culture; }
			string said = game.does("tap 320 128\nscreen");	// a touch while the objects grow in: nothing moves
			Assert.Contains("spike at (256, 230)", said);
			Assert.Equal(world_cond.pre_play, world.w.cond);
			Assert.Contains("finish at (384, 832) hidden", said);
			Assert.Contains("character at (320, 128)\n", said);
			Assert.Equal(new Vector3(10, 0, 0), camcontrol.gcam.transform.position);
			Assert.Equal(15, camcontrol.ar_t);
			said = game.does("wait 2\nscreen");
			Assert.Equal(world_cond.play, world.w.cond);
			Assert.Contains("wall at (320, 224)\n", said);
			Assert.Contains("finish at (384, 832)\n", said);
			Assert.Equal("0 - 1", level_num.w.lv_l.stext);
		}
		using (run game = fresh())
		try
		{
			files.is_use_ftp = true;	// the levels from the level server, here unreachable: the helper, then the level, then the menus back
			string said = game.does(to_helper);
			for (Stopwatch t = Stopwatch.StartNew(); !said.Contains("ERROR: http://store.levels.example/trintakles/levels/Level_101.xml") && t.ElapsedMilliseconds < 30000; Thread.Sleep(10)) said += game.does("wait 0.1");	// requests take real time
			Assert.Contains("ERROR: http://store.levels.example/trintakles/levels/Level_101h.xml", said);
			Assert.False(menus.all_off);
		}
		finally { files.is_use_ftp = menus.all_off = false; }
	}

	[Fact]
	public void tentacles_take_hold_and_pull_the_creature_and_the_camera_follows()
	{
		using (run game = fresh())
		try
		{
			to_level(game, game.does(open_levels));
			Assert.Contains("Levels/room_0/Level_003 loading", pick(game, "240 710"));	// the first walls as in Level_101, then up to y 22
			game.does("down 500 500\nmove 520 520");	// away from the creature: a slide trace, no tentacle
			Assert.True(control.w.slidetrace.d_cnt > 1);
			game.does("up 520 520\nwait 1");
			Assert.True(trintakle.w.rigidbody.isKinematic && trintakle.w.jt_conn_cnt == 0);
			Assert.Contains("tlprt loop break", game.does(hook_first));
			Assert.Equal(1, trintakle.w.jt_conn_cnt);
			Assert.False(trintakle.w.rigidbody.isKinematic);
			game.does("down 320 160\nmove 340 200\nmove 400 260\nmove 448 320\nwait 0.6\nup 448 320\nwait 1");
			Assert.Equal(2, trintakle.w.jt_conn_cnt);
			Assert.True(trintakle.w.transform.position.y > -8);	// pulled up between the two walls
			Assert.Equal(new Vector3(10, 0, 0), camcontrol.gcam.transform.position);
			int a = to_finish.IndexOf("\ndown 387");
			game.does(to_finish.Substring(a, to_finish.IndexOf("\ndown 415") - a));	// three walls higher
			float y = camcontrol.gcam.transform.position.y;
			Assert.True(y > 4 && Mathf.Abs(y - trintakle.w.transform.position.y) < 1);
		}
		finally { world.is_cheat_levelopen = false; }	// a static: the next process starts without the open-levels mode
	}

	[Fact]
	public void candies_count_the_spike_and_the_border_kill_and_the_level_restarts_and_other_objects_act()
	{
		using (run game = fresh())
		try
		{
			to_level(game, game.does(open_levels));
			game.does("wait 2\n" + hook_first + "\ndown 320 150\nmove 260 170\nmove 200 192\nwait 0.6\nup 200 192");
			Assert.Equal(world_cond.pre_restart, world.w.cond);	// pulled onto the spike at (8,-7.8)
			Assert.False(trintakle.w.is_alive);
			game.does("wait 2.5");
			Assert.Equal(world_cond.play, world.w.cond);
			Assert.Equal(new Vector2(10, -11), (Vector2)trintakle.w.transform.position);
			game.does(fall_out);
			Assert.Equal(world_cond.pre_restart, world.w.cond);
			game.does("wait 1");
			Assert.True(trintakle.w.is_alive);
			string said = game.does(to_finish.Substring(0, to_finish.IndexOf("\ndown 415")));
			Assert.Contains("coin snd 3", said);
			Assert.Equal(3, world.w.coinsn);
			Assert.Equal(3, coin_place.w.ac_cnt);
			Vector2 slot = coin_place.w.al_coins[2].transform.position - coin_place.w.transform.position;	// where a candy flies to: the slot, from the view's corner
			Assert.Equal(slot + new Vector2(10, 15 / world.xscl), coin_place.place4(2) - (Vector2)camcontrol.gcam.transform.position);
			Assert.Contains("Level_102 loading", pick(game, "240 844"));	// a trampoline under the creature
			Assert.Contains("batut j vel", game.does(fall_out + "\nwait 0.6"));
			Assert.True(trintakle.w.is_alive && trintakle.w.transform.position.y > -8);	// thrown up, not out
			Assert.Contains("Level_103 loading", pick(game, "408 844"));	// a portal under the creature, its pair at (16,-14.5)
			string cut = hook_first + "\ndown 250 190\nmove 300 190\nmove 350 190\nmove 390 190\nup 390 190";	// a swipe across the tentacle
			Assert.Contains("tlprt loop break: 1", game.does(cut + "\nwait 2"));
			Assert.Equal(16, trintakle.w.transform.position.x, 1);
			Assert.Contains("tlprt loop increase: 4", game.does("wait 8"));	// it falls back into the portal it came out of, and so on
			Assert.True(!trintakle.w.is_alive && world.w.cond == world_cond.pre_restart);	// the fourth pass kills
			game.does("wait 3");
			Assert.Contains("Level_104 loading", pick(game, "575 844"));	// electricity left of the first wall
			Assert.Equal(1, System.Linq.Enumerable.First(System.Linq.Enumerable.OfType<elcity>(entity.objs)).transform.position.z);	// behind the creature
			game.does(hook_first + "\ndown 320 144\nmove 280 160\nmove 220 190\nmove 150 205\nwait 0.6");
			Assert.True(!trintakle.w.is_alive && sounds.sss_by_snd(snd.sdead_by_elcity).isPlaying);
			game.does("wait 3");
			Assert.Contains("room_0/Level_002 loading", pick(game, "72 710"));	// a clock right of it
			game.does(hook_first + "\ndown 320 144\nmove 400 140\nmove 480 150\nmove 600 120\nwait 1");
			Assert.True(!trintakle.w.is_alive && sounds.sss_by_snd(snd.sdead_by_clock).isPlaying);
			game.does("wait 3");
		}
		finally { world.is_cheat_levelopen = false; }	// a static: the next process starts without the open-levels mode
	}

	[Fact]
	public void finish_shows_results_keeps_progress_and_its_buttons_act()
	{
		using (run game = fresh())
		{
			to_level(game);
			string said = game.does("wait 2\n" + to_finish + "\nwait 1\ntap 600 150\nwait 0.5\nscreen");	// a touch off the plate changes nothing
			Assert.Contains("finish take", said);
			Assert.Contains("button mf_afterlevel_immed", said);
			said = game.does("tap 480 600\nwait 0.5\nscreen");	// one on the plate counts the rows up at once
			Assert.Contains("label \"3000\"", said);
			Assert.Contains("label \"Total\"", said);
			Assert.Contains("label \"" + world.w.pts_04 + "\"", said);
			Assert.True(world.w.is_bestscore && afterlevel.w.atl_bestscore.visible);
			Assert.Contains("button mf_skip active at (320, 89)", said);
			Assert.DoesNotContain("mf_restart", said);	// the free version: only next
			Assert.Contains("Levels/room_1/Level_102h loading", game.does("tap 320 89\nwait 1"));
			player.start(game.dir);
			Assert.True(info_room.lv_info(-1, 0).is_completed && info_room.lv_info(-1, 0).star_cnt == 3 && info_room.lv_info(-1, 1).is_opened);
			Assert.False(info_room.lv_info(-1, 2).is_opened);
			Assert.True(info_room.lv_info(-1, 0).l_time > 0);	// its time kept
		}
		using (run game = fresh())
		try
		{
			to_level(game, full(game));
			string said = game.does("wait 2\n" + to_finish + "\nwait 5\nscreen");
			Assert.Contains("button mf_skip active at (390, 89)", said);
			Assert.Contains("Level_101h loading...  helper", game.does("tap 108 89\nwait 1"));	// replay: its helper first
			to_level(game, game.does("key Escape"));
			said = game.does("wait 2\n" + to_finish + "\nwait 5\ntap 249 89\nwait 1\nscreen");	// levels
			Assert.Contains("button mf_level active at (240, 844)", said);
			to_level(game, game.does("tap 72 844\nwait 1\nkey Escape"));
			said = game.does("wait 2\n" + to_finish + "\nwait 5\ntap 531 89\nwait 2\ndown 500 480\nmove 400 480\nmove 200 480\nup 200 480\nwait 2\nscreen");
			Assert.Contains("label \"Chocolate\"", said);	// rooms, then a swipe to the next room: its candies count
			Assert.Contains("label \"3 / 54\"", said);
		}
		finally { world.is_freemium = true; }
	}

	[Fact]
	public void pause_menu_stops_time_and_restart_and_skip_act()
	{
		using (run game = fresh())
		{
			to_level(game);
			string said = game.does("wait 2\n" + hook_first + "\ntap 60 902\nscreen");
			Assert.Contains("button mf_main_menu active at (108, 128)", said);
			Assert.Contains("button mf_playroom active at (531, 128)", said);
			Assert.DoesNotContain("mf_skip", said);
			Assert.Equal(0, Time.timeScale);
			Vector3 p = trintakle.w.transform.position;
			game.does("wait 1");
			Assert.Equal(p, trintakle.w.transform.position);
			game.does("key Escape");
			Assert.False(menus.is_show);
			Assert.Equal(1.5f, Time.timeScale);
			said = game.does("key Escape\nwait 0.3\ntap 320 128\nwait 1");
			Assert.Contains("Levels/room_1/Level_101h loading...  helper", said);
		}
		using (run game = fresh())
		try
		{
			to_level(game, full(game));
			Assert.Contains("button mf_skip active at (390, 128)", game.does("wait 2\ntap 60 902\nscreen"));
			Assert.Contains("Levels/room_1/Level_102h loading", game.does("tap 390 128\nwait 1"));
			Assert.True(info_room.lv_info(0, 0).is_completed && info_room.lv_info(0, 1).is_opened);
		}
		finally { world.is_freemium = true; }
	}

	[Fact]
	public void helper_plays_first_then_the_level_proper()
	{
		using (run game = fresh())
		{
			string said = game.does(to_helper + "\ntap 320 128\nwait 0.5");	// a touch in the helper: the helper plays on
			Assert.Contains("Levels/room_1/Level_101h loading...  helper", said);
			Assert.True(world.w.is_helpmode && help_sym.is_exist);
			said = to_level(game, said);
			Assert.Contains("finish take", said.Remove(said.IndexOf("finish helper")));	// the demonstration's creature reaches the finish
			Assert.False(world.w.is_helpmode || help_sym.is_exist);
			said = game.does("wait 2\ntap 60 902\ntap 320 128\nwait 0.5\nkey Escape\nwait 1.5");
			Assert.Contains("load helper", said);	// restart brings the helper back; Escape in it ends it at once
			Assert.Contains("finish helper", said);
			Assert.Contains("Levels/room_1/Level_101 loading", said);
		}
	}

	[Fact]
	public void last_free_level_leads_to_the_room_select_with_the_final_clip()
	{
		using (run game = fresh())
		try
		{
			to_level(game, game.does(open_levels));
			Assert.Contains("Levels/room_0/Level_003 loading", pick(game, "240 710"));	// the sixth free level, taller than a screen
			info_room.lv_info(-1, 5).l_score = 99999;	// as if played before, better
			string said = climb(game, 10, -8, 14, -5, 10, -2, 14, 1, 10, 4, 14, 7, 10, 10, 14, 13, 10, 16, 14, 19, 10, 22, 12, 23);
			Assert.Contains("finish take", said);
			Assert.False(world.w.is_bestscore);
			// the review dialog first: its rate button opens the store, and Next is back in its place
			said += game.does("wait 1\ntap 320 656\nwait 1\nscreen");
			Assert.Contains("OpenURL: market://details?id=com.example.jelly.free", said);
			Assert.Contains("button mf_afterlevel_immed active at (320, 89)", said);
			said += game.does("tap 320 89\nwait 5\ntap 320 89\nwait 2\nscreen");
			Assert.Contains("start clip_final", said);
			Assert.Contains("finish clip_final", said);
			Assert.Contains("room: 0", said);	// the room select moved the first room in and opened it at its fifth level
			Assert.Contains("button mf_level active at (72, 710)", said);
			Assert.DoesNotContain("at (72, 844)", said);
			Assert.Equal(0, world.w.room);
		}
		finally { world.is_cheat_levelopen = false; }
	}

	[Fact]
	public void achievements_count_on_amazon_only_and_options_open_them()
	{
		using (run game = fresh("com.example.jelly.amzn"))
		try
		{
			to_level(game, game.does(open_levels));
			string said = game.does("wait 2\n" + fall_out);
			Assert.Contains("GameCircle: achievement looser at 2%", said);
			Assert.Equal(1, PlayerPrefs.GetInt("ache_Looser_cnt"));
			pick(game, "575 844");	// Level_104: onto the electricity, then a hop: a tentacle pulled into the air and let go
			said = game.does(hook_first + "\ndown 320 144\nmove 280 160\nmove 220 190\nmove 150 205\nwait 3.6");
			Assert.Contains("GameCircle: achievement electroshockfan at 2%", said);
			PlayerPrefs.SetInt("ache_Good_Jelly_drifter_cnt", 49);	// 49 hops before: this one reaches the threshold
			said = game.does(hook_first + "\ndown 330 128\nmove 400 128\nmove 460 110\nmove 500 100\nwait 0.6\nup 500 100\nwait 1");
			Assert.Contains("GameCircle: achievement goodjellydrifter at 100%", said);
			Assert.Contains("GameCircle: achievement excellentjellydrifter at 1%", said);
			Assert.Equal(1, PlayerPrefs.GetInt("ache_Good_Jelly_drifter"));
			for (int l = 1; l < 20; l++) { info_room.lv_info(0, l).is_completed = true; info_room.lv_info(0, l).star_cnt = 3; }	// as if the rest were done
			pick(game, "72 844");
			said = game.does(to_finish);
			Assert.Contains("GameCircle: score " + info_room.score_inroom(0) + " on grnjlcakesamzn", said);
			Assert.Contains("GameCircle: achievement goodjelly at 100%", said);	// 50 stars or more
			Assert.Contains("GameCircle: achievement cakeslevels at 100%", said);	// the room done
			acheivement.leaderboard_result(1, 5);
			Assert.Contains("GameCircle: score 5 on grnjlchocolateamzn", game.printed);	// the second room's board
			player.start(game.dir);
			said = game.does("wait 1\ntap 320 480\nwait 4\ntap 320 513\nwait 1\ntap 320 556\nwait 1\ntap 320 485\nwait 1");
			Assert.Contains("GameCircle achievements:\n  looser 2%", said);
			Assert.Contains("GameCircle leaderboards:\n  grnjlcakesamzn", said);
		}
		finally { world.is_cheat_levelopen = false; }
		using (run game = fresh("com.example.jelly.free"))
		{
			to_level(game);
			Assert.DoesNotContain("ache_Looser", game.does("wait 2\n" + fall_out));
			Assert.Equal(world_cond.pre_restart, world.w.cond);
			Assert.Equal(0, PlayerPrefs.GetInt("ache_Looser_cnt"));
		}
	}
}
