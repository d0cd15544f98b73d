// Store and services: the free version and its unlock, the store by package name, cross-promotion, the share button,
// the Java side's messages, the game's server calls (against the stand-in in stubs/game_server) and MiniJSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;
using Errors = SocialTypes.CatchedErrors;

public class services_tests
{
	const string menu = "wait 1\ntap 320 480\nwait 4\n";

	static game_server serve() { game_server s = new game_server(); Environment.SetEnvironmentVariable("GAME_SERVER", s.address); return s; }
	// Runs frames until the condition holds (requests take real time), at most a few seconds.
	static string until(run game, Func<bool> done)
	{
		StringBuilder said = new StringBuilder();
		for (Stopwatch t = Stopwatch.StartNew(); !done() && t.ElapsedMilliseconds < 5000; Thread.Sleep(10)) said.Append(game.does("wait 0.1"));
		return said.ToString();
	}

	// Unlock opens the upsell; buy and unlock (restore) fail on unpaid billing with the failure dialog, close brings the
	// buttons back; paid billing unlocks, stores the purchase, tells the server, and the next start is still unlocked.
	[Fact]
	public void upsell_unlocks_the_game_only_when_billing_is_paid()
	{
		using (game_server server = serve())
		using (run game = new run())
			try
			{
				string said = game.does(menu + "tap 320 682\nwait 1\ntap 120 890\nwait 1");
				Assert.Contains("inited UIUpsellScreen", said);
				Assert.Contains("back from shop...: PermissionError", said);
				Assert.Equal(1, Device.open_dialogs);
				said = game.does("answer ok\ntap 320 682\nwait 1\ntap 320 890\nwait 1\nanswer ok\ntap 320 682\nwait 1\ntap 520 890\nwait 1\nscreen");
				Assert.Contains("device -> ProcessMessageFromJava(RestoreTransactionError)", said);
				Assert.Contains("apcel skrin butten: close", said);
				Assert.Contains("button mf_unlock \"Unlock full game\" active", said);
				Assert.True(world.is_freemium);

				Device.set_paid_for_test(true);
				said = game.does("tap 320 682\nwait 1\ntap 120 890\nwait 1\nanswer ok\nscreen");
				Assert.Contains("unlock completion...", said);
				Assert.DoesNotContain("mf_unlock", said);
				until(game, () => server.sent.Exists(s => s.Key.EndsWith("add_purchase_info_service.php")));
				Assert.Equal("buy", server.sent.Find(s => s.Key.EndsWith("add_purchase_info_service.php")).Value["comment"]);

				world.is_freemium = true;	// a new start: the game's statics as written, the same data folder
				player.start(game.dir);
				said = game.does(menu + "screen");
				Assert.Contains("button mf_playgame_shift", said);
				Assert.DoesNotContain("mf_unlock", said);
			}
			finally { world.is_freemium = true; }
	}

	// The package name tells the store: Amazon starts GameCircle (its achievements in the options), Nook buys in its
	// shop and keeps only en, fr, it, de, es; anything else is Google Play, which buys through billing.
	[Fact]
	public void store_is_told_from_the_package_name()
	{
		using (run game = new run("com.example.jelly.amzn"))
		{
			string said = game.does(menu + "tap 320 513\nwait 1\nscreen\ntap 320 556\nwait 1");
			Assert.Contains("is_andr_amzn store", said);
			Assert.Contains("GameCircle: service ready", said);
			Assert.Contains("button mf_acheivements", said);
			Assert.Contains("GameCircle achievements:", said);
		}
		using (run game = new run("com.example.jelly.nook", "ja"))
		{
			string said = game.does(menu + "tap 320 682\nwait 1\ntap 120 890\nwait 1");
			Assert.Contains("is_andr_nook store", said);
			Assert.Contains("lang:en", said);
			Assert.Contains("device: s3eDSUtilsGotoNOOKShop(2940043937360)", said);
			Assert.DoesNotContain("buyItem", said);
		}
		using (run game = new run("com.example.jelly", "de"))
		{
			string said = game.does(menu + "tap 320 682\nwait 1\ntap 120 890\nwait 1");
			Assert.Contains("is_android store", said);
			Assert.Contains("lang:de", said);
			Assert.Contains("device: buyItem(", said);
			Assert.DoesNotContain("GameCircle", said);
		}
	}

	// The landing page on the logo screen and again on resume; a locked level opens the upsell, whose close shows
	// the more-games screen once; Escape closes it without the exit query, which the next Escape asks.
	[Fact]
	public void cross_promotion_pages_open_and_close()
	{
		using (run game = new run())
		{
			Assert.Contains("Show xpromo LandingPage", game.does("wait 1"));
			string said = game.does("tap 320 480\nwait 4\npause\nresume\nwait 1");
			Assert.Contains("from darkness", said);
			Assert.Contains("Show xpromo LandingPage", said);
			said = game.does("tap 320 513\nwait 1\nscreen");	// the tap that closes it presses nothing under it
			Assert.Contains("stop landing.", said);
			Assert.Contains("button mf_options", said);

			info_room.lv_info(-1, world.max_freelevel - 1).is_completed = true;	// as if the six free levels were played
			said = game.does("tap 320 597\nwait 3\ntap 72 576\nwait 1\ntap 520 890\nwait 1");
			Assert.Contains("go upsell", said);
			Assert.Contains("open moregames", said);
			Assert.Equal(xpromo.STATE.Maximized, xpromo.GetUIState(nfc_startmenu.m_UIMoreGames));
			Assert.DoesNotContain("enter esc dialog", game.does("key Escape\nwait 1"));
			Assert.Equal(xpromo.STATE.Minimized, xpromo.GetUIState(nfc_startmenu.m_UIMoreGames));
			Assert.Contains("enter esc dialog", game.does("key Escape\nwait 1"));
			Assert.Equal(1, Device.open_dialogs);
		}
	}

	// The share button: without network the login fails and stays off; then Facebook connects (the user reaches the
	// server), the first post goes to the wall, and a second tap disconnects.
	[Fact]
	public void share_button_connects_posts_and_disconnects()
	{
		using (game_server server = serve())
		using (run game = new run())
		{
			game.does(menu);
			SocialFacade.uid = null;
			Device.network = false;
			Assert.Contains("delegate_fbconn callback=Cancel", game.does("tap 94 33\nwait 1"));
			Assert.False(world.is_fbconnected);
			Device.network = true;
			string said = game.does("tap 94 33\nwait 1");
			Assert.Contains("delegate_fbconn callback=None", said);
			Assert.Contains("device: fbFeed(", said);
			Assert.True(world.is_fbconnected);
			until(game, () => SocialFacade.uid != null);
			Assert.Equal(Device.id, server.users[0]["fbid"]);
			Assert.Equal(server.users[0]["id"], SocialFacade.uid);
			said = game.does("tap 94 33\nwait 1");
			Assert.Contains("try disconnect...", said);
			Assert.False(world.is_fbconnected);
			Assert.False(SocialFacade.fbIsConnected());
		}
	}

	// The Java side's messages through the receiver's public calls: dialogs, purchases and restores with their
	// validation, the web window, the rate query (shown until rated), ads, events, locale, preferences, network
	// state, the time from the server, and the exit query.
	[Fact]
	public void java_side_messages_reach_their_callbacks()
	{
		using (game_server server = serve())
		using (run game = new run(language: "it"))
		{
			game.does("wait 1");
			PluginMessageReciever java = GameObject.Find("PluginMessageReciever").GetComponent<PluginMessageReciever>();
			List<object> got = new List<object>();
			PluginMessageReciever.showDialog("t", "m", "yes", "no", r => got.Add(r));
			game.does("answer ok");
			PluginMessageReciever.showDialog("t", "m", "yes", "no", r => got.Add(r));
			game.does("answer cancel");
			PluginMessageReciever.showAlert("t", "m", "ok", r => got.Add(r));
			game.does("answer ok");
			Assert.Equal(new object[] { SocialTypes.Answers.Ok, SocialTypes.Answers.Cancel, SocialTypes.Answers.Cancel }, got);

			got.Clear();
			SocialTypes.ErrorReceiver e = r => got.Add(r);
			PluginMessageReciever.purchaseItem("full", "", e);
			PluginMessageReciever.restoreAllPurchasedItems(e);
			game.does("wait 0.1");
			Device.set_paid_for_test(true);
			PluginMessageReciever.purchaseItem("full", "", e);
			game.does("wait 0.1");
			PluginMessageReciever.restoreAllPurchasedItems(e);
			game.does("wait 0.1");
			foreach (string m in new[] { "RestoredPurchaseComplete", "TransactionRestored", "TransactionCanceled", "TransactionError", "TransactionUnknownError", "PurchaseValidationDenied", "PurchaseValidationError" })
				java.ProcessMessageFromJava(m);
			PluginMessageReciever.openWebWindow("http://127.0.0.1/more", e);
			game.does("wait 0.1");
			Device.network = false;
			Assert.False(PluginMessageReciever.isNetworkAvailable());
			PluginMessageReciever.openWebWindow("http://127.0.0.1/more", e);
			game.does("wait 0.1");
			Device.network = true;
			Assert.True(PluginMessageReciever.isNetworkAvailable());
			Assert.Equal(new object[] { Errors.PermissionError, Errors.NetworkError, Errors.None, Errors.None, Errors.Cancel, Errors.NetworkError, Errors.NetworkError,
				Errors.PermissionError, Errors.NetworkError, Errors.Cancel, Errors.NetworkError }, got);

			PluginMessageReciever.askUserAboutRateGame();
			Assert.Contains("Rate canceled", game.does("answer cancel"));
			PluginMessageReciever.askUserAboutRateGame();
			Assert.Contains("Rate success", game.does("answer ok"));
			PluginMessageReciever.askUserAboutRateGame();
			Assert.Equal(0, Device.open_dialogs);

			PluginMessageReciever.showBanner(1, PluginMessageReciever.BannerPosition.top);
			PluginMessageReciever.hideBanner();
			PluginMessageReciever.showInterstitialScreen(2);
			PluginMessageReciever.showInterstitialScreen(2);
			PluginMessageReciever.logEventInFlurry("level_done");
			PluginMessageReciever.logEventInFlurryWithParams("level", new Dictionary<string, string> { { "room", "1" } });
			Assert.Contains("device: showBanner(top, 1)", game.printed);
			Assert.Contains("device: hideBanner()", game.printed);
			Assert.Equal(2, game.printed.Split("device: showInterstitial(2)").Length - 1);
			Assert.Contains("device: callFlurryEvent(level_done)", game.printed);
			Assert.Contains("device: callFlurryEventWithParams(level", game.printed);
			Assert.Equal("it", PluginMessageReciever.getLocale());
			PluginMessageReciever.setPrefence("k", "v");
			Assert.Equal("", PluginMessageReciever.getPrefence("k"));

			bool timed = false;
			PluginMessageReciever.currentTime = DateTime.MinValue;
			PluginMessageReciever.getTimeFromServer(() => timed = true);
			until(game, () => timed);
			Assert.True(Math.Abs((PluginMessageReciever.currentTime - DateTime.Now).TotalMinutes) < 1);
			Assert.Contains(server.sent, s => s.Key == "/time.php");

			PluginMessageReciever.inicializeBurstly();	// the device's handles are 64-bit
			Assert.Contains("device: inicializeBurstly", game.printed);

			PluginMessageReciever.askUserAboutExit();
			game.does("answer ok");
			Assert.True(Host.quit);
		}
	}

	// Each public call of the facade sends its form to the game's server (the stand-in) and hands the answer to its
	// receiver: the user added by a Facebook login, saves, sessions, achievements, bills, statistics, user info, friends,
	// messages, statuses, purchase info, push; with the server unreachable (a closed port) the receivers get NetworkError.
	[Fact]
	public void facade_calls_reach_the_game_server()
	{
		using (game_server server = serve())
		using (run game = new run())
		{
			game.does(menu);
			Errors? got = null;
			SocialTypes.ErrorReceiver r = e => got = e;
			Func<Action, Errors?> call = a => { got = null; a(); until(game, () => got != null); return got; };
			SocialFacade.uid = null;
			SocialFacade.fbLogin();
			until(game, () => SocialFacade.uid != null);
			string uid = SocialFacade.uid;
			Assert.Equal(Device.id, server.users[0]["fbid"]);

			Assert.Equal(Errors.None, call(() => SocialFacade.SendSave(7, new byte[] { 1, 2, 0, 255 }, r)));
			Assert.Equal(Errors.None, call(() => SocialFacade.GetSave(7, r)));
			Assert.Equal(new byte[] { 1, 2, 0, 255 }, SocialFacade.savedResultFromServer);
			call(() => SocialFacade.SendSession(7, 2, 100, r));
			Assert.Equal(Errors.None, call(() => SocialFacade.GetSession(7, r)));
			Assert.Equal(2, SocialFacade.sessionFromServer.state);
			Assert.True(SocialFacade.sessionFromServer.hasOnServer);
			call(() => SocialFacade.GetSessionsList(new ulong[] { 7, 8 }, r));
			Assert.Single(SocialFacade.sessionsListFromServer);
			call(() => SocialFacade.SendAchievment(3, 10, r));
			Assert.Equal(Errors.None, call(() => SocialFacade.GetAchievments(r)));
			Assert.Equal(10, SocialFacade.achievmentsFromServer[0].val);
			call(() => SocialFacade.SendBill(5, 1, 2, r));
			Assert.Equal(Errors.None, call(() => SocialFacade.GetBill(r)));
			Assert.Equal(5, SocialFacade.billFromServer.freeGames);
			call(() => SocialFacade.SendStatistic(SocialTypes.GameResult.FirstPlayerWin, int.Parse(uid), 99, 10, 5, r));
			Assert.Equal(Errors.None, call(() => SocialFacade.GetUser(uid, r)));
			Assert.Equal(1, SocialFacade.userInfo.wins);
			Assert.Equal(Errors.None, call(() => SocialFacade.UpdateFriendsStatistics(r)));
			call(() => SocialFacade.SendMessage("hi", uid, "2", r));
			Assert.Equal(Errors.None, call(() => SocialFacade.GetMessage(uid, r)));
			Assert.Equal("hi", SocialFacade.lastMessage);
			call(() => SocialFacade.UpdatePlayerStatus(uid, SocialTypes.PlayerStatus.InGame, r));
			Assert.Equal(Errors.None, call(() => SocialFacade.GetFriendsStatus(r)));
			Assert.Equal("2", server.users[0]["status"]);
			Assert.Equal(Errors.None, call(() => SocialFacade.SendPurchaseInfo("bundle", "en", "restore", r)));
			SocialFacade.PushNotificationMessage(uid, "ios", "android", "title");
			until(game, () => server.sent.Exists(s => s.Key == "/push/push_service.php"));
			Assert.Equal("android", server.sent.Find(s => s.Key == "/push/push_service.php").Value["messageAndroid"]);

			SocialFacade.server = "http://127.0.0.1:" + game_server.free_port();
			Assert.Equal(Errors.NetworkError, call(() => SocialFacade.SendSave(7, new byte[1], r)));
			Assert.Equal(Errors.NetworkError, call(() => SocialFacade.GetBill(r)));
			Assert.Equal(Errors.NetworkError, call(() => SocialFacade.GetMessage(uid, r)));

			// a server whose answer is not JSON: the parse error is the last word and the last good answer stays
			using (HttpListener broken = new HttpListener())
			{
				SocialFacade.server = "http://127.0.0.1:" + game_server.free_port();
				broken.Prefixes.Add(SocialFacade.server + "/");
				broken.Start();
				ThreadPool.QueueUserWorkItem(_ => { try { for (;;) { HttpListenerContext c = broken.GetContext(); c.Response.OutputStream.Write(Encoding.UTF8.GetBytes("{bad")); c.Response.Close(); } } catch (Exception) { } });
				Assert.Equal(Errors.ParceError, call(() => SocialFacade.GetUser(uid, r)));
				Assert.Equal(Errors.ParceError, call(() => SocialFacade.GetSession(7, r)));
				Assert.Equal(2, SocialFacade.sessionFromServer.state);
			}
		}
	}

	[Fact]
	public void mini_json_goes_both_ways()
	{
		Hashtable h = new Hashtable { { "name", "jelly" }, { "levels", new ArrayList { 1, 2.5, "x", null, true } } };
		Hashtable back = h.toJson().hashtableFromJson();
		Assert.Equal("jelly", back["name"]);
		Assert.Equal(new ArrayList { 1.0, 2.5, "x", null, true }, (ArrayList)back["levels"]);
		Assert.Equal("{\"a\":[1,\"b\"]}", new Dictionary<string, object> { { "a", new ArrayList { 1, "b" } } }.toJson());
		Assert.Equal(3, "[1,{\"b\":2},[3]]".arrayListFromJson().Count);
		Assert.Null("[1]".hashtableFromJson());
		Assert.Null("{}".arrayListFromJson());
		Assert.Null("{bad".hashtableFromJson());
	}
}
