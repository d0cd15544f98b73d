/*
 * Declares shared data types for social login, error reporting, dialogs, match results and
 * billing, plus the callback signatures used to report outcomes.
 */
namespace SocialTypes
{
	using UnityEngine;
	using System;
	using LitJson;
	
	
	/// <summary>
	/// Progress flags for the fb and vk sign-in stages, each with separate flags for logging in,
	/// fetching user data, sending it and fetching friends, plus overall flags for user data, a
	/// pending callback and an error.
	/// </summary>
	internal struct LoadingProgress
	{
		public bool fbLogin;
		public bool fbLogining;
		public bool fbUserDataGet;
		public bool fbUserDataSend;
		public bool fbFriendsGet;
		public bool vkLogin;
		public bool vkLogining;
		public bool vkUserDataGet;
		public bool vkUserDataSend;
		public bool vkFriendsGet;
		
		public bool UserDataGet;
		public bool NeedCallBack;
		public bool Error;
	}
	
	/// <summary>
	/// Callbacks for completion with no data, for a failure with its CatchedErrors value, and for a
	/// dialog result that is compared with Answers.Ok or Answers.Cancel.
	/// </summary>
	public delegate void Receiver();
	public delegate void ErrorReceiver(CatchedErrors Error);
	public delegate void DialogReceiver(int result);
	
	/// <summary>
	/// Results passed to a DialogReceiver: the first button answers Ok, the second Cancel.
	/// </summary>
	public static class Answers{
		public const int Ok = 0;
		public const int Cancel = 1;
	}
	
	public enum CatchedErrors{
		None,
		ParceError,
		NetworkError,
		PermissionError,
		Cancel,
		VKLoginError,
		FBLoginError,
		GetFriendsError,
		GetUserInfoError,
		Duplication,
		UnknownError
	}

	public enum PlayerStatus{
		Offline,
		Online,
		InGame,
		InQueue
	};
	
	/// <summary>
	/// Draw is pinned to 0, so FirstPlayerWin is 1 and SecondPlayerWin is 2 when converted to int.
	/// </summary>
	public enum GameResult{
		Draw = 0,
		FirstPlayerWin,
		SecondPlayerWin
	};
	
	public struct Achievement
	{
		public int id;
		public int val;
	}
	
	public struct Bill{
		public DateTime date;
		public int freeGames;
		public int pay;
		public int state;
	}
	
	public struct Session{
		public ulong  sessionId;
		public int    state;
		public int    stamp;
		public bool   hasOnServer;
	}
}
