// Stand-in for the engine's sign-in service (UnityEngine.Social, UnityEngine.SocialPlatforms): the local user signs in;
// reported progress and scores are kept and printed; the achievement and leaderboard UIs print what they would show.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		bool underage { get; }
		string userName { get; }
		string id { get; }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public static class GameCenterPlatform
	{
		/// <summary>
		/// Only prints the setting; Unity passes it on to Game Center, which then shows or hides
		/// its own banner when an achievement completes.
		/// </summary>
		public static void ShowDefaultAchievementCompletionBanner(bool value) { Console.WriteLine("Social: achievement banner " + (value ? "on" : "off")); }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class user : ILocalUser
		{
			public bool signed;
			/// <summary>
			/// Sign-in here always succeeds and runs the callback before returning, unlike Unity on
			/// a real platform, where it runs later and can report failure.
			/// </summary>
			public void Authenticate(Action<bool> callback) { signed = true; Console.WriteLine("Social: " + userName + " signed in"); callback(true); }
			public bool authenticated { get { return signed; } }
			public bool underage { get { return false; } }
			public string userName { get { return "player"; } }
			public string id { get { return "local-" + Device.id; } }
		}
		static user local = new user();
		public static Dictionary<string, double> progress = new Dictionary<string, double>();
		public static Dictionary<string, long> scores = new Dictionary<string, long>();
		internal static void reset() { local = new user(); progress.Clear(); scores.Clear(); }
		public static ILocalUser localUser { get { return local; } }
		public static void ReportProgress(string id, double value, Action<bool> callback)
		{
			bool ok = local.signed;
			if (ok) progress[id] = value;
			Console.WriteLine("Social: progress " + id + " = " + value + (ok ? "" : " refused (not signed in)"));
			callback(ok);
		}
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = local.signed;
			if (ok) { long old; if (!scores.TryGetValue(board, out old) || score > old) scores[board] = score; }
			Console.WriteLine("Social: score " + score + " to " + board + (ok ? "" : " refused (not signed in)"));
			callback(ok);
		}
		public static void ShowAchievementsUI()
		{
			Console.WriteLine("Social: achievements UI");
			foreach (var p in progress) Console.WriteLine("  " + p.Key + " " + p.Value + "%");
		}
		public static void ShowLeaderboardUI()
		{
			Console.WriteLine("Social: leaderboard UI");
			foreach (var p in scores) Console.WriteLine("  " + p.Key + " " + p.Value);
		}
	}
}
