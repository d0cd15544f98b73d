// The scenes that the engine would load from the game's scene files: the logo scene and "gamescene", built as the
// editor would lay them out (objects, their scripts and the fields the scripts read), and the `screen` printout.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;

public static class scenes
{
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	delegate void send_message(string obj, string method, string msg);
	[DllImport("xpromo_unity")] static extern void xpromoSetSendMessage(send_message send);
	// The engine's send-message call that native plugins reach (kept referenced for the native side).
	static send_message native_send = (obj, method, msg) => { GameObject g = GameObject.Find(obj); if (g) g.SendMessage(method, msg); };

	internal static GameObject make(string name, Transform parent, Vector3 local)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = local;
		return g;
	}

	public static void build(string level)
	{
		xpromoSetSendMessage(native_send);
		Host.build_scene(() =>
		{
			GameObject cam = make("Main Camera", null, new Vector3(0, 0, -100));
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>().orthographic = true;
			make("PluginMessageReciever", null, Vector3.zero).AddComponent<PluginMessageReciever>();
			if (level != "gamescene") { make("splash", null, Vector3.zero).AddComponent<splash_screens_1st>(); return; }

			Transform gui = make("gui_place", cam.transform, new Vector3(-10, -15, 50)).transform;
			GameObject fader = make("m_fader", cam.transform, new Vector3(-555, -555, 60));
			fader.AddComponent<MeshFilter>();
			fader.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Added/SimpleAlpha")) { color = new Color(0, 0, 0, 0) };
			foreach (string root in new[] { "ambience", "amb_onlevel", "scene", "creatures" }) make(root, null, Vector3.zero);

			GameObject main = make("main", null, Vector3.zero);
			main.AddComponent<texpack>();
			main.AddComponent<dbgr>();
			main.AddComponent<files>();
			main.AddComponent<menus>();
			control c = main.AddComponent<control>();
			c.mcam = cam.transform; c.gui_place = gui;
			c.dbg_dot = make("dbg_dot", null, new Vector3(-555, -555, 0));
			c.dbg_dot1 = make("dbg_dot1", null, new Vector3(-555, -555, 0));
			c.dbg_dot2 = make("dbg_dot2", null, new Vector3(-555, -555, 0));
			world w = main.AddComponent<world>();
			w.m_fader = fader.transform;
			GameObject snd = make("sounds", null, Vector3.zero);
			sounds s = snd.AddComponent<sounds>();
			foreach (FieldInfo f in typeof(sounds).GetFields())
				if (f.FieldType == typeof(AudioSource)) f.SetValue(s, make(f.Name, snd.transform, Vector3.zero).AddComponent<AudioSource>());
			w.sscreen = make("splash", gui, Vector3.zero).AddComponent<splash_screens>();
			make("SocialFacade", null, Vector3.zero).AddComponent<SocialFacade>();
			make("xpromo", null, Vector3.zero).AddComponent<xpromo>();
		});
	}

	// The room select's place (its script and the camera that sees the rooms), then the other prefabs.
	public static void register_prefabs()
	{
		Host.prefab_builders["objs/roomsel_place"] = () => { GameObject g = new GameObject("roomsel_place"); g.AddComponent<room_select>().galcam = make("galcam", g.transform, Vector3.zero).AddComponent<Camera>().transform; return g; };
		prefabs.register();
	}

	// What is on screen: each button with its label and state, each label, each level object, at its screen point (origin bottom left).
	public static void print_screen()
	{
		Camera cam = control.cam != null ? control.cam : Camera.main;
		Console.WriteLine("screen " + Screen.width + "x" + Screen.height);
		foreach (GameObject g in Host.objects.ToArray())
		{
			if (!g || !g.activeInHierarchy) continue;
			Camera c = g.layer == 8 && room_select.w ? room_select.w.galcam.camera : cam;	// the rooms' own camera sees layer 8
			Vector3 p = c != null ? c.WorldToScreenPoint(g.transform.position) : g.transform.position;
			if (p.x < 0 || p.y < 0 || p.x > Screen.width || p.y > Screen.height) continue;
			string at = " at (" + (int)p.x + ", " + (int)p.y + ")";
			gbutton b = g.GetComponent<gbutton>();
			mlabel l = g.GetComponent<mlabel>();
			if (b != null && !b.b_visible) continue;	// hidden: not drawn and not touched
			if (b != null) Console.WriteLine("  button " + b.bcn_func + (b.ml != null ? " \"" + b.ml.stext + "\"" : "") + (b.b_active ? " active" : " inactive") + at);
			else if (l != null && l.transform.parent != null && l.transform.parent.GetComponent<gbutton>() == null) Console.WriteLine("  label \"" + l.stext + "\"" + at);
		}
		// The level's objects (the creature among them) at their screen points through the level camera.
		if (entity.objs != null && camcontrol.gcam)
			foreach (object o in entity.objs)
			{
				entity e = o as entity;
				if (!e) continue;
				Vector3 p = camcontrol.gcam.WorldToScreenPoint(e.transform.position);
				if (p.x >= 0 && p.y >= 0 && p.x <= Screen.width && p.y <= Screen.height) Console.WriteLine("  " + e.tp + " at (" + (int)p.x + ", " + (int)p.y + ")" + (e.transform.localScale.x == 0 ? " hidden" : ""));
			}
	}
}
