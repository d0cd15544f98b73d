// Stand-in for the device's Java side (UnityEngine.AndroidJavaClass, AndroidJNI): the activity class and the social proxy
// answer from the device settings that the start gives (package name, language, network, device id). Native dialogs wait
// for the person's answer (the start's `answer ok|cancel`) and send their message back to the receiver that the game
// registered, as the engine's send-message call does. Billing answers unpaid; only a test's own call may set it paid.
// The social proxy (Facebook, VK) answers the facade's `listen` with its tags, signed in as the device's owner.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Device
	{
		public static string package_name, language, id;
		public static bool network = true;
		static bool paid;
		static string receiver, receiver_method, social_receiver, social_method;
		static Queue<string[]> dialogs = new Queue<string[]>();
		static HashSet<string> social_connected = new HashSet<string>();
		static Dictionary<string, string> social_data = new Dictionary<string, string>();

		// Only a test calls this: the billing service then answers that the item is bought.
		public static void set_paid_for_test(bool value) { paid = value; }
		public static void reset() { paid = false; receiver = social_receiver = null; dialogs.Clear(); social_connected.Clear(); social_data.Clear(); }
		public static int open_dialogs { get { return dialogs.Count; } }

		static void send(string to, string method, string message)
		{
			Console.WriteLine("device -> " + method + "(" + message + ")");
			Host.post(() => { GameObject g = to == null ? null : GameObject.Find(to); if (g) g.SendMessage(method, message); });
		}
		// The social proxy's answer: the data that fbGetMessage/vkGetMessage then read, and the tag that the receiver's `listen` takes.
		static void social(string net, int tag, string data)
		{
			if (data != null) Host.post(() => social_data[net] = data);
			send(social_receiver, social_method, tag.ToString());
		}
		// What the network answers a request of the signed-in account: the device's owner, with no friends.
		static string social_answer(string key)
		{
			int uid = 0;
			foreach (char c in id) uid = (uid * 31 + c) & 0xfffffff;
			if (key.StartsWith("me&")) return "{\"id\":\"" + id + "\",\"name\":\"player " + id + "\",\"picture\":{\"data\":{\"url\":\"http://127.0.0.1/" + id + "q.jpg\"}}}";
			if (key.Contains("users.get")) return "{\"response\":[{\"uid\":" + uid + ",\"first_name\":\"player\",\"last_name\":\"" + id + "\",\"photo_medium_rec\":\"http://127.0.0.1/" + id + ".jpg\"}]}";
			return key.StartsWith("me/") ? "{\"data\":[]}" : "{\"response\":[]}";
		}
		static void dialog(string text, string ok_message, string cancel_message, string title1 = null, string title2 = null)
		{
			Console.WriteLine("device: dialog \"" + text + "\" (answer ok|cancel)");
			dialogs.Enqueue(new[] { ok_message, cancel_message, title1, title2 });
		}
		// The person answers the oldest native dialog on screen: presses the button titled with the word,
		// else "ok" the first button and "cancel" the second.
		public static void answer(string word)
		{
			if (dialogs.Count == 0) { Console.WriteLine("device: no dialog to answer"); return; }
			string[] d = dialogs.Dequeue();
			bool first = string.Equals(d[2], word, StringComparison.OrdinalIgnoreCase) || !string.Equals(d[3], word, StringComparison.OrdinalIgnoreCase) && word == "ok";
			string m = d[first ? 0 : 1];
			if (m != null) send(receiver, receiver_method, m);
		}

		internal static object call(string cls, string method, object[] a)
		{
			string arg = a.Length > 0 ? Convert.ToString(a[0]) : "";
			Console.WriteLine("device: " + method + "(" + string.Join(", ", a) + ")");
			string net = method.Substring(0, 2);
			int k = net == "vk" ? 10 : 0;	// the social receiver's tags: fb login 1, error 21, logout 3, feed 5; vk the same plus 10
			switch (method)
			{
				case "registerMessageReciever": receiver = arg; receiver_method = Convert.ToString(a[1]); return null;
				case "registerReciever": social_receiver = arg; social_method = a.Length > 1 ? Convert.ToString(a[1]) : "ProcessMessageFromJava"; return null;
				case "getPackageNameFunc": return package_name;
				case "getLanguage": return language;
				case "isNetworkAvailable": return network;
				case "getToken": return id;
				case "checkPurchasedItem": return paid;
				case "buyItem":	// bought, then checked by the purchase server (the game waits for that check); unpaid: the purchase can't be made
					if (paid) send(receiver, receiver_method, "PurchaseComplete");
					send(receiver, receiver_method, paid ? "PurchaseValidationSucceed" : "CantMakePurchase"); return null;
				case "restoreAllPurchasedItems": send(receiver, receiver_method, paid ? "RestoreTransactionSuccess" : "RestoreTransactionError"); return null;
				case "s3eDSUtilsGotoNOOKShop": return network ? 0 : 1;
				case "showDialog": dialog(arg, Convert.ToString(a[4]), Convert.ToString(a[5]), Convert.ToString(a[1]), Convert.ToString(a[2])); return null;
				case "HideDialog": bool had = dialogs.Count > 0; dialogs.Clear(); return had;
				case "showExitQuery": dialog("exit?", "NeedExitProgram", null); return null;
				case "showRateQuery": dialog("rate the game?", "RateOk", "RateCancel"); return null;
				case "promptForStatisticReset": dialog("reset statistics?", "NeedResetStatistic", null); return null;
				case "openMoreGamesWindow": send(receiver, receiver_method, network ? "WebWindowClosed" : "WebWindowError"); return null;
				case "fbLogin": case "vkLogin":
					if (network) social_connected.Add(net);
					social(net, (network ? 1 : 21) + k, null);
					return null;
				case "fbLogout": case "vkLogout": social_connected.Remove(net); social(net, 3 + k, null); return null;
				case "fbIsConnected": case "vkIsConnected": return social_connected.Contains(net);
				case "fbRequest": case "vkRequest": bool on = network && social_connected.Contains(net); social(net, Convert.ToInt32(a[on ? 1 : 2]), on ? social_answer(arg) : null); return null;
				case "fbFeed": case "vkPostOnWall": social(net, (network && social_connected.Contains(net) ? 5 : 0) + k, null); return null;
				case "fbGetMessage": case "vkGetMessage": string got; return social_data.TryGetValue(net, out got) ? got : "";
			}
			return null;
		}
	}

	public class AndroidJavaClass : IDisposable
	{
		string name;
		public AndroidJavaClass(string name) { this.name = name; }
		public void CallStatic(string method, params object[] args) { Device.call(name, method, args); }
		public T CallStatic<T>(string method, params object[] args)
		{
			object r = Device.call(name, method, args);
			return r == null ? default(T) : (T)Convert.ChangeType(r, typeof(T));
		}
		public void Dispose() { }
	}

	public struct jvalue { public IntPtr l; public int i; public bool z; public float f; }
	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
		static long handle = 0x7f00000000;	// handles as a 64-bit device gives them, above 32 bits
		public static IntPtr FindClass(string name) { return new IntPtr(++handle); }
		public static IntPtr GetStaticMethodID(IntPtr cls, string name, string sig) { Console.WriteLine("device: " + name); return new IntPtr(++handle); }
		public static IntPtr NewStringUTF(string s) { return new IntPtr(++handle); }
		public static void CallStaticVoidMethod(IntPtr cls, IntPtr method, jvalue[] args) { }
		public static void DeleteLocalRef(IntPtr r) { }
	}
}
