/*
 * Handles social login and game-server traffic for a Unity game: it runs Facebook and VK login
 * through an Android Java plugin, tracks progress in one shared flag struct, and sends HTTP form
 * posts to the game server from coroutines. Init installs the caller's delegates and starts both
 * networks. StartLoginProcedure arms a timeout, and the plugin then reports each step by calling
 * listen with a numeric tag. listen parses the plugin's message, sends the profile to the server,
 * requests friends and merges them, setting a status flag and calling CheckStatus after each step,
 * and CheckStatus decides between success, need-login and error. The public server methods are
 * static wrappers that start a coroutine on the instance stored by Awake. Each coroutine leaves
 * its results in static fields and reports None, NetworkError or ParceError to an optional
 * ErrorReceiver.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;
using AssemblyCSharp;
using Receiver = SocialTypes.Receiver;
using ErrorReceiver = SocialTypes.ErrorReceiver;

/// <summary>
/// All state is static, and one scene object supplies the coroutine runner and the target name for
/// plugin callbacks; Awake keeps the first instance.
/// </summary>
public class SocialFacade : MonoBehaviour {
	/// <summary>
	/// The endpoint strings carry a game id in their query string, and every WWW request in this
	/// class passes them through atServer, so a non-null server redirects them all.
	/// </summary>
	public static string URL_PUSH_MESSAGE = "http://203.0.113.10/push/push_service.php?gid=" + PluginDefine.pushGameId;
	public static string URL_ADD_USER = "http://203.0.113.10/users/add_user_service.php?gid="+PluginDefine.gameId;

	/// <summary>
	/// The server-side user id as text. It is null until the add-user service or the private
	/// GetUser coroutine sets it, and Logout sets it back to null and deletes the "uid" PlayerPrefs
	/// key.
	/// </summary>
	public static string uid = null;
	/// <summary>
	/// The signed-in player's profile. After a successful login round trip SendVKUserData or
	/// SendFBUserData assign userInfo to it, and from then on both fields name the same object, so
	/// a later GetUserInfo for any id also changes what user shows.
	/// </summary>
	public static SocialTypes.User user = new SocialTypes.User();
	/// <summary>
	/// Gate for the private GetUser coroutine. Once it is true that coroutine makes no request, and
	/// nothing shown sets it back to false.
	/// </summary>
	private static bool UserInfoLoaded = false;
	public static string URL_GET_USERS = "http://203.0.113.10/users/get_users_service_test.php?gid="+PluginDefine.pushGameId;
	public static string URL_GET_USER = "http://203.0.113.10/users/get_info_service.php?gid="+PluginDefine.gameId;
	public static string URL_SEND_ACHIEVMENT = "http://203.0.113.10/users/add_achievment_service.php?gid="+PluginDefine.gameId;
	public static string URL_GET_ACHIEVMENTS = "http://203.0.113.10/users/get_achievment_service.php?gid="+PluginDefine.gameId;
	public static string URL_SEND_SESSION = "http://203.0.113.10/users/add_session_service.php?gid="+PluginDefine.gameId;
	public static string URL_GET_SESSION = "http://203.0.113.10/users/get_session_service.php?gid="+PluginDefine.gameId;
	public static string URL_SEND_SAVE = "http://203.0.113.10/users/add_save_service.php";
	public static string URL_GET_SAVE = "http://203.0.113.10/users/get_save_service.php";
	public static string URL_SEND_BILL = "http://203.0.113.10/users/add_bill_service.php";
	public static string URL_GET_BILL = "http://203.0.113.10/users/get_bill_service.php";
	public static string URL_SEND_STATISTIC = "http://203.0.113.10/users/add_statistics_service.php";
	public static string URL_GET_FRIENDS = "http://203.0.113.10/users/get_friends_service.php?gid="+PluginDefine.pushGameId;
	public static string URL_SEND_MESSAGE = "http://203.0.113.10/services/send_message_service.php?gid="+PluginDefine.gameId;
	public static string URL_GET_MESSAGE = "http://203.0.113.10/services/get_message_service.php?gid="+PluginDefine.pushGameId;
	public static string URL_UPDATE_STATUS = "http://203.0.113.10/users/update_status.php";
	public static string URL_GET_STATUSES = "http://203.0.113.10/users/get_users_status.php";
	// Set by the start (e.g. "http://127.0.0.1:8080"): the game's server at another host; null keeps the fixed address.
	public static string server = null;
	/// <summary>
	/// Finds the first slash at or after index 7, which skips the "//" after "http:", so the path
	/// and query string are cut from the fixed address and appended to server. With server null the
	/// url is returned unchanged.
	/// </summary>
	public static string atServer(string url){ return server == null ? url : server + url.Substring(url.IndexOf('/', 7)); }
	/// <summary>
	/// Filled by GetUsers, with one entry per element of the "response" array.
	/// </summary>
	public static SocialTypes.User[] players;
	/// <summary>
	/// Rebuilt by mergeFriends and sorted by name. UpdateFriendsStatisticsInfo and
	/// GetFriendsStatusInfo iterate this array, so mergeFriends must run before either of them.
	/// </summary>
	public static SocialTypes.User[] friendsWithApp;
	public static SocialTypes.User[] friendsWithoutApp;
	/// <summary>
	/// Lists for each network, written by the friend parsers and set to null on logout;
	/// mergeFriends combines them in the order Facebook, then VK.
	/// </summary>
	private static SocialTypes.User[] vkFriends;
	private static SocialTypes.User[] fbFriends;
	/// <summary>
	/// Created in Awake on Android only. Every CallStatic in this class sits behind the same
	/// platform check, except the two VK wall posts and getToken, which also check the platform
	/// themselves.
	/// </summary>
	private static AndroidJavaClass SocialClass;
	private static AndroidJavaClass MainClass;
	/// <summary>
	/// Profiles parsed from the networks. Their socialId stays null until VK_USER or FB_USER is
	/// handled, and the send methods check for that null before adding the other network's id.
	/// </summary>
	private static SocialTypes.User vkUser = new SocialTypes.User();
	private static SocialTypes.User fbUser = new SocialTypes.User();
	
	/// <summary>
	/// The no-op defaults let CheckStatus and listen call these delegates without null checks until
	/// Init or the setters replace them.
	/// </summary>
	private static Receiver startWaitingDelegate = clearMethod;
	private static Receiver successDelegate = clearMethod;
	private static Receiver needLoginDelegate = clearMethod;
	/// <summary>
	/// Replaced by fbUpdateFriends or vkUpdateFriends with their argument, which can be null, so
	/// listen checks for null before calling them.
	/// </summary>
	private static ErrorReceiver fbFriendsUpdatedDelegate = errorMethod;
	private static ErrorReceiver vkFriendsUpdatedDelegate = errorMethod;
	private static ErrorReceiver catchErrorDelegate = errorMethod;


	/// <summary>
	/// Stored by fbLogin and vkLogin. listen calls each one with None on the login tag or with
	/// Cancel on the login-error tag.
	/// </summary>
	private static ErrorReceiver vkLoginReceiver = null;
	private static ErrorReceiver fbLoginReceiver = null;
	
	/// <summary>
	/// Shared progress flags for the login procedure. The listen cases and the send callbacks set
	/// them, CheckStatus reads them, and clearStatus resets them.
	/// </summary>
	private static SocialTypes.LoadingProgress status;
	/// <summary>
	/// Time budget in seconds for a login procedure. Update subtracts Time.deltaTime from
	/// fullWorkTime while NeedCallBack is set, and when it drops below zero it raises Error.
	/// </summary>
	private const float maximumFullWorkTime = 25;
	private static float fullWorkTime = 0;
	private static float getTokenTime = 4;

	/// <summary>
	/// The first SocialFacade to run Awake. The static server wrappers call
	/// instance.StartCoroutine, so calling any of them before Awake throws a
	/// NullReferenceException.
	/// </summary>
	private static SocialFacade instance = null;
	/// <summary>
	/// Set by UpdateFriends for each network it refreshes. Together they let the callback of
	/// whichever network finishes last report to updateCallback.
	/// </summary>
	private static bool fbNeedUpdateCallback = false;
	private static bool vkNeedUpdateCallback = false;
	private static ErrorReceiver updateCallback;
	
	/// <summary>
	/// Result fields. The Get coroutines write them once a response parses and has no network
	/// error; GetSessionsListInfo writes its array during parsing.
	/// </summary>
	public static byte[] savedResultFromServer;
	public static SocialTypes.Achievement[] achievmentsFromServer;
	public static SocialTypes.Session sessionFromServer;
	public static SocialTypes.Session[] sessionsListFromServer;
	public static SocialTypes.Bill billFromServer;
	public static string lastMessage;
	public static SocialTypes.User currentPlayerData;
	
	/// <summary>
	/// These become true only inside fbInit and vkInit on Android, so on other platforms every lazy
	/// check calls the init method again.
	/// </summary>
	private static bool fbInitiated = false;
	private static bool vkInitiated = false;
	
	/// <summary>
	/// Tags the plugin passes back to listen as a decimal string. The error tag given with a
	/// request is the success tag plus 20, for example FB_USER 6 and FB_USERERROR 26, and the Java
	/// side has to use the same numbers.
	/// </summary>
	private const byte FB_ERROR = 0;
	private const byte FB_LOGIN = 1;
	private const byte FB_LOGINERROR = 21;
	private const byte FB_LOGOUTING = 2;
	private const byte FB_LOGOUT = 3;
	private const byte FB_REQUEST = 4;
	private const byte FB_FEED = 5;
	private const byte FB_USER = 6;
	private const byte FB_USERERROR = 26;
	private const byte FB_FRIENDS = 7;
	private const byte FB_FRIENDERROR = 27;
	private const byte FB_UPDFRIENDS = 9;
	private const byte FB_UPDERROR = 29;
	
	/// <summary>
	/// VK tags use the 10s and 30s. VK_UPDAPPFR (38) sits among the error values but is a success
	/// tag with its own case in listen.
	/// </summary>
	private const byte VK_ERROR = 10;
	private const byte VK_LOGIN = 11;
	private const byte VK_LOGINERROR = 31;
	private const byte VK_LOGOUTING = 12;
	private const byte VK_LOGOUT = 13;
	private const byte VK_REQUEST = 14;
	private const byte VK_FEED = 15;
	private const byte VK_USER = 16;
	private const byte VK_USERERROR = 36;
	private const byte VK_FRIENDS = 17;
	private const byte VK_FRIENDERROR = 37;
	private const byte VK_APPFRIENDS = 18;
	private const byte VK_UPDFRIENDS = 19;
	private const byte VK_UPDAPPFR = 38;
	private const byte VK_UPDERROR = 39;
	
	/// <summary>
	/// Stays empty until getToken fetches it. The send-user methods add it whenever it is not null,
	/// so an empty token is still posted.
	/// </summary>
	private static string androidToken = string.Empty;
	/// <summary>
	/// Profile target written in place by GetUserInfo; the send-user callbacks copy this reference
	/// into user.
	/// </summary>
	public static SocialTypes.User userInfo = new SocialTypes.User() ;
	/// <summary>
	/// Shared by many coroutines, so it reflects whichever of them finished last.
	/// SendAchievmentInfo, SendBillInfo, PushMessage, SendPurchaseInfoEnum, UpdatePlayerStatusInfo
	/// and GetFriendsStatusInfo never write it.
	/// </summary>
	public static bool isLastTransactionToServerSuccessful = false;
	
	/// <summary>
	/// Do-nothing targets used as the initial values of the delegate fields.
	/// </summary>
	private static void clearMethod (){}
	private static void errorMethod (SocialTypes.CatchedErrors Error){}

	/// <summary>
	/// Clears the status.
	/// </summary>
	private static void clearStatus(){
		// Also clears NeedCallBack, which stops both the Update timeout and CheckStatus until
		// StartLoginProcedure is called again.
		status.Error = false;
		status.fbLogin = false;
		status.fbLogining = false;
		status.fbUserDataGet = false;
		status.fbUserDataSend = false;
		status.fbFriendsGet = false;
		status.vkLogin = false;
		status.vkLogining = false;
		status.vkUserDataGet = false;
		status.vkUserDataSend = false;
		status.vkFriendsGet = false;
		status.UserDataGet = false;
		status.NeedCallBack = false;
	}
	
	/// <summary>
	/// Init the specified startWaitingReceiver, successReceiver, needLoginReceiver and catchErrorReceiver ErrorReceivers.
	/// </summary>
	/// <param name='startWaitingReceiver'>
	/// Reciprocate correct to start login procedure
	/// </param>
	/// <param name='successReceiver'>
	/// Reciprocate corrected to finish login procedure
	/// </param>
	/// <param name='needLoginReceiver'>
	/// Reciprocate the correct log in the social.
	/// </param>
	/// <param name='catchErrorReceiver'>
	/// Reciprocate the crashes.
	/// </param>
	public static void Init (Receiver startWaitingReceiver, Receiver successReceiver, Receiver needLoginReceiver, ErrorReceiver catchErrorReceiver){
		// A null argument keeps the delegate that is already stored, so Init can be called again
		// to replace only some receivers.
		if (startWaitingReceiver != null) {
			startWaitingDelegate = startWaitingReceiver;
		}
		if (needLoginReceiver != null) {
			needLoginDelegate = needLoginReceiver;
		}
		if (successReceiver != null) {
			successDelegate = successReceiver;
		}
		if (catchErrorReceiver != null) {
			catchErrorDelegate = catchErrorReceiver;
		}
		// Status is cleared before vkInit and fbInit because both of them set their logining flag
		// to true, and CheckStatus needs that flag to hold back needLogin while the plugin starts
		// up.
		clearStatus ();
		user.serverId = string.Empty;
		user.socialId = string.Empty;
		user.name = string.Empty;
		user.photo = string.Empty;
		// On platforms other than Android, these two calls only set the logining flags.
		vkInit ();
		fbInit ();
	}
	/// <summary>
	/// Starts the login procedure.
	/// </summary>
	public static void StartLoginProcedure () {
		// The waiting receiver runs before anything else. The timeout is then reset to 25 seconds,
		// and CheckStatus runs at once, so needLogin fires straight away if neither network is
		// logged in or logging in, and success fires if every step is already done.
		startWaitingDelegate ();
		fullWorkTime = maximumFullWorkTime;
		status.NeedCallBack=true;
		CheckStatus();
	}
	/// <summary>
	/// Update the friends.
	/// </summary>
	/// <param name='callback'>
	/// Reciprocate corrected to done update procedure
	/// </param>
	public static void UpdateFriends (ErrorReceiver callback = null){
		// Both closures share this one callback. If neither network's login flag is set, no
		// request is made and the callback is never called.
		updateCallback = callback;
		if (status.fbLogin) {
			fbNeedUpdateCallback = true;
			Debug.Log("FB update");
			// Traced with both networks logged in: if VK replies first, its closure sees
			// fbNeedUpdateCallback still true and only clears its own flag. This closure then sees
			// Facebook pending and VK not pending, so it reports. An error reports at once and
			// clears both flags, so the other closure stays silent.
			fbUpdateFriends( delegate(SocialTypes.CatchedErrors catched) {
				Debug.Log("FB updated!");
				if (catched != SocialTypes.CatchedErrors.None && updateCallback!=null) {
					updateCallback(catched);
					fbNeedUpdateCallback = false;
					vkNeedUpdateCallback = false;
				}
				if (fbNeedUpdateCallback && fbNeedUpdateCallback && !vkNeedUpdateCallback) {
					if (updateCallback!=null) {
						updateCallback(catched);
					}
					Debug.Log("FB callback!");
				}
				fbNeedUpdateCallback = false;
			});
		}
		if (status.vkLogin) {
			Debug.Log("VK update");
			vkNeedUpdateCallback = true;
			// This mirrors the Facebook closure: it reports only when Facebook is no longer
			// pending, which makes the network that finishes last the one that calls
			// updateCallback.
			vkUpdateFriends(delegate(SocialTypes.CatchedErrors catched) {
				Debug.Log("VK updated!");
				if (catched != SocialTypes.CatchedErrors.None && updateCallback!=null) {
					updateCallback(catched);
					fbNeedUpdateCallback = false;
					vkNeedUpdateCallback = false;
				}
				if (!fbNeedUpdateCallback && vkNeedUpdateCallback) {
					if (updateCallback!=null) {
						updateCallback(catched);
					}
					Debug.Log("VK callback!");
				}
				vkNeedUpdateCallback = false;
			});
		}
	}
	
	/// <summary>
	/// Logout to all social.
	/// </summary>
	public static void Logout () {
		// The plugin reports these logouts later through FB_LOGOUT and VK_LOGOUT in listen, which
		// clear the friend lists and login flags. Here only the local profile and the stored uid
		// are wiped.
		vkLogout();
		fbLogout();
		user.serverId = string.Empty;
		user.socialId = string.Empty;
		user.name = string.Empty;
		user.photo = string.Empty;
		uid = null;
		PlayerPrefs.DeleteKey("uid");
	}
	
	/// <summary>
	/// Runs only while a login procedure is pending. result is true when the networks that are
	/// logged in have both their own steps and the server profile fetch (UserDataGet) done:
	/// Facebook alone, VK alone, or both.
	/// </summary>
	private static void CheckStatus(){
		if (status.NeedCallBack){
			bool result = false;
			// Example for Facebook alone: FB_LOGIN sets fbLogin, FB_USER sets fbUserDataGet,
			// FB_FRIENDS sets fbFriendsGet, the add-user reply sets fbUserDataSend, and the
			// GetUser reply sets UserDataGet. After the last of these, successDelegate fires.
			if (status.fbLogin && status.fbUserDataGet && status.fbFriendsGet && status.fbUserDataSend && status.UserDataGet && !status.vkLogin) {
				result = true;
			}
			if (status.vkLogin && status.vkUserDataGet && status.vkFriendsGet && status.vkUserDataSend && status.UserDataGet && !status.fbLogin) {
				result = true;
			}
			if (status.fbLogin && status.fbUserDataGet && status.fbFriendsGet && status.fbUserDataSend && status.UserDataGet
				&& status.vkLogin && status.vkUserDataGet && status.vkFriendsGet && status.vkUserDataSend && status.UserDataGet) {
				result = true;
			}
			// needLogin does not end the procedure. The checks below still run, and the timeout
			// keeps counting.
			if ((!status.vkLogin)&&(!status.fbLogin)&&(!status.fbLogining)&&(!status.vkLogining)){
				needLoginDelegate();
			}
			// Error is checked before success, so one failed step outweighs a complete set of
			// flags. clearStatus also clears NeedCallBack, so the error is reported once as
			// UnknownError, whatever step failed.
			if (status.Error) {
				clearStatus ();
				catchErrorDelegate(SocialTypes.CatchedErrors.UnknownError);
			}else if (result) {
				successDelegate();
				// Clearing NeedCallBack makes success fire once for each StartLoginProcedure.
				status.NeedCallBack = false;
			}
		}
	}
	public static void getToken(){
		// The token is fetched once, on Android only, and MainClass has to have been created by
		// Awake first.
		if (androidToken == string.Empty && Application.platform == RuntimePlatform.Android) {
			androidToken = MainClass.CallStatic<string>("getToken");
		}
	}
	private static void CatchError (SocialTypes.CatchedErrors Error){
		catchErrorDelegate(Error);
	}
	/// <summary>
	/// Reads id, name and picture.data.url from the plugin's JSON and replaces "q.jpg" with "n.jpg"
	/// in the picture address. A JsonException goes to catchErrorDelegate as ParceError, and the
	/// user is returned with whatever fields were set; social stays at its default of -1.
	/// </summary>
	private static SocialTypes.User fbParceUser (string json) {
		JsonData reader = JsonMapper.ToObject(json);
		SocialTypes.User usr = new SocialTypes.User();
		if (reader["id"]!=null){
			try {
				if(reader["id"]!=null){
					usr.socialId = (string)reader["id"];
				}
				if (reader["name"]!=null){
					usr.name = (string)reader["name"];
				}
				if (reader["picture"]!=null){
					usr.photo = ((string)reader["picture"]["data"]["url"]).Replace("q.jpg","n.jpg");
				}
			}catch (JsonException e){
				CatchError (SocialTypes.CatchedErrors.ParceError);
				Debug.Log(e);
			}
		}
		return usr;
	}
	/// <summary>
	/// Builds one User per element of "data", with social 0. appInstalled is true when the element
	/// has an "installed" key, whatever its value. A JsonException in one element is logged and
	/// that entry keeps the fields set so far.
	/// </summary>
	private static void fbParceFriends (string json) {
		SocialTypes.User[] friends = new SocialTypes.User[0];
		Debug.Log(json);
		try {
			JsonData reader = JsonMapper.ToObject(json);
			if(!reader.ContainsKey("error")){
				friends = new SocialTypes.User[reader["data"].Count];
				for (int i = 0; i < reader["data"].Count;i++){
					friends[i] = new  SocialTypes.User();
					try {
						friends[i].social = 0;
						friends[i].socialId=(string)reader["data"][i]["id"];
						friends[i].name=(string)reader["data"][i]["name"];
						friends[i].photo=((string)reader["data"][i]["picture"]["data"]["url"]).Replace("q.jpg","n.jpg");
						friends[i].appInstalled=reader["data"][i].ContainsKey("installed");
					}catch (JsonException e){
						Debug.Log(e);
					}
					// fbFriends is assigned inside the loop, so a response with an "error" key or
					// an empty "data" array leaves the previous list in place.
					SocialFacade.fbFriends = friends;
				}
			}
		}catch (JsonException e){
			CatchError (SocialTypes.CatchedErrors.ParceError);
			Debug.Log("fb parce friends error "+e.Message);
		}
	}
	/// <summary>
	/// Takes the first element of "response"; the numeric uid becomes socialId, and name is first
	/// and last name joined by a space. photo_medium_rec is copied only when present.
	/// </summary>
	private static SocialTypes.User vkParceUser (string json){
		JsonData reader = JsonMapper.ToObject(json);
		SocialTypes.User usr = new SocialTypes.User();
		try {
			if (reader["response"]!=null){
				usr.socialId = ((int)reader["response"][0]["uid"]).ToString();
				usr.name = (string)(reader["response"][0]["first_name"])+" "+(string)(reader["response"][0]["last_name"]);
				if (reader["response"][0]["photo_medium_rec"]!=null){
					usr.photo = (string)reader["response"][0]["photo_medium_rec"];
				}
			}
		}catch (JsonException e){
			CatchError (SocialTypes.CatchedErrors.ParceError);
			Debug.Log(e.Message);
		}
		return usr;
	}
	/// <summary>
	/// Gives each friend social 1 and a name of first and last name. The array is sized before the
	/// try and assigned after it, so it is stored even when parsing stops partway.
	/// </summary>
	private static void vkParceFriends (string json){
		Debug.Log("vk parce friends"+json);
		JsonData reader = JsonMapper.ToObject(json);
		SocialTypes.User[] usr = new SocialTypes.User[reader["response"].Count];
		try {
			if (reader["response"]!=null){
				for(int i=0;i<reader["response"].Count;i++){
					usr[i]=new SocialTypes.User();
					usr[i].social=1;
					usr[i].socialId=((int)reader["response"][i]["uid"]).ToString();
					usr[i].name =(string)(reader["response"][i]["first_name"])+" "+(string)(reader["response"][i]["last_name"]);
					usr[i].photo = (string)reader["response"][i]["photo_medium_rec"];
				}
			}
		}catch (JsonException e){
			CatchError (SocialTypes.CatchedErrors.ParceError);
			Debug.Log(e.Message);
		}
		vkFriends = usr;
	}
	/// <summary>
	/// The app-users reply is an array of plain numeric ids. Each id is compared as an int against
	/// every socialId until the first match, and the array passed in is changed in place and
	/// returned. Example: reply [5, 9] with socialIds "9" and "3" marks only the first entry.
	/// </summary>
	private static SocialTypes.User[] vkParceShowInstalledApp (SocialTypes.User[] usr, string json){
		try {
			JsonData reader = JsonMapper.ToObject(json);
			if (reader != null){
				if ((reader["response"]!=null)){
					for (int i=0;i<reader["response"].Count;i++){
						string appUserId=((int)reader["response"][i]).ToString();
						for (int j=0;j<usr.Length;j++){
							if (int.Parse(usr[j].socialId)==int.Parse(appUserId)){
								usr[j].appInstalled=true;
								break;
							}
						}
					}
				}
			}
		}catch (JsonException e){
			CatchError (SocialTypes.CatchedErrors.ParceError);
			Debug.Log(e.ToString());
		}
		return usr;
	}
	/// <summary>
	/// When both lists exist they are copied into a new array, Facebook first. When only one
	/// exists, that same array is used without a copy.
	/// </summary>
	private void mergeFriends () {
		SocialTypes.User[] AllFriends = new SocialTypes.User[0];
		if(fbFriends!=null) {
			if(vkFriends!=null) {
				AllFriends = new SocialTypes.User[fbFriends.Length + vkFriends.Length];
				fbFriends.CopyTo(AllFriends,0);
				vkFriends.CopyTo(AllFriends,fbFriends.Length);
			}else{
				AllFriends = fbFriends;
			}
		}else{
			if (vkFriends!=null){
				AllFriends = vkFriends;
			}
		}
		// Two passes: the first counts installed and not installed friends so the result arrays
		// get their exact size, and the second fills them. Example: two Facebook friends with one
		// installed plus one VK friend with the app gives 2 with the app and 1 without.
		int countApp = 0;
		int countNoApp = 0;
		foreach (SocialTypes.User usr in AllFriends) {
			if (usr.appInstalled) {
				countApp++;
			} else {
				countNoApp++;
			}
		}
		friendsWithApp = new SocialTypes.User[countApp];
		friendsWithoutApp = new SocialTypes.User[countNoApp];
		countApp = 0;
		countNoApp = 0;
		foreach (SocialTypes.User usr in AllFriends) {
			if (usr.appInstalled) {
				friendsWithApp[countApp] = usr;
				countApp++;
			} else {
				friendsWithoutApp[countNoApp] = usr;
				countNoApp++;
			}
		}
		// string.CompareTo compares by the current culture. The sort is followed by a server
		// request for game statistics, started without a callback.
		Array.Sort(friendsWithApp, (a,b)=>a.name.CompareTo(b.name));
		Array.Sort(friendsWithoutApp, (a,b)=>a.name.CompareTo(b.name));
		UpdateFriendsStatistics();
	}
	/// <summary>
	/// Returns false on every platform other than Android, and starts Facebook lazily if needed.
	/// </summary>
	public static bool fbIsConnected () {
		if (!fbInitiated) {
			fbInit();
		}
		bool isLogin = false;
		if (Application.platform == RuntimePlatform.Android) {
			isLogin = SocialClass.CallStatic<bool>("fbIsConnected");
		}
		return isLogin;
	}
	public static void fbLogin (ErrorReceiver receiver = null) {
		if (!fbInitiated) {
			fbInit();
			Debug.Log(fbInitiated.ToString());
		}
		fbLoginReceiver = receiver;
		// fbLogining keeps CheckStatus from calling needLogin while the plugin shows its login.
		// The outcome arrives in listen as FB_LOGIN or FB_LOGINERROR.
		status.fbLogining = true;
		if (Application.platform == RuntimePlatform.Android) {
			SocialClass.CallStatic("fbLogin");
		}
	}
	public static void fbPostToWall () {
		if (!fbInitiated) {
			fbInit();
		}
		if (Application.platform == RuntimePlatform.Android) {
			// An empty first argument is passed where fbPostToFriendWall passes the friend's id;
			// the link, description, name, caption and picture come from PluginDefine.
			SocialClass.CallStatic("fbFeed",string.Empty,PluginDefine.FB_WALL_LINK,PluginDefine.FB_WALL_DESCRIPTION,PluginDefine.FB_WALL_NAME,PluginDefine.FB_WALL_CAPTION,PluginDefine.FB_WALL_PICTURE);
		}
	}
	public static void fbPostToFriendWall (string friendId) {
		if (!fbInitiated) {
			fbInit();
		}
		if (Application.platform == RuntimePlatform.Android) {
			SocialClass.CallStatic("fbFeed", friendId,PluginDefine.FB_FRIEND_WALL_LINK,PluginDefine.FB_FRIEND_WALL_DESCRIPTION,PluginDefine.FB_FRIEND_WALL_NAME,PluginDefine.FB_FRIEND_WALL_CAPTION,PluginDefine.FB_FRIEND_WALL_PICTURE);
		}
	}
	public static void fbInviteFriend (string inviteUserId) {
		if (!fbInitiated) {
			fbInit();
		}
		if (Application.platform == RuntimePlatform.Android) {
			SocialClass.CallStatic("fbInviteFriend",inviteUserId);
		}
	}
	public static void fbLogout () {
		if (!fbInitiated) {
			fbInit();
		}
		if (Application.platform == RuntimePlatform.Android) {
			SocialClass.CallStatic("fbLogout");
		}
	}
	/// <summary>
	/// Each call sets fbLogining, including lazy calls from posting or invite methods. Only
	/// FB_LOGIN, FB_LOGINERROR or clearStatus clear it again, and while it is set CheckStatus does
	/// not call needLogin.
	/// </summary>
	private static void fbInit () {
		status.fbLogining = true;
		if (Application.platform == RuntimePlatform.Android) {
			SocialClass.CallStatic("fbInit",PluginDefine.fbApplicationId);
			fbInitiated = true;
		}
	}
	private static void fbRequestUser () {
		// The profile query; the reply comes to listen as FB_USER, or as FB_USERERROR on failure.
		fbRequest ("me&fields=id,picture,name,first_name,last_name,gender,locale", FB_USER, FB_USERERROR);
	}
	/// <summary>
	/// Uses the same friends query as fbRequestFriends but with the update tags, so listen merges
	/// the result and calls the delegate without touching login status.
	/// </summary>
	public static void fbUpdateFriends (ErrorReceiver BackReceiver = null) {
		fbFriendsUpdatedDelegate = BackReceiver;
		fbRequest ("me/friends&fields=id,picture,name,installed", FB_UPDFRIENDS, FB_UPDERROR);
	}
	private static void fbRequestFriends () {
		fbRequest ("me/friends&fields=id,picture,name,installed", FB_FRIENDS, FB_FRIENDERROR);
	}
	/// <summary>
	/// The plugin performs the request and replies by calling listen with tag or errorTag; listen
	/// reads the body through fbGetMessage.
	/// </summary>
	private static void fbRequest (string key, int tag, int errorTag) {
		if (!fbInitiated) {
			fbInit();
		}
		if (Application.platform == RuntimePlatform.Android) {
			SocialClass.CallStatic("fbRequest", key, tag,errorTag);
		}
	}
	/// <summary>
	/// Returns an empty string on every platform other than Android.
	/// </summary>
	private static string fbGetMessage () {
		if (!fbInitiated) {
			fbInit();
		}
		string data = string.Empty;
		if (Application.platform == RuntimePlatform.Android) {
			data = SocialClass.CallStatic<string>("fbGetMessage");
		}
		return data;
	}
	public static bool vkIsConnected () {
		if (!vkInitiated) {
			vkInit();
		}
		bool isLogin = false;
		if (Application.platform == RuntimePlatform.Android) {
			isLogin = SocialClass.CallStatic<bool>("vkIsConnected");
		}
		return isLogin;
	}
	/// <summary>
	/// Works like fbLogin: vkLogining holds back needLogin until VK_LOGIN or VK_LOGINERROR arrives.
	/// </summary>
	public static void vkLogin (ErrorReceiver receiver = null) {
		if (!vkInitiated) {
			vkInit();
		}
		vkLoginReceiver = receiver;
		status.vkLogining = true;
		if (Application.platform == RuntimePlatform.Android) {
			SocialClass.CallStatic("vkLogin");
		}
	}
	public static void vkPostToWall () {
		if (Application.platform == RuntimePlatform.Android) {
			// Posts the link from PluginDefine with two extra zero arguments for the plugin.
			SocialClass.CallStatic("vkPostOnWall",PluginDefine.VK_WALL_LINK, 0, 0);
		}
	}
	public static void vkPostToFriendWall (string friendId) {
		if (Application.platform == RuntimePlatform.Android) {
			SocialClass.CallStatic("vkPostOnFriendWall",friendId,PluginDefine.VK_FRIEND_WALL_LINK, 0, 0);
		}
	}
	public static void vkInviteFriend (string inviteUserId) {
		if (!fbInitiated) {
			fbInit();
		}
		if (Application.platform == RuntimePlatform.Android) {
			SocialClass.CallStatic("vkInviteFriend",inviteUserId,0,0);
		}
	}
	public static void vkLogout () {
		if (!vkInitiated) {
			vkInit();
		}
		if (Application.platform == RuntimePlatform.Android) {
			SocialClass.CallStatic("vkLogout");
		}
	}
	/// <summary>
	/// Like fbInit, each call sets vkLogining, and vkInitiated becomes true on Android only.
	/// </summary>
	private static void vkInit () {
		status.vkLogining = true;
		if (Application.platform == RuntimePlatform.Android) {
			SocialClass.CallStatic("vkInit",PluginDefine.vkApplicationId);
			vkInitiated = true;
		}
	}
	private static void vkRequestUser () {
		// The VK users.get method with profile and photo fields; the plugin replies with VK_USER
		// or VK_USERERROR.
		vkRequest("https://api.vk.com/method/users.get?fields=uid,screen_name,first_name,last_name,sex,bdate,country,photo,photo_medium_rec&uids=",VK_USER,VK_USERERROR);
	}
	private static void vkRequestFriends () {
		vkRequest("https://api.vk.com/method/friends.get?fields=uid,screen_name,photo,photo_medium_rec&uid=",VK_FRIENDS,VK_FRIENDERROR);
	}
	/// <summary>
	/// The reply is a list of ids that vkParceShowInstalledApp matches against vkFriends. It shares
	/// the error tag VK_FRIENDERROR with the friends request.
	/// </summary>
	private static void vkRequestFriendsWithApplication () {
		vkRequest("https://api.vk.com/method/friends.getAppUsers?uid=",VK_APPFRIENDS,VK_FRIENDERROR);
	}
	/// <summary>
	/// First of two update steps: VK_UPDFRIENDS parses the list, then
	/// vkUpdateFriendsWithApplication asks for app users, and VK_UPDAPPFR calls the delegate.
	/// </summary>
	private static void vkUpdateFriends (ErrorReceiver BackReceiver = null) {
		vkFriendsUpdatedDelegate = BackReceiver;
		vkRequest("https://api.vk.com/method/friends.get?fields=uid,screen_name,photo,photo_medium_rec&uid=",VK_UPDFRIENDS,VK_UPDERROR);
	}
	private static void vkUpdateFriendsWithApplication () {
		vkRequest("https://api.vk.com/method/friends.getAppUsers?uid=",VK_UPDAPPFR,VK_UPDERROR);
	}
	private static void vkRequest (string key, int tag, int errorTag) {
		if (!vkInitiated) {
			vkInit();
		}
		if (Application.platform == RuntimePlatform.Android) {
			SocialClass.CallStatic("vkRequest", key, tag, errorTag);
		}
	}
	private static string vkGetMessage () {
		if (!vkInitiated) {
			vkInit();
		}
		string data = string.Empty;
		if (Application.platform == RuntimePlatform.Android) {
			data = SocialClass.CallStatic<string>("vkGetMessage");
		}
		return data;
	}
	/// <summary>
	/// Pushs the notification message to friendly user.
	/// </summary>
	/// <param name='id'>
	/// Server ID.
	/// </param>
	/// <param name='iOsMessage'>
	/// iOS message.
	/// </param>
	/// <param name='androidMessage'>
	/// Android message.
	/// </param>
	/// <param name='androidParameter'>
	/// Android parameter.
	/// </param>
	/// <param name='androidTitle'>
	/// Android title.
	/// </param>
	public static void PushNotificationMessage (string id , string iOsMessage , string androidMessage , string androidTitle, string androidParameter="0") {
		// The push request gives no result callback; its outcome is only logged.
		instance.StartCoroutine(PushMessage(id,iOsMessage,androidMessage, androidTitle, androidParameter));
	}
	/// <summary>
	/// Sends the save.
	/// </summary>
	/// <param name='sessionId'>
	/// Session identifier.
	/// </param>
	/// <param name='save'>
	/// Save.
	/// </param>
	/// <param name='resultReceiver'>
	/// Result receiver.
	/// </param>
	public static void SendSave (ulong sessionId, byte[] save,ErrorReceiver resultReceiver = null){
		// This and the wrappers that follow only start the matching coroutine on instance and
		// return at once, so results arrive later through the receiver.
		instance.StartCoroutine(SendSaveInfo(sessionId,save,resultReceiver));
	}
	/// <summary>
	/// Gets the save.
	/// </summary>
	/// <param name='SessionId'>
	/// Session identifier.
	/// </param>
	/// <param name='getSaveDelegate'>
	/// Get save delegate.
	/// </param>
	public static void GetSave(ulong SessionId, ErrorReceiver getSaveDelegate = null){
		instance.StartCoroutine (GetSaveInfo (SessionId, getSaveDelegate));
	}

	/// <summary>
	/// Sends the session.
	/// </summary>
	/// <param name='sessionId'>
	/// Session identifier.
	/// </param>
	/// <param name='state'>
	/// State.
	/// </param>
	/// <param name='stamp'>
	/// Stamp.
	/// </param>
	/// <param name='resultReceiver'>
	/// Result receiver.
	/// </param>
	public static void SendSession (ulong sessionId, int state, int stamp, ErrorReceiver resultReceiver = null){
		instance.StartCoroutine (SendSessionInfo (sessionId, state, stamp, resultReceiver));
	}
	/// <summary>
	/// Sends the session.
	/// </summary>
	/// <param name='session'>
	/// Session.
	/// </param>
	/// <param name='resultReceiver'>
	/// Result receiver.
	/// </param>
	public static void SendSession (SocialTypes.Session session, ErrorReceiver resultReceiver = null){
		// Unpacks the struct; hasOnServer is not sent.
		instance.StartCoroutine (SendSessionInfo (session.sessionId, session.state, session.stamp, resultReceiver));
	}
	/// <summary>
	/// Gets the session.
	/// </summary>
	/// <param name='SessionId'>
	/// Session identifier.
	/// </param>
	/// <param name='resultDelegate'>
	/// Result delegate.
	/// </param>
	public static void GetSession(ulong SessionId, ErrorReceiver resultDelegate = null){
		instance.StartCoroutine (GetSessionInfo (SessionId, resultDelegate));
	}
	/// <summary>
	/// Gets the sessions list.
	/// </summary>
	/// <param name='SessionId'>
	/// Session identifier.
	/// </param>
	/// <param name='resultDelegate'>
	/// Result delegate.
	/// </param>
	public static void GetSessionsList(ulong[] SessionId, ErrorReceiver resultDelegate = null){
		instance.StartCoroutine (GetSessionsListInfo (SessionId, resultDelegate));
	}
	/// <summary>
	/// Sends the achievment.
	/// </summary>
	/// <param name='AchievmentId'>
	/// Achievment identifier.
	/// </param>
	/// <param name='Value'>
	/// Value.
	/// </param>
	/// <param name='resultDelegate'>
	/// Result delegate.
	/// </param>
	public static void SendAchievment(int AchievmentId, int Value = 0,ErrorReceiver resultDelegate = null){
		// The coroutine posts the static uid, so a login has to have set it first.
		instance.StartCoroutine (SendAchievmentInfo (AchievmentId, Value, resultDelegate));
	}
	/// <summary>
	/// Gets the achievments.
	/// </summary>
	/// <param name='resultDelegate'>
	/// Result delegate.
	/// </param>
	public static void GetAchievments(ErrorReceiver resultDelegate = null){
		instance.StartCoroutine (GetAchievmentsInfo (resultDelegate));
	}
	/// <summary>
	/// Sends the bill.
	/// </summary>
	/// <param name='freeGames'>
	/// Free games.
	/// </param>
	/// <param name='pay'>
	/// Pay.
	/// </param>
	/// <param name='state'>
	/// State.
	/// </param>
	/// <param name='resultDelegate'>
	/// Result delegate.
	/// </param>
	public static void SendBill(int freeGames, int pay = 0, int state = 0,ErrorReceiver resultDelegate = null){
		instance.StartCoroutine (SendBillInfo (freeGames, pay, state, resultDelegate));
	}
	/// <summary>
	/// Gets the bill.
	/// </summary>
	/// <param name='resultDelegate'>
	/// Result delegate.
	/// </param>
	public static void GetBill(ErrorReceiver resultDelegate = null){
		instance.StartCoroutine (GetBillInfo (resultDelegate));
	}

	/// <summary>
	/// Sends the statistic.
	/// </summary>
	/// <param name='result'>
	/// Result.
	/// </param>
	/// <param name='uid'>
	/// User idS
	/// </param>
	/// <param name='enemyUid'>
	/// Enemy user id.
	/// </param>
	/// <param name='points'>
	/// Points.
	/// </param>
	/// <param name='enemyPoints'>
	/// Enemy points.
	/// </param>
	/// <param name='resultDelegate'>
	/// Result delegate.
	/// </param>
	public static void SendStatistic(SocialTypes.GameResult result,int uid, int enemyUid, int points = 0, int enemyPoints = 0, ErrorReceiver resultDelegate = null, string comment=""){
		// The int uid parameter shadows the static uid field, so the caller's value is the one
		// posted.
		instance.StartCoroutine (SendStatisticInfo (result, uid, enemyUid, points, enemyPoints, resultDelegate, comment));
	}

	/// <summary>
	/// Gets the user.
	/// </summary>
	/// <param name='userId'>
	/// User identifier.
	/// </param>
	/// <param name='resultDelegate'>
	/// Result delegate.
	/// </param>
	public static void GetUser(string userId, ErrorReceiver resultDelegate = null){
		instance.StartCoroutine (GetUserInfo (userId, resultDelegate));
	}

	/// <summary>
	/// Updates the friends statistics.
	/// </summary>
	/// <param name='resultDelegate'>
	/// Result delegate.
	/// </param>
	public static void UpdateFriendsStatistics(ErrorReceiver resultDelegate = null){
		// mergeFriends calls this without a receiver after every merge.
		instance.StartCoroutine (UpdateFriendsStatisticsInfo (resultDelegate));
	}

	/// <summary>
	/// Sends the message.
	/// </summary>
	/// <param name='message'>
	/// Message.
	/// </param>
	/// <param name='userId'>
	/// User identifier.
	/// </param>
	/// <param name='senderId'>
	/// Sender identifier.
	/// </param>
	/// <param name='resultDelegate'>
	/// Result delegate.
	/// </param>
	public static void SendMessage(string message, string userId, string senderId, ErrorReceiver resultDelegate = null){
		instance.StartCoroutine (SendMessageToServer (message, userId, senderId, resultDelegate));
	}

	/// <summary>
	/// Gets the message.
	/// </summary>
	/// <param name='userId'>
	/// User identifier.
	/// </param>
	/// <param name='resultDelegate'>
	/// Result delegate.
	/// </param>
	public static void GetMessage(string userId, ErrorReceiver resultDelegate = null){
		instance.StartCoroutine (GetMessageFromServer (userId, resultDelegate));
	}

	/// <summary>
	/// Updates the player status.
	/// </summary>
	/// <param name='userId'>
	/// User identifier.
	/// </param>
	/// <param name='status'>
	/// Status.
	/// </param>
	/// <param name='resultDelegate'>
	/// Result delegate.
	/// </param>
	public static void UpdatePlayerStatus(string userId, SocialTypes.PlayerStatus status, ErrorReceiver resultDelegate = null){
		// The coroutine also sets user.onlineStatus locally before the request is sent.
		instance.StartCoroutine (UpdatePlayerStatusInfo (userId, status, resultDelegate));
	}
	public static void GetFriendsStatus(ErrorReceiver resultDelegate = null){
		instance.StartCoroutine (GetFriendsStatusInfo (resultDelegate));
	}
	private const string URL_SEND_PURCHASE_INFO = "http://203.0.113.10/purchases/add_purchase_info_service.php"; 
	/// <summary>
	/// Sends the purchase info.
	/// </summary>
	/// <param name='bundleName'>
	/// Bundle name.
	/// </param>
	/// <param name='locale'>
	/// Locale.
	/// </param>
	/// <param name='comment'>
	/// Comment.
	/// </param>
	/// <param name='resultDelegate'>
	/// Result delegate.
	/// </param>
	public static void SendPurchaseInfo(string bundleName, string locale, string comment="", ErrorReceiver resultDelegate = null){
		instance.StartCoroutine (SendPurchaseInfoEnum(bundleName, locale, comment, resultDelegate));
	}
	/// <summary>
	/// Posts name, locale and comment. Only a transport error counts as failure, and the response
	/// text is logged without being checked.
	/// </summary>
	static IEnumerator SendPurchaseInfoEnum(string bundleName, string locale, string comment, ErrorReceiver resultDelegate = null){
		WWWForm form = new WWWForm();
		form.AddField("name", bundleName);
		form.AddField("locale", locale);
		form.AddField("comment", comment);
		WWW request = new WWW(atServer(URL_SEND_PURCHASE_INFO), form);
		yield return request;
		if (request.error != null){
			Debug.Log ("Send Purchase error:"+request.error);
			if (resultDelegate!=null){
				resultDelegate(SocialTypes.CatchedErrors.NetworkError);
			}
		} else {
			Debug.Log ("Purchase info sended:"+request.text);
			if (resultDelegate!=null)
			{
				resultDelegate (SocialTypes.CatchedErrors.None);
			}
		}
	}

	/// <summary>
	/// id is already a string, so ToString returns it unchanged. Success and failure are only
	/// logged.
	/// </summary>
	public static IEnumerator PushMessage (string id, string iOsMessage, string androidMessage, string androidTitle, string androidParameter="0"){
		WWWForm form = new WWWForm();
		form.AddField("uid", id.ToString());
		form.AddField("message", iOsMessage);
		form.AddField("messageAndroid", androidMessage);
		form.AddField("title", androidTitle);
		form.AddField("type", androidParameter);
		WWW request = new WWW(atServer(URL_PUSH_MESSAGE), form);
		yield return request;
		if (request.error != null){
			Debug.Log ("Push send error:"+request.error);
		} else {
			Debug.Log("Push message sended:"+request.text);
		}
	}
	public static IEnumerator SendSaveInfo (ulong sessionId, byte[] save, ErrorReceiver resultReceiver = null)
	{
		WWWForm form = new WWWForm ();

		form.AddField ("sessionId", sessionId.ToString());
		// Sends the bytes as a file field named "save" with file name "save.sv", which makes the
		// WWWForm a multipart form.
		form.AddBinaryData("save", save, "save.sv");
		WWW request = new WWW (atServer(URL_SEND_SAVE), form);
		Debug.Log ("BEFORE SEND REQUEST");
		yield return request;
		if (request.error != null) {
			Debug.Log("Save send error:"+request.error);
			isLastTransactionToServerSuccessful = false;
			if (resultReceiver != null){resultReceiver(SocialTypes.CatchedErrors.NetworkError);}
		} else {
			Debug.Log("Save sended:"+request.text);
			isLastTransactionToServerSuccessful = true;
			if (resultReceiver != null){resultReceiver(SocialTypes.CatchedErrors.None);}
		}
	}
	public static IEnumerator GetSaveInfo (ulong SessionId, ErrorReceiver resultReceiver = null){
		
		WWWForm form = new WWWForm();
		
		// The fetch posts the id as "session", while SendSaveInfo posts it as "sessionId".
		form.AddField ("session", SessionId.ToString());
		WWW request = new WWW (atServer(URL_GET_SAVE), form);
	
		yield return request;
		if (request.error != null) {
			Debug.Log("Get Session info error:"+request.error);
			isLastTransactionToServerSuccessful = false;
			if (resultReceiver != null){resultReceiver(SocialTypes.CatchedErrors.NetworkError);}
		} else {
			Debug.Log("Get save len:"+request.text.Length.ToString());
			// The response bytes are copied into a new array, and savedResultFromServer is set
			// only when there is no network error.
			savedResultFromServer = new byte[request.bytes.Length];
			request.bytes.CopyTo(savedResultFromServer,0);
			isLastTransactionToServerSuccessful = true;
			if (resultReceiver != null){resultReceiver(SocialTypes.CatchedErrors.None);}
		}
	}
	public static IEnumerator SendSessionInfo (ulong sessionId, int state, int stamp, ErrorReceiver resultReceiver = null){
		
		WWWForm form = new WWWForm();
		
		form.AddField ("state", state.ToString());
		form.AddField ("stamp", stamp.ToString());
		form.AddField ("sessionId", sessionId.ToString());
		WWW request = new WWW (atServer(URL_SEND_SESSION), form);
		yield return request;
		if (request.error != null) {
			isLastTransactionToServerSuccessful = false;
			Debug.Log("Session send error:"+request.error);
			if (resultReceiver != null){resultReceiver(SocialTypes.CatchedErrors.NetworkError);}
		} else {
			isLastTransactionToServerSuccessful = true;
			Debug.Log("Session sended:"+request.text);
			if (resultReceiver != null){resultReceiver(SocialTypes.CatchedErrors.None);}
		}
	}
	public static IEnumerator GetSessionInfo(ulong SessionId, ErrorReceiver resultDelegate = null){
		WWWForm form = new WWWForm();
		form.AddField ("session", SessionId.ToString());
		WWW request = new WWW (atServer(URL_GET_SESSION), form);
		yield return request;	
		Debug.Log (request.text);
		// Defaults are zero and false. If "session" holds several entries, the loop overwrites the
		// fields, so the last entry wins.
		SocialTypes.Session session;
		session.sessionId = 0;
		session.stamp = 0;
		session.state = 0;
		session.hasOnServer = false;	
		try
		{
			JsonData reader = JsonMapper.ToObject (request.text);
			if (reader["session"]!=null)
			{
				for (int i=0;i<reader["session"].Count;i++)
				{
					session.sessionId = ulong.Parse((string)reader["session"][i]["sessionId"]);
					session.state = int.Parse((string)reader["session"][i]["state"]);
					session.stamp = int.Parse((string)reader["session"][i]["stamp"]);
					// hasOnServer is true only when hasValue is the string "1".
					session.hasOnServer = ((string)reader["session"][i]["hasValue"]) == "1";
				}
			}
		} catch (Exception e) {
			isLastTransactionToServerSuccessful = false;
			Debug.Log("Session parce error: "+e.Message+request.text);
			if (resultDelegate!=null){resultDelegate(SocialTypes.CatchedErrors.ParceError);}
			if (request.error == null) yield break;
		}
		if (request.error != null) {
			isLastTransactionToServerSuccessful = false;
			Debug.Log("Get Session info error:"+request.error);
			if (resultDelegate!=null){resultDelegate(SocialTypes.CatchedErrors.NetworkError);}
		} else {
			isLastTransactionToServerSuccessful = true;
			Debug.Log("Get Session info succeed: "+request.text);
			// sessionFromServer changes only on this path, so a failure leaves the previous value.
			sessionFromServer = session;
			if (resultDelegate != null){resultDelegate(SocialTypes.CatchedErrors.None);}
		}
	}
	public static IEnumerator GetSessionsListInfo(ulong[] SessionId, ErrorReceiver resultDelegate = null){
			WWWForm form = new WWWForm();
		string SessionIds = string.Empty;
		// Ids are joined with a trailing semicolon, for example {3, 7} becomes "3;7;". The request
		// goes to the same endpoint and field as GetSessionInfo.
		for (int i=0;i<SessionId.Length;i++){
			SessionIds+=SessionId[i].ToString()+";";
		}
		form.AddField ("session", SessionIds);
		WWW request = new WWW (atServer(URL_GET_SESSION), form);
		yield return request;	
		Debug.Log (request.text);
		try
		{
			JsonData reader = JsonMapper.ToObject (request.text);
			if (reader["session"]!=null)
			{
				// The static array is replaced before the loop runs, so a parse error partway
				// leaves it partly filled.
				sessionsListFromServer = new SocialTypes.Session[reader["session"].Count];
				for (int i=0;i<reader["session"].Count;i++)
				{
					sessionsListFromServer[i].sessionId = ulong.Parse((string)reader["session"][i]["sessionId"]);
					sessionsListFromServer[i].state = int.Parse((string)reader["session"][i]["state"]);
					sessionsListFromServer[i].stamp = int.Parse((string)reader["session"][i]["stamp"]);
					sessionsListFromServer[i].hasOnServer = ((string)reader["session"][i]["hasValue"]) == "1";
				}
			}
		} catch (Exception e) {
			isLastTransactionToServerSuccessful = false;
			Debug.Log("Session parce error: "+e.Message+request.text);
			if (resultDelegate!=null){resultDelegate(SocialTypes.CatchedErrors.ParceError);}
			if (request.error == null) yield break;
		}
		if (request.error != null) {
			isLastTransactionToServerSuccessful = false;
			Debug.Log("Get Session info error:"+request.error);
			if (resultDelegate!=null){resultDelegate(SocialTypes.CatchedErrors.NetworkError);}
		} else {
			isLastTransactionToServerSuccessful = true;
			Debug.Log("Get Session info succeed: "+request.text);
			if (resultDelegate != null){resultDelegate(SocialTypes.CatchedErrors.None);}
		}
	}

	public static IEnumerator SendAchievmentInfo (int AchievmentId, int Value = 0, ErrorReceiver resultDelegate = null){	
		WWWForm form = new WWWForm();
		form.AddField ("uid", uid);
		form.AddField ("AchievmentId", AchievmentId.ToString());
		form.AddField ("value", Value.ToString());
		WWW request = new WWW (atServer(URL_SEND_ACHIEVMENT), form);
		yield return request;
		if (request.error != null) {
			Debug.Log("Achievment sended error:"+request.error);
			if (resultDelegate!=null){resultDelegate(SocialTypes.CatchedErrors.NetworkError);}
		} else {
			Debug.Log("Achievment sended:"+request.text);
			if (resultDelegate != null){resultDelegate(SocialTypes.CatchedErrors.None);}
		}
	}
	public static IEnumerator GetAchievmentsInfo (ErrorReceiver resultDelegate = null){
		WWWForm form = new WWWForm();
		form.AddField ("uid", uid);
		WWW request = new WWW (atServer(URL_GET_ACHIEVMENTS), form);
		yield return request;	
		Debug.Log (request.text);	
		// Results go into a local array, and achievmentsFromServer is replaced only when parsing
		// succeeds and no network error occurred.
		SocialTypes.Achievement[] Achievments = new SocialTypes.Achievement[0];
		try
		{
			JsonData reader = JsonMapper.ToObject (request.text);
			if (reader["achievement"]!=null)
			{
				Achievments = new SocialTypes.Achievement[reader["achievement"].Count];
				for (int i=0;i<reader["achievement"].Count;i++)
				{
					Achievments[i].id = int.Parse((string)reader["achievement"][i]["AchievementId"]);
					Achievments[i].val = int.Parse((string)reader["achievement"][i]["Value"]);
				}
			}
		} catch (Exception e) {
			isLastTransactionToServerSuccessful = false;
			Debug.Log("Achievments parce error: "+e.Message+request.text);
			if (resultDelegate!=null){resultDelegate(SocialTypes.CatchedErrors.ParceError);}
			if (request.error == null) yield break;
		}
		if (request.error != null) {
			isLastTransactionToServerSuccessful = false;
			Debug.Log("Get Achievments info error:"+request.error);
			if (resultDelegate!=null){resultDelegate(SocialTypes.CatchedErrors.NetworkError);}
		} else {
			isLastTransactionToServerSuccessful = true;
			Debug.Log("Get Achievments succeed");
			achievmentsFromServer = Achievments;
			if (resultDelegate!=null){resultDelegate(SocialTypes.CatchedErrors.None);}
		}
	}

	public static IEnumerator SendBillInfo (int freeGames, int pay = 0, int state = 0, ErrorReceiver resultDelegate = null){	
		
		WWWForm form = new WWWForm();
		
		form.AddField ("uid", uid);
		form.AddField ("freeGames", freeGames.ToString());
		form.AddField ("pay", pay.ToString());
		form.AddField ("state", state.ToString());
		WWW request = new WWW (atServer(URL_SEND_BILL), form);
		yield return request;
		if (request.error != null) {
			Debug.Log("Bill send error:"+request.error);
			if (resultDelegate!=null){resultDelegate(SocialTypes.CatchedErrors.NetworkError);}
		} else {
			Debug.Log("Bill sended:"+request.text);
			if (resultDelegate != null){resultDelegate(SocialTypes.CatchedErrors.None);}
		}
	}
	public static IEnumerator GetBillInfo (ErrorReceiver resultDelegate = null){
		WWWForm form = new WWWForm();
		form.AddField ("uid", uid);
		WWW request = new WWW (atServer(URL_GET_BILL), form);
		yield return request;	
		Debug.Log (request.text);
		
		SocialTypes.Bill bill;
		bill.state = 0;
		bill.pay = 0;
		bill.freeGames = 0;
		// DateTime.Now is used when no entry has lastPayDate. As with sessions, the last entry in
		// "bill" wins.
		bill.date = DateTime.Now;
		Debug.Log (request.text);
		try
		{
			JsonData reader = JsonMapper.ToObject (request.text);
			if (reader["bill"]!=null)
			{
				for (int i=0;i<reader["bill"].Count;i++)
				{
					bill.freeGames = int.Parse((string)reader["bill"][i]["freeGames"]);
					bill.pay = int.Parse((string)reader["bill"][i]["pay"]);
					bill.state = int.Parse((string)reader["bill"][i]["state"]);
					if (reader["bill"][i]["lastPayDate"]!=null){
						bill.date = DateTime.Parse((string)reader["bill"][i]["lastPayDate"]);
					}
				}
			}
		} catch (Exception e) {
			isLastTransactionToServerSuccessful = false;
			Debug.Log("Bill parce error: "+e.Message+request.text);
			if (resultDelegate!=null){resultDelegate(SocialTypes.CatchedErrors.ParceError);}
			if (request.error == null) yield break;
		}
		if (request.error != null) {
			isLastTransactionToServerSuccessful = false;
			Debug.Log("Get Bill info error:"+request.error);
			if (resultDelegate!=null){resultDelegate(SocialTypes.CatchedErrors.NetworkError);}
		} else {
			isLastTransactionToServerSuccessful = true;
			Debug.Log("Get Bill succeed");
			billFromServer = bill;
			if (resultDelegate!=null){resultDelegate(SocialTypes.CatchedErrors.None);}
		}
	}
	public static IEnumerator SendStatisticInfo (SocialTypes.GameResult result, int uid, int enemyUid, int points = 0, int enemyPoints = 0, ErrorReceiver resultReceiver = null, string comment="")
	{
		WWWForm form = new WWWForm();
		// The byte enum is sent as its number: Losse 0, Win 1, Tie 2.
		form.AddField ("state", ((int)result).ToString());
		form.AddField ("uid", uid.ToString());
		form.AddField ("enemyuid", enemyUid.ToString());
		form.AddField ("points", points.ToString());
		form.AddField ("enemypoints", enemyPoints.ToString());
		form.AddField ("comment", comment);
		WWW request = new WWW (atServer(URL_SEND_STATISTIC), form);
		yield return request;
		if (request.error != null) {
			isLastTransactionToServerSuccessful = false;
			Debug.Log("Statistic send error:"+request.error);
			if (resultReceiver != null){resultReceiver(SocialTypes.CatchedErrors.NetworkError);}
		} else {
			isLastTransactionToServerSuccessful = true;
			Debug.Log("Statistic sended:"+request.text);
			if (resultReceiver != null){resultReceiver(SocialTypes.CatchedErrors.None);}
		}
	}

	/// <summary>
	/// Writes the fields of the shared userInfo object one by one, so a parse error partway leaves
	/// some fields updated and others not.
	/// </summary>
	public static IEnumerator GetUserInfo (string userId, ErrorReceiver resultReceiver = null)
	{
		Debug.Log("GetUserInfo");
		WWWForm form = new WWWForm();
		form.AddField ("uid", userId);
		WWW request = new WWW (atServer(URL_GET_USER), form);
		yield return request;
		try
		{
			JsonData reader = JsonMapper.ToObject (request.text);
			if (reader["response"]!=null)
			{
				// Only the first element of "response" is read, and the numeric fields arrive as
				// strings.
				userInfo.serverId = (string)reader["response"][0]["id"];
				userInfo.name = (string)reader["response"][0]["name"];
				userInfo.photo = (string)reader["response"][0]["photo"];
				userInfo.games = int.Parse((string)reader["response"][0]["games"]);
				userInfo.wins = int.Parse((string)reader["response"][0]["wins"]);
				userInfo.losses = int.Parse((string)reader["response"][0]["losses"]);
			}
		} catch (Exception e) {
			if (resultReceiver != null){resultReceiver(SocialTypes.CatchedErrors.ParceError);}
			Debug.Log(e.ToString());
			isLastTransactionToServerSuccessful = false;
			if (request.error == null) yield break;
		}
		if (request.error != null) {
			if (resultReceiver != null){resultReceiver(SocialTypes.CatchedErrors.NetworkError);}
			isLastTransactionToServerSuccessful = false;
		} else {
			if (resultReceiver != null){resultReceiver(SocialTypes.CatchedErrors.None);}
			isLastTransactionToServerSuccessful = true;
		}
	}

	public static IEnumerator SendMessageToServer(string message, string userId, string senderId, ErrorReceiver resultReceiver = null){
		WWWForm form = new WWWForm();
		form.AddField ("userId", userId);
		form.AddField ("senderId", senderId);
		form.AddField ("message", message);
		
		WWW request = new WWW (atServer(URL_SEND_MESSAGE), form);
		yield return request;
		if (request.error != null) {
			Debug.Log ("SendMessage send error:" + request.error);
			if (resultReceiver != null){resultReceiver(SocialTypes.CatchedErrors.NetworkError);}
			isLastTransactionToServerSuccessful = false;
		} else {
			Debug.Log ("SendMessage sended:" + request.text);
			if (resultReceiver != null){resultReceiver(SocialTypes.CatchedErrors.None);}
			isLastTransactionToServerSuccessful = true;
		}
	}

	/// <summary>
	/// JSON is parsed only when the request succeeded, and lastMessage takes the text of the first
	/// entry in "message".
	/// </summary>
	public static IEnumerator GetMessageFromServer(string userId, ErrorReceiver resultReceiver = null)
	{
		WWWForm form = new WWWForm();
		form.AddField("uid", userId);
		
		WWW request = new WWW(atServer(URL_GET_MESSAGE), form);
		yield return request;
		if(request.error !=null){
			Debug.Log("getMessage error:"+request.error);
			if (resultReceiver != null){resultReceiver(SocialTypes.CatchedErrors.NetworkError);}
			isLastTransactionToServerSuccessful = false;
		} else {
			try
			{
				JsonData reader = JsonMapper.ToObject (request.text);
				if (reader["message"]!=null)
				{
					lastMessage = (string)reader["message"][0]["message"];
				}
			} catch (JsonException e) {
				if (resultReceiver != null){resultReceiver(SocialTypes.CatchedErrors.ParceError);}
				Debug.Log(e.ToString());
				isLastTransactionToServerSuccessful = false;
				yield break;
			}
			Debug.Log("getMessage:"+request.text);
			if (resultReceiver != null){resultReceiver(SocialTypes.CatchedErrors.None);}
			isLastTransactionToServerSuccessful = true;
		}
	}


	public static IEnumerator UpdateFriendsStatisticsInfo (ErrorReceiver resultReceiver = null)
	{
		WWWForm form = new WWWForm();
		// Friends are identified by socialId joined with semicolons, for example "11;42;".
		string fid = string.Empty;
		foreach (SocialTypes.User usr in friendsWithApp){
			fid += usr.socialId+";";
		}
		form.AddField("friends", fid);
		WWW request = new WWW (atServer(URL_GET_FRIENDS), form);
		yield return request;
		SocialTypes.User[] serverUsers = new SocialTypes.User[0];
		try {
			JsonData reader = JsonMapper.ToObject (request.text);
			if (reader["response"]!=null)
			{
				serverUsers = new SocialTypes.User[reader["response"].Count];
				for (int i=0;i<reader["response"].Count;i++)
				{
					serverUsers[i] = new SocialTypes.User();
					serverUsers[i].serverId = (string)reader["response"][i]["uid"];
					// An entry with both keys ends up with the VK id and social 1, because that
					// assignment comes second.
					if (reader["response"][i].ContainsKey("fbid")){
						serverUsers[i].socialId = (string)reader["response"][i]["fbid"];
						serverUsers[i].social = 0;
					}
					if (reader["response"][i].ContainsKey("vkid")){
						serverUsers[i].socialId = (string)reader["response"][i]["vkid"];
						serverUsers[i].social = 1;
					}
					serverUsers[i].games = int.Parse((string)reader["response"][i]["games"]);
					serverUsers[i].wins = int.Parse((string)reader["response"][i]["wins"]);
					serverUsers[i].losses = int.Parse((string)reader["response"][i]["losses"]);
					serverUsers[i].points = int.Parse((string)reader["response"][i]["points"]);

				}
			    
		
			}
			// The flag is set inside the try, so it marks a successful parse. The check below then
			// decides between a network error and merging the statistics.
			isLastTransactionToServerSuccessful = true;
		} catch (Exception e) {
			if (resultReceiver != null){resultReceiver(SocialTypes.CatchedErrors.ParceError);}
			Debug.Log(e.ToString());
			isLastTransactionToServerSuccessful = false;
		}
		if (isLastTransactionToServerSuccessful){
			if (request.error != null) {
				if (resultReceiver != null){resultReceiver(SocialTypes.CatchedErrors.NetworkError);}
				isLastTransactionToServerSuccessful = false;
			} else {
				// Matches server entries to friends by socialId alone and copies games, serverId,
				// wins, losses and points onto the first match; the nested loops compare every
				// pair.
				for (int j=0;j<serverUsers.Length;j++){
					for (int i=0;i<friendsWithApp.Length;i++){
						if (serverUsers[j].socialId == friendsWithApp[i].socialId){
							friendsWithApp[i].games = serverUsers[j].games;
							friendsWithApp[i].serverId = serverUsers[j].serverId;
							friendsWithApp[i].wins = serverUsers[j].wins;
							friendsWithApp[i].losses = serverUsers[j].losses;
							friendsWithApp[i].points = serverUsers[j].points;
                            break;
						}
					}
				}
				if (resultReceiver != null){resultReceiver(SocialTypes.CatchedErrors.None);}
			}
		}
	}

	/// <summary>
	/// Sends the serverId fields of the two profiles as vkid and fbid. It has no receiver; errors
	/// are only logged, and players is replaced when "response" is present.
	/// </summary>
	public static IEnumerator GetUsers(){
		WWWForm form = new WWWForm();
        if (vkUser.serverId != null) {
            form.AddField("vkid", vkUser.serverId);
        }
        if (fbUser.serverId != null) {
            form.AddField("fbid", fbUser.serverId);
        }
        
        WWW request = new WWW(atServer(URL_GET_USERS), form);
        yield return request;
        try
        {
            JsonData reader = JsonMapper.ToObject(request.text);
            if (reader["response"] != null)
            {
                players = new SocialTypes.User[reader["response"].Count];
                for (int i = 0; i < reader["response"].Count; i++)
                {
                    players[i] = new SocialTypes.User();

                    if (reader["response"][i]["id"] != null)
                        players[i].serverId = (string)reader["response"][i]["id"];
                    if (reader["response"][i]["name"] != null)
                        players[i].name = (string)reader["response"][i]["name"];
                    if (reader["response"][i]["photo"] != null)
                        players[i].photo = (string)reader["response"][i]["photo"];
                    
                }
                
        
            }
        }
        catch (JsonException e)
        {
            Debug.Log("User info parce error: " + e.Message + request.text);
        }
        if (request.error != null)
        {
            Debug.Log("Get user info error:" + request.error);
        }
        else
        {
            Debug.Log("Get user info success");
        }
        
    }

	/// <summary>
	/// Prefers the stored uid and otherwise sends the social ids. A successful reply stores uid in
	/// PlayerPrefs and sets UserInfoLoaded, even when it has no "response" key.
	/// </summary>
	private static IEnumerator GetUser(ErrorReceiver resultReceiver = null){
		if (!UserInfoLoaded) {
			WWWForm form = new WWWForm ();
			if (uid != null) {
				form.AddField ("uid", uid);
			} else {
				if (vkUser.socialId != null) {
					form.AddField ("vkid", vkUser.socialId);
				}
				if (fbUser.serverId != null) {
					form.AddField ("fbid", fbUser.socialId);
				}
			}
			WWW request = new WWW (atServer(URL_GET_USER), form);
			yield return request;
			if (request.error != null) {
				if (resultReceiver != null) {
					resultReceiver (SocialTypes.CatchedErrors.NetworkError);
				}
				Debug.Log ("Get user error:" + request.error);
			} else {
				try {
					JsonData reader = JsonMapper.ToObject (request.text);
                    if (reader.ContainsKey("response")&&reader["response"] != null)
                    {
                        user.serverId = (string)reader["response"][0]["id"];
                        uid = (string)reader["response"][0]["id"];
                        user.name = (string)reader["response"][0]["name"];
                        user.photo = (string)reader["response"][0]["photo"];
                        user.games = int.Parse((string)reader["response"][0]["games"]);
                        Debug.Log("wins");
                        user.wins = int.Parse((string)reader["response"][0]["wins"]);
                        Debug.Log("loses");
                        user.losses = int.Parse((string)reader["response"][0]["losses"]);
                        PlayerPrefs.SetString("uid", uid);
                    }
				} catch (JsonException e) {
					Debug.Log("Get user parse error" +e.Message);
					if (resultReceiver != null) {
						resultReceiver (SocialTypes.CatchedErrors.ParceError);
					}
					yield break;
				}
				if (resultReceiver != null) {
					resultReceiver (SocialTypes.CatchedErrors.None);
				}
				UserInfoLoaded = true;
			}
		}
	}
	/// <summary>
	/// The add-user service answers with the new uid as plain integer text. On success the profile
	/// is fetched through GetUser, and its callback sets UserDataGet or Error.
	/// </summary>
	private IEnumerator SendVKUserData(ErrorReceiver resultReceiver = null){
		Debug.Log("send vk user data");
		WWWForm form = new WWWForm();
		if (uid!=null) {
			form.AddField("uid",uid);
		}
		// The other network's id is added when known; fbUser starts with a null socialId, so fbid
		// appears only after FB_USER has been handled.
		if (fbUser.socialId!=null){
			form.AddField("fbid",fbUser.socialId);
		}
		form.AddField("vkid",vkUser.socialId);
		form.AddField("name",vkUser.name);
		form.AddField("photo",vkUser.photo);
		if (androidToken!=null){
			form.AddField("user_android_token",androidToken);
		}
		WWW request = new WWW(atServer(URL_ADD_USER),form);
		yield return request;
		if (request.error == null){
			int newUid;
			bool isInt = int.TryParse(request.text,out newUid);
			if (isInt){
				uid = newUid.ToString();
				GetUser(uid,delegate(SocialTypes.CatchedErrors rec) {
					if(rec==SocialTypes.CatchedErrors.None){
						user=userInfo;
						status.UserDataGet=true;
						CheckStatus();
					} else {
						status.Error = true;
						Debug.Log("GetUser data from server error");
						CheckStatus();
					}
				});
				Debug.Log("Get new uid: "+request.text);
				// Called right after GetUser is started, before that fetch replies, so
				// vkUserDataSend can become true before UserDataGet.
				if (resultReceiver!=null){resultReceiver(SocialTypes.CatchedErrors.None);}
			} else {
				Debug.Log("Get new uid error: "+request.text);
				if (resultReceiver!=null){resultReceiver(SocialTypes.CatchedErrors.ParceError);}
			}
		} else {
			Debug.Log("Send vk user error:"+request.error);
			if (resultReceiver!=null){resultReceiver(SocialTypes.CatchedErrors.NetworkError);}
		}
	}
	/// <summary>
	/// Mirrors SendVKUserData with the roles of the two networks swapped.
	/// </summary>
	private IEnumerator SendFBUserData (ErrorReceiver resultReceiver = null) {
		WWWForm form = new WWWForm();
		if (uid!=null) {
			form.AddField("uid",uid);
		}
		if (vkUser.socialId!=null){
			form.AddField("vkid",vkUser.socialId);
		}
		form.AddField("fbid",fbUser.socialId);
		form.AddField("name",fbUser.name);
		form.AddField("photo",fbUser.photo);
		if (androidToken!=null){
			form.AddField("user_android_token",androidToken);
		}
		WWW request = new WWW(atServer(URL_ADD_USER),form);
		yield return request;
		if (request.error == null){
			int newUid;
			bool isInt = int.TryParse(request.text,out newUid);
			if (isInt){
				uid = newUid.ToString();
				// On success this makes user and userInfo the same object and sets UserDataGet; on
				// failure it sets Error, which CheckStatus reports.
				GetUser(uid,delegate(SocialTypes.CatchedErrors rec) {
					if(rec==SocialTypes.CatchedErrors.None){
						user=userInfo;
						status.UserDataGet=true;
						CheckStatus();
					} else {
						status.Error = true;
						Debug.Log("GetUser data from server error");
						CheckStatus();
					}
				});
				if (resultReceiver!=null){resultReceiver(SocialTypes.CatchedErrors.None);}
			} else {
				Debug.Log("Get new uid error: "+request.text);
				if (resultReceiver!=null){resultReceiver(SocialTypes.CatchedErrors.ParceError);}
			}
		} else {
			Debug.Log("Send vk user error:"+request.error);
			if (resultReceiver!=null){resultReceiver(SocialTypes.CatchedErrors.NetworkError);}
		}
	}
	/// <summary>
	/// The status parameter shadows the static LoadingProgress field, so status here is the
	/// PlayerStatus, sent as its number (Offline 0 through Playing 6).
	/// </summary>
	private static IEnumerator UpdatePlayerStatusInfo (string uid, SocialTypes.PlayerStatus status, ErrorReceiver resultReceiver = null)
	{
		WWWForm form = new WWWForm();
		form.AddField ("uid", uid);
		form.AddField ("status", ((int)status).ToString());
		user.onlineStatus = status;
		WWW request = new WWW (atServer(URL_UPDATE_STATUS), form);
		yield return request;
		if (request.error == null) {
			if (resultReceiver!=null){resultReceiver(SocialTypes.CatchedErrors.None);}
		} else {
			if (resultReceiver!=null){resultReceiver(SocialTypes.CatchedErrors.NetworkError);}
		}
	}
	private static IEnumerator GetFriendsStatusInfo(ErrorReceiver resultReceiver = null)
	{
		WWWForm form = new WWWForm ();
		string fid = string.Empty;
		// Builds a quoted list of server ids with the player's own uid last, for example serverIds
		// "4" and "9" and uid "2" give "\"4\",\"9\",\"2\"".
		foreach (SocialTypes.User usr in friendsWithApp) {
			fid += "\"" + usr.serverId + "\",";
		}
		fid += "\"" + uid + "\"";
		form.AddField ("uids", fid);
		WWW request = new WWW (atServer(URL_GET_STATUSES), form);
		yield return request;
		if (request.error != null) {
			Debug.Log(request.text);
			if (resultReceiver != null) {
				resultReceiver (SocialTypes.CatchedErrors.NetworkError);
			}
		} else {
			try {
				JsonData reader = JsonMapper.ToObject (request.text);
				if (reader ["response"] != null) {
					// Every friend is reset to Offline first, so friends missing from the reply
					// stay Offline; the entry for the player's own uid matches no friend.
					for (int i=0;i<friendsWithApp.Length;i++){
						friendsWithApp[i].onlineStatus = SocialTypes.PlayerStatus.Offline;
					}
					for (int i=0;i<reader ["response"].Count;i++) {
						for (int j=0;j<friendsWithApp.Length;j++){
							if (friendsWithApp[j].serverId == (string)reader ["response"][i]["uid"]){
								friendsWithApp[j].onlineStatus = (SocialTypes.PlayerStatus)int.Parse((string)reader ["response"][i]["status"]);
								Debug.Log("updated "+friendsWithApp[j].serverId);
								break;
							}
						}
					}
				}
			} catch (JsonException e) {
				Debug.Log (e);
				if (resultReceiver != null) {
					resultReceiver (SocialTypes.CatchedErrors.ParceError);
				}
				yield break;
			}
			if (resultReceiver != null) {
				resultReceiver (SocialTypes.CatchedErrors.None);
			}
		}
	}
	/// <summary>
	/// Called by the plugin through the name and method registered in Awake. Both networks'
	/// messages are fetched before the switch, whatever the tag, and arg has to parse as an int.
	/// </summary>
	void listen (string arg)
	{
		string fbData = fbGetMessage();
		string vkData = vkGetMessage();
		switch (int.Parse(arg)) {
		case FB_ERROR:
			break;
		// The receiver runs before the flags change; the profile request sent after CheckStatus
		// leads to FB_USER.
		case FB_LOGIN:
			if (fbLoginReceiver!=null){ fbLoginReceiver(SocialTypes.CatchedErrors.None); } 
			status.fbLogining = false;
			status.fbLogin = true;
			CheckStatus();
			fbRequestUser();
			break;
		case FB_LOGINERROR:
			if (fbLoginReceiver!=null){ fbLoginReceiver(SocialTypes.CatchedErrors.Cancel); } 
			status.fbLogining = false;
			status.fbLogin = false;
			CheckStatus();
			break;
		case FB_LOGOUTING:
			break;
		// Clears only the Facebook list and merges again; unlike VK_LOGOUT it does not call
		// CheckStatus.
		case FB_LOGOUT:
			fbFriends = null;
			status.fbLogin = false;
			mergeFriends();
			break;
		case FB_REQUEST:
			break;
		case FB_FEED:
			break;
		case FB_USER:
			// The server send is started first and reports fbUserDataSend later. The friends
			// request and fbUserDataGet follow at once, so their order does not depend on the
			// server reply.
			fbUser=fbParceUser(fbData);
			StartCoroutine(SendFBUserData(delegate(SocialTypes.CatchedErrors rec) {
				if (rec==SocialTypes.CatchedErrors.None){
					status.fbUserDataSend=true;
					CheckStatus();
				} else {
					status.Error=true;
					CheckStatus();
				}}));
			fbRequestFriends();
			status.fbUserDataGet=true;
			CheckStatus();
			break;
		case FB_USERERROR:
			status.Error = true;
			CheckStatus ();
			break;
		case FB_FRIENDS:
			// Parsing comes before merging; mergeFriends also starts the statistics request, and
			// fbFriendsGet is set afterwards.
			fbParceFriends(fbData);
			mergeFriends();
			status.fbFriendsGet = true;
			CheckStatus();
			break;
		case FB_FRIENDERROR:
			status.Error = true;
			CheckStatus ();
			break;
		// An update refresh merges the new list and calls the update delegate; it leaves the login
		// flags as they are.
		case FB_UPDFRIENDS:
			fbParceFriends(fbData);
			Debug.Log("FB_FRIENDS: "+fbData);
			mergeFriends();
			if (fbFriendsUpdatedDelegate!=null){fbFriendsUpdatedDelegate(SocialTypes.CatchedErrors.None);}
			break;
		case FB_UPDERROR:
			if (fbFriendsUpdatedDelegate!=null){fbFriendsUpdatedDelegate(SocialTypes.CatchedErrors.NetworkError);}
			break;
			//VK
		case VK_ERROR:
			break;
		case VK_LOGIN:
			if (vkLoginReceiver!=null){ vkLoginReceiver(SocialTypes.CatchedErrors.None); } 
			// Here the profile request is sent before the flags change, the reverse of the
			// Facebook order.
			vkRequestUser();
			status.vkLogining = false;
			status.vkLogin = true;
			CheckStatus();
			Debug.Log("VK_LOGIN");
			break;
		case VK_LOGINERROR:
			if (vkLoginReceiver!=null){ vkLoginReceiver(SocialTypes.CatchedErrors.Cancel); } 
			Debug.Log("VK_LOGINERROR");
			status.vkLogining = false;
			status.vkLogin = false;
			CheckStatus();
			break;
		case VK_LOGOUTING:
			break;
		// Clears the VK list, merges, clears vkLogin and then runs CheckStatus, which can call
		// needLogin.
		case VK_LOGOUT:
			vkFriends = null;
			mergeFriends();
			status.vkLogin = false;
			CheckStatus();
			break;
		case VK_REQUEST:
			break;
		case VK_FEED:
			break;
		case VK_USER:
			vkUser = vkParceUser(vkData);
			Debug.Log("VK_USER: ");
			StartCoroutine (SendVKUserData ( delegate(SocialTypes.CatchedErrors rec) {
				if (rec == SocialTypes.CatchedErrors.None){
					status.vkUserDataSend = true;
					CheckStatus();
				}
				else {
					status.Error = true;
					CheckStatus ();
				}}));
			vkRequestFriends();
			status.vkUserDataGet = true;
			CheckStatus();
			break;
		case VK_USERERROR:
			status.Error = true;
			CheckStatus ();
			break;
		case VK_FRIENDS:
			// Friends arrive in two steps, and vkFriendsGet is set only when the app-users reply
			// (VK_APPFRIENDS) has marked installed friends.
			vkParceFriends(vkData);
			vkRequestFriendsWithApplication();
			break;
		case VK_APPFRIENDS:
			vkFriends = vkParceShowInstalledApp(vkFriends, vkData);
			mergeFriends();
			status.vkFriendsGet = true;
			CheckStatus();
			break;
		case VK_FRIENDERROR:
			status.Error = true;
			CheckStatus ();
			break;
		case VK_UPDFRIENDS:
			vkParceFriends(vkData);
			vkUpdateFriendsWithApplication();
			break;
		case VK_UPDAPPFR:			
			// The second update step marks installed friends, merges, and calls the update
			// delegate.
			vkFriends = vkParceShowInstalledApp(vkFriends, vkData);
			mergeFriends();
			if (vkFriendsUpdatedDelegate!=null){vkFriendsUpdatedDelegate(SocialTypes.CatchedErrors.None);}
			break;
		case VK_UPDERROR:
			if (vkFriendsUpdatedDelegate!=null){vkFriendsUpdatedDelegate(SocialTypes.CatchedErrors.NetworkError);}
			break;
		}
	}
	/// <summary>
	/// Unlike Init, these setters store whatever is passed, null included.
	/// </summary>
	public static void setStartWaitingDelegate(Receiver receiver){
		startWaitingDelegate=receiver;
	}
	public static void setNeedLoginDelegate(Receiver receiver){
		needLoginDelegate=receiver;
	}
	public static void setSuccessDelegate(Receiver receiver){
		successDelegate=receiver;
	}
	public static void setErrorCatchingDelegate(ErrorReceiver receiver){
		catchErrorDelegate=receiver;
	}
	public void Awake() {
		// Only the first instance registers; it passes its GameObject name and the method name
		// "listen" to the plugin so that replies come back to listen.
		if (instance == null) {
			instance = this;
			if (Application.platform == RuntimePlatform.Android) {
				SocialClass = new AndroidJavaClass(PluginDefine.socialClassName);
				MainClass = new AndroidJavaClass(PluginDefine.mainClassName);
				SocialClass.CallStatic("registerReciever", gameObject.name, "listen");
			}
		}
	}
	void Start () {
	}
	/// <summary>
	/// Ticks only while a login is pending. At 60 frames per second the 25-second budget lasts
	/// about 1500 frames, after which Error is raised once, because CheckStatus then clears
	/// NeedCallBack.
	/// </summary>
	void Update () {
		if (status.NeedCallBack) {
			fullWorkTime -= Time.deltaTime;
			if (fullWorkTime < 0) {
				status.Error = true;
				CheckStatus ();
			}
		}
	}
}
