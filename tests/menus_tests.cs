using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class menus_tests
{
	const string to_menu = "wait 1\ntap 320 480\nwait 4\n";

	// The logo screen, its landing page closed by a touch, the game scene, the studio logo, then the start menu with its music.
	[Fact]
	public void start_reaches_the_start_menu()
	{
		using (run game = new run())
		{
			sounds.snd_bg_cur = snd_bg.smusic_off;	// as in a fresh process: no music yet
			string said = game.does("wait 1\ntap 320 480\nwait 4\nscreen");
			Assert.Contains("stop landing.", said);
			Assert.Contains("load game scene", said);
			Assert.Contains("start splscr", said);
			Assert.Contains("lang:en", said);
			Assert.Contains("button mf_playgame_shift \"Play\" active", said);
			Assert.Contains("button mf_options \"Help & options\" active", said);
			Assert.Contains("button mf_unlock \"Unlock full game\" active", said);
			Assert.True(sounds.snd_bg_cur == snd_bg.smusic_menu && sounds.w.smusic_menu.isPlaying);
		}
	}

	// A touch away from the buttons does nothing; Unlock opens the upsell (Escape closes it); share reacts;
	// the very first Play starts the first free level, the next start's Play opens the room select: the first room is
	// locked (a tap does nothing), the free room left of it is open and holds the six free levels.
	[Fact]
	public void start_menu_buttons_act()
	{
		using (run game = new run())
		{
			string said = game.does(to_menu + "tap 600 900\nwait 1\nscreen");
			Assert.Contains("button mf_playgame_shift \"Play\" active", said);
			said = game.does("tap 320 682\nwait 1\nscreen");
			Assert.Contains("inited UIUpsellScreen", said);
			Assert.Contains("button mf_playgame_shift \"Play\" inactive", said);
			said = game.does("key Escape\nwait 1\ntap 94 33\nwait 1");
			Assert.Contains("apcel skrin butten: close", said);
			Assert.Contains("try connect...", said);
			Assert.Contains("play free start", game.does("tap 320 597\nwait 1"));
			player.start(game.dir);
			said = game.does(to_menu + "tap 320 597\nwait 2\nscreen");
			Assert.DoesNotContain("play free start", said);
			Assert.Contains("label \"Cakes\"", said);
			said = game.does("tap 320 500\nwait 2\nscreen\ntap 60 480\nwait 2\nscreen");
			Assert.Contains("button mf_selroom_back active", said);
			Assert.DoesNotContain("to ghost", said);
			Assert.Contains("label \"Porridge\"", said);
			said = game.does("tap 320 500\nwait 3\nscreen");
			Assert.Equal(6, Regex.Matches(said, "button mf_level").Count);
			Assert.Contains("button mf_level active at (72, 844)", said);
		}
	}

	// Sound and music switches show and keep their state to the next start; reset asks the device (cancel keeps,
	// ok clears); a short hold of the hidden corner does nothing, a 5.1 s hold switches the open-levels mode.
	[Fact]
	public void options_switch_keep_reset_and_open_levels()
	{
		using (run game = new run())
		{
			try
			{
				string said = game.does(to_menu + "tap 320 513\nwait 1\ntap 320 697\nwait 1\ntap 320 626\nwait 1\nscreen");
				Assert.Contains("\"Sound: off\"", said);
				Assert.Contains("\"Music: off\"", said);
				info_room.lv_info(0, 2).is_completed = true;
				info_room.save_room(1);
				player.start(game.dir);
				said = game.does(to_menu + "tap 320 513\nwait 1\nscreen");
				Assert.Contains("\"Sound: off\"", said);
				Assert.True(info_room.lv_info(0, 2).is_completed);
				game.does("tap 320 485\nwait 1\nanswer cancel\nwait 1");
				Assert.True(info_room.lv_info(0, 2).is_completed);
				Assert.Contains("reset game ok", game.does("tap 320 485\nwait 1\nanswer ok\nwait 1"));
				Assert.False(info_room.lv_info(0, 2).is_completed);
				Assert.DoesNotContain("Cheat mode", game.does("down 80 848\nwait 2\nup 80 848\nscreen"));
				said = game.does("down 80 848\nwait 5.3\nup 80 848\nscreen\ntap 124 96\nwait 1\nscreen");
				Assert.Contains("label \"Cheat mode\"", said);
				Assert.Contains("label \"Build version\"", said);
				Assert.Matches("label \"\\d+ fps\"", said);
			}
			finally { world.is_cheat_levelopen = false; }
		}
	}

	// The credit lines move up; each link opens its address while it is in view; back returns to the options.
	[Fact]
	public void credits_move_links_and_back()
	{
		using (run game = new run())
		{
			string said = game.does(to_menu + "tap 320 513\nwait 1\ntap 320 556\nwait 8\nscreen\nwait 1\nscreen");
			MatchCollection at = Regex.Matches(said, "mf_link_g5 .* active at \\(320, (\\d+)\\)");
			Assert.True(int.Parse(at[1].Groups[1].Value) > int.Parse(at[0].Groups[1].Value));
			said = game.does("tap 500 700\nwait 0.1\ntap 320 " + at[1].Groups[1].Value + "\nwait 22\nscreen");
			Assert.Single(Regex.Matches(said, "OpenURL"));
			string y = Regex.Match(said, "mf_link_dortador .* active at \\(320, (\\d+)\\)").Groups[1].Value;
			said = game.does("tap 320 " + y + "\nwait 0.5\ntap 124 96\nwait 1\nscreen");
			Assert.Contains("OpenURL", said);
			Assert.Contains("button mf_opt_reset", said);
		}
	}

	// With the free levels done the rooms open: Play shows the first room's levels (the locked ones do nothing),
	// back shows the rooms, a swipe moves to the next room, a tap on it opens its levels, Escape goes back.
	[Fact]
	public void rooms_swipe_and_open()
	{
		using (run game = new run())
		{
			game.does(to_menu);
			info_room.lv_info(-1, world.max_freelevel - 1).is_completed = true;
			string said = game.does("tap 320 597\nwait 2\nscreen\ntap 575 710\nwait 1\nscreen");
			Assert.Contains("button mf_level active at (72, 710)", said);	// its fifth level first
			Assert.Contains("button mf_level inactive at (575, 710)", said);
			Assert.DoesNotContain("loading", said);
			said = game.does("tap 124 96\nwait 2\nscreen");
			Assert.Contains("label \"Cakes\"", said);
			Assert.Equal(2 * 0.64f, ((galaxy_can)room_select.w.galaxys[1]).lb_name.lb_mesh.characterSize);	// the names at the size asked
			said = game.does("down 500 480\nmove 400 480\nmove 200 480\nup 200 480\nwait 2\nscreen");
			Assert.Contains("label \"Chocolate\"", said);
			Assert.Contains("room: 1", said);
			said = game.does("tap 320 500\nwait 2\nscreen");
			Assert.Contains("button mf_level", said);
			Assert.Equal(1, world.w.room);
			said = game.does("key Escape\nwait 1\nkey Escape\nwait 1\nscreen");
			Assert.Contains("button mf_playgame_shift", said);
		}
	}

	// The first free level plays the intro clip, a touch on skip ends it; from the level's menu the free
	// sequence's six levels show, locked ones inactive, all active in the open-levels mode, and a tile starts it.
	[Fact]
	public void levels_clip_and_free_sequence()
	{
		using (run game = new run())
		{
			try
			{
				clip_start.is_played = false;
				string said = game.does(to_menu + "tap 320 597\nwait 1\ntap 544 96\nwait 1\nkey Escape\nwait 2\ntap 60 902\nwait 1\ntap 531 128\nwait 2\nscreen");
				Assert.Contains("start clip_start", said);
				Assert.Contains("finish clip_start", said);
				Assert.Equal(6, Regex.Matches(said, "button mf_level").Count);
				Assert.Single(Regex.Matches(said, "button mf_level active"));
				world.is_cheat_levelopen = true;
				game.does("tap 72 844\nwait 0.1");
				Assert.Equal(10, camcontrol.gcam.transform.position.x);	// the level's camera at once: no slide from the level select
				said = game.does("wait 0.9\nkey Escape\nwait 2\ntap 60 902\nwait 1\ntap 531 128\nwait 2\nscreen\ntap 575 844\nwait 1");
				Assert.Equal(6, Regex.Matches(said, "button mf_level active").Count);
				Assert.Contains("Level_104h loading", said);
			}
			finally { world.is_cheat_levelopen = false; }
		}
	}

	// Escape closes the landing page, and at the start menu asks to quit: cancel stays, ok quits.
	[Fact]
	public void escape_closes_and_asks_to_quit()
	{
		using (run game = new run())
		{
			string said = game.does("wait 1\nkey Escape\nwait 4\ntap 320 513\nwait 1\nkey Escape\nwait 1\nkey Escape\nwait 1\nanswer cancel\nwait 1");
			Assert.Contains("stop landing.", said);
			Assert.Contains("enter esc dialog", said);
			Assert.DoesNotContain("Application.Quit", said);
			Assert.True(nfc_startmenu.w);
			said = game.does("key Escape\nwait 1\nanswer ok\nwait 1");
			Assert.Contains("Application.Quit", said);
		}
	}

	// The menus speak the device's language (with the Asian logo pushing the buttons down); others fall back to English.
	[Fact]
	public void languages_of_the_menus()
	{
		using (run game = new run(language: "ru_RU"))
			Assert.Contains("\"Играть\" active at (320, 597)", game.does(to_menu + "screen"));
		using (run game = new run(language: "ja"))
			Assert.Contains("\"プレイ\" active at (320, 488)", game.does(to_menu + "screen"));
		using (run game = new run(language: "xx"))
			Assert.Contains("\"Play\" active at (320, 597)", game.does(to_menu + "screen"));
	}
}
