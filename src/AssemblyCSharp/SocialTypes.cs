using System;

namespace AssemblyCSharp
{
	public class SocialTypes
	{
		/// <summary>
		/// User - user type.
		/// </summary>
		public class User
		{
			public string serverId;
			public string socialId;
			public string name;
			public string photo;
			public int social;
			public int games;
			public int wins;
			public int losses;
			public bool appInstalled;
			public int points;
			/// <summary>
			/// The constructor leaves this unset, so a new user reads as Offline, the zero member.
			/// </summary>
			public PlayerStatus onlineStatus;
			public User ()
			{
				// -1 matches no Social member, since they run from Fb = 0 to two = 2, so a new
				// user has no network until one is assigned.
				social = -1;
				games = 0;
				wins = 0;
				losses = 0;
			}
		}

		/// <summary>
		/// State of load indicator.
		/// </summary>
		public struct LoadingProgress
		{
			public bool Error;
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
		}

		/// <summary>
		/// Session structure.
		/// </summary>
		public struct Session{
			public ulong sessionId;
			public int state;
			public int stamp;
			public bool hasOnServer;
		}

		public enum PlayerStatus{
			Offline,
			MenuScreen,
			WaitBill,
			WaitLevel,
			MainMenu,
			WaitTestGame,
			Playing
		}

		/// <summary>
		/// Achievement.
		/// </summary>
		public struct Achievement{
			public int id;
			public int val;
		}

		/// <summary>
		/// Datas about payment.
		/// </summary>
		public struct Bill{
			public int freeGames;
			public int pay;
			public int state;
			public DateTime date;
		}

		/// <summary>
		/// The game result.
		/// </summary>
		public enum GameResult : byte{
			/// <summary>
			/// Members are numbered 0, 1, 2 in order, so a default GameResult is Losse, and
			/// reordering them changes the stored byte values.
			/// </summary>
			Losse,
			Win,
			Tie
		}

		/// <summary>
		/// Socnet
		/// </summary>
		public enum Social {
			Fb,
			Vk,
			two
		}

		/// <summary>
		/// Catched errors.
		/// </summary>
		public enum CatchedErrors : byte {
			/// <summary>
			/// None must stay first: as 0 it is the value of an unset error.
			/// </summary>
			None,
			NetworkError,
			ParceError,
			Cancel,
			Logout,
			Wait,
			UnknownError
		}
		/// <summary>
		/// Facade mode.
		/// </summary>
		public enum Mode {
			Full,
			No
		}
		/// <summary>
		/// Receiver.
		/// </summary>
		public delegate void Receiver ();
		/// <summary>
		/// Error receiver.
		/// </summary>
		public delegate void ErrorReceiver (CatchedErrors Error);
	}
}
