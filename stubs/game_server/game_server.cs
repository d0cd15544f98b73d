// Stand-in for the game's server that SocialFacade (and PluginMessageReciever's time query) post to: a plain HTTP server
// on 127.0.0.1, started by a test at a free port or by its own start (`dotnet run --project stubs/game_server`) at
// GAME_SERVER (http://127.0.0.1:8080), printing each service it is sent with its form. It keeps what it is sent (users, push messages, saves, sessions,
// achievements, bills, statistics, messages, statuses, purchase info) and answers each service in the form that the
// facade's parsers read (JSON with string values, a new user's id as text, a save's bytes, the time as text).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

public class game_server : IDisposable
{
	public readonly string address;
	HttpListener listener = new HttpListener();
	public List<KeyValuePair<string, NameValueCollection>> sent = new List<KeyValuePair<string, NameValueCollection>>();	// each service posted to, with its form
	public List<Dictionary<string, string>> users = new List<Dictionary<string, string>>();
	public Dictionary<string, byte[]> saves = new Dictionary<string, byte[]>();
	public Dictionary<string, Dictionary<string, string>> sessions = new Dictionary<string, Dictionary<string, string>>();
	public Dictionary<string, Dictionary<string, string>> achievements = new Dictionary<string, Dictionary<string, string>>();	// by user and achievement id
	public Dictionary<string, Dictionary<string, string>> bills = new Dictionary<string, Dictionary<string, string>>();
	public List<NameValueCollection> messages = new List<NameValueCollection>();

	public static int free_port() { TcpListener t = new TcpListener(IPAddress.Loopback, 0); t.Start(); int p = ((IPEndPoint)t.LocalEndpoint).Port; t.Stop(); return p; }

	public static void Main()
	{
		using (game_server server = new game_server(Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:8080"))
		{
			Console.WriteLine("game server at " + server.address);
			Thread.Sleep(Timeout.Infinite);
		}
	}

	public game_server(string address = null)
	{
		this.address = (address ?? "http://127.0.0.1:" + free_port()).TrimEnd('/');
		listener.Prefixes.Add(this.address + "/");
		listener.Start();
		new Thread(() =>
		{
			while (true)
			{
				HttpListenerContext c;
				try { c = listener.GetContext(); } catch (Exception) { return; }
				try
				{
					byte[] answer;
					lock (this) answer = serve(c.Request);
					if (answer == null) c.Response.StatusCode = 404;
					else c.Response.OutputStream.Write(answer, 0, answer.Length);
					c.Response.Close();
				}
				catch (Exception) { }	// closed meanwhile
			}
		}) { IsBackground = true }.Start();
	}
	public void Dispose() { listener.Close(); }

	// The form: url-encoded fields, or multipart fields with one file (a save).
	static NameValueCollection form(HttpListenerRequest r, out byte[] file)
	{
		MemoryStream m = new MemoryStream();
		r.InputStream.CopyTo(m);
		string body = Encoding.Latin1.GetString(m.ToArray()), type = r.ContentType ?? "";
		file = null;
		if (!type.StartsWith("multipart/")) return HttpUtility.ParseQueryString(Encoding.UTF8.GetString(m.ToArray()));
		NameValueCollection f = new NameValueCollection();
		foreach (string part in body.Split("--" + type.Substring(type.IndexOf("boundary=") + 9).Trim('"')))
		{
			int head = part.IndexOf("\r\n\r\n");
			Match name = Regex.Match(part, "name=\"?([^\";\r\n]+)");
			if (head < 0 || !name.Success) continue;
			string value = part.Substring(head + 4, part.Length - head - 6);
			if (part.Substring(0, head).Contains("filename")) file = Encoding.Latin1.GetBytes(value);
			else f[name.Groups[1].Value] = value;
		}
		return f;
	}

	Dictionary<string, string> user(string key, string value)
	{
		if (!string.IsNullOrEmpty(value)) foreach (Dictionary<string, string> u in users) if (u.GetValueOrDefault(key) == value) return u;
		return null;
	}
	void played(string uid, string points, bool won, bool lost)
	{
		Dictionary<string, string> u = user("id", uid);
		if (u == null) return;
		u["games"] = (int.Parse(u["games"]) + 1).ToString();
		if (won) u["wins"] = (int.Parse(u["wins"]) + 1).ToString();
		if (lost) u["losses"] = (int.Parse(u["losses"]) + 1).ToString();
		u["points"] = (int.Parse(u["points"]) + int.Parse(points ?? "0")).ToString();
	}
	static byte[] json(string key, object value) { return JsonSerializer.SerializeToUtf8Bytes(new Dictionary<string, object> { { key, value } }); }

	byte[] serve(HttpListenerRequest r)
	{
		byte[] file;
		NameValueCollection f = form(r, out file);
		string service = r.Url.AbsolutePath;
		sent.Add(new KeyValuePair<string, NameValueCollection>(service, f));
		Console.WriteLine(service + " " + string.Join("&", Array.ConvertAll(f.AllKeys, k => k + "=" + f[k])));
		string ok = "ok", uid = f["uid"];
		Dictionary<string, string> u = user("id", uid) ?? user("fbid", f["fbid"]) ?? user("vkid", f["vkid"]);
		List<object> found = new List<object>();
		switch (service.Substring(service.LastIndexOf('/') + 1))
		{
			case "push_service.php": case "add_purchase_info_service.php": break;
			case "add_user_service.php":
				if (u == null) users.Add(u = new Dictionary<string, string> { { "id", (users.Count + 1).ToString() }, { "games", "0" }, { "wins", "0" }, { "losses", "0" }, { "points", "0" }, { "status", "0" }, { "name", "" }, { "photo", "" } });
				foreach (string k in new[] { "fbid", "vkid", "name", "photo", "user_android_token" }) if (!string.IsNullOrEmpty(f[k])) u[k] = f[k];
				ok = u["id"];
				break;
			case "get_info_service.php": return json("response", u == null ? null : new[] { u });
			case "get_users_service_test.php": return json("response", users);
			case "add_achievment_service.php":
				if (!achievements.ContainsKey(uid ?? "")) achievements[uid ?? ""] = new Dictionary<string, string>();
				achievements[uid ?? ""][f["AchievmentId"]] = f["value"];
				break;
			case "get_achievment_service.php":
				foreach (KeyValuePair<string, string> a in achievements.GetValueOrDefault(uid ?? "") ?? new Dictionary<string, string>())
					found.Add(new Dictionary<string, string> { { "AchievementId", a.Key }, { "Value", a.Value } });
				return json("achievement", found);
			case "add_session_service.php": sessions[f["sessionId"]] = new Dictionary<string, string> { { "sessionId", f["sessionId"] }, { "state", f["state"] }, { "stamp", f["stamp"] } }; break;
			case "get_session_service.php":
				foreach (string id in f["session"].Split(';'))
					if (sessions.ContainsKey(id)) found.Add(new Dictionary<string, string>(sessions[id]) { { "hasValue", saves.ContainsKey(id) ? "1" : "0" } });
				return json("session", found);
			case "add_save_service.php": saves[f["sessionId"]] = file ?? new byte[0]; break;
			case "get_save_service.php": return saves.GetValueOrDefault(f["session"]) ?? new byte[0];
			case "add_bill_service.php":
				bills[uid ?? ""] = new Dictionary<string, string> { { "freeGames", f["freeGames"] }, { "pay", f["pay"] }, { "state", f["state"] }, { "lastPayDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) } };
				break;
			case "get_bill_service.php": if (bills.ContainsKey(uid ?? "")) found.Add(bills[uid]); return json("bill", found);
			case "add_statistics_service.php":	// state 1: the first player (uid) won, 2: the second (enemyuid)
				played(uid, f["points"], f["state"] == "1", f["state"] == "2");
				played(f["enemyuid"], f["enemypoints"], f["state"] == "2", f["state"] == "1");
				break;
			case "get_friends_service.php":
				foreach (string sid in (f["friends"] ?? "").Split(';'))
				{
					Dictionary<string, string> friend = user("fbid", sid) ?? user("vkid", sid);
					if (friend == null) continue;
					Dictionary<string, string> row = new Dictionary<string, string> { { "uid", friend["id"] }, { "games", friend["games"] }, { "wins", friend["wins"] }, { "losses", friend["losses"] }, { "points", friend["points"] } };
					row[friend.GetValueOrDefault("fbid") == sid ? "fbid" : "vkid"] = sid;
					found.Add(row);
				}
				return json("response", found);
			case "send_message_service.php": messages.Add(f); break;
			case "get_message_service.php":
				NameValueCollection last = messages.FindLast(m => m["userId"] == uid);
				return json("message", last == null ? null : new[] { new Dictionary<string, string> { { "message", last["message"] }, { "senderId", last["senderId"] } } });
			case "update_status.php": if (u != null) u["status"] = f["status"]; break;
			case "get_users_status.php":
				foreach (string id in (f["uids"] ?? "").Split(','))
				{
					Dictionary<string, string> s = user("id", id.Trim('"'));
					if (s != null) found.Add(new Dictionary<string, string> { { "uid", s["id"] }, { "status", s["status"] } });
				}
				return json("response", found);
			case "time.php": ok = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); break;
			default: return null;
		}
		return Encoding.UTF8.GetBytes(ok);
	}
}
