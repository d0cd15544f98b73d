// The start: sets the device, builds the first scene, runs frames at a fixed step and reads the person's commands
// (wait SECONDS, tap X Y, down X Y, move X Y, up X Y, key Escape, answer ok|cancel, pause, resume, screen, quit).
using System;
using System.Globalization;
using UnityEngine;

public static class player
{
	// Device and screen from settings (environment), with plain defaults; the game's files live in data_dir.
	public static void start(string data_dir)
	{
		Host.reset();
		Host.data_dir = data_dir;
		Screen.width = setting("SCREEN_WIDTH", 640);
		Screen.height = setting("SCREEN_HEIGHT", 960);
		Device.package_name = Environment.GetEnvironmentVariable("DEVICE_PACKAGE") ?? "com.example.jelly.free";
		Device.language = Environment.GetEnvironmentVariable("DEVICE_LANGUAGE") ?? "en";
		Device.id = Environment.GetEnvironmentVariable("DEVICE_ID") ?? "0123456789abcdef";
		Device.network = Environment.GetEnvironmentVariable("DEVICE_NETWORK") != "off";
		SocialFacade.server = Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:8080";	// the game's server on this machine, never the fixed address
		scenes.register_prefabs();
		Host.scene_builder = scenes.build;
		scenes.build("logo");
	}
	static int setting(string name, int d) { int v; return int.TryParse(Environment.GetEnvironmentVariable(name), out v) ? v : d; }

	public static void frames(float seconds)
	{
		for (float t = 0; t < seconds && !Host.quit; t += Time.fixedDeltaTime) Host.frame();
	}

	// One command of the person; false once the game has quit.
	public static bool command(string line)
	{
		string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) return !Host.quit;
		Console.WriteLine("> " + line.Trim());
		Vector2 p = a.Length > 2 ? new Vector2(num(a[1]), num(a[2])) : Vector2.zero;
		switch (a[0])
		{
			case "wait": frames(num(a[1])); break;
			case "tap": touch(TouchPhase.Began, p); touch(TouchPhase.Ended, p); frames(0.1f); break;
			case "down": touch(TouchPhase.Began, p); break;
			case "move": touch(TouchPhase.Moved, p); break;
			case "up": touch(TouchPhase.Ended, p); break;
			case "key": Input.press_key((KeyCode)Enum.Parse(typeof(KeyCode), a[1])); Host.frame(); break;
			case "answer": Device.answer(a[1]); frames(0.1f); break;
			case "pause": Host.pause(true); Host.frame(); break;
			case "resume": Host.pause(false); Host.frame(); break;
			case "screen": scenes.print_screen(); break;
			case "quit": Host.quit = true; break;
			default: Console.WriteLine("unknown command: " + a[0]); break;
		}
		return !Host.quit;
	}
	static float num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	static void touch(TouchPhase phase, Vector2 p) { Input.set_touch(phase, p); Host.frame(); }

	public static void Main(string[] args)
	{
		start(Environment.GetEnvironmentVariable("GAME_DATA") ?? "gamedata");
		frames(0.1f);
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!command(line)) break;
	}
}
