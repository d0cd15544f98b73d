// Stand-in for the engine's player loop (UnityEngine): what the engine does between the game's scripts and the start.
// The start (player/) builds scenes and prefabs, feeds input and calls frame(); the game's scripts never call Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static Action<string> scene_builder;
		public static Dictionary<string, Func<GameObject>> prefab_builders = new Dictionary<string, Func<GameObject>>();
		public static string resources_dir, data_dir;
		public static bool quit;
		internal static bool building_asset;
		internal static string level_to_load;
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		internal class Routine
		{
			public MonoBehaviour owner; public string method; public Coroutine handle;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public object wait;
		}
		internal static List<Routine> coroutines = new List<Routine>();
		internal class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }
		internal static List<Invocation> invokes = new List<Invocation>();
		static List<Action> posted = new List<Action>();
		// Runs at the start of the next frame, as messages from the device reach the game.
		internal static void post(Action a) { posted.Add(a); }

		// Clears every object and setting between runs (tests start several games in one process).
		public static void reset()
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }	// the last run's objects are gone
			objects.Clear(); behaviours.Clear(); doomed.Clear(); assets.Clear(); coroutines.Clear(); invokes.Clear();
			prefab_builders.Clear(); posted.Clear(); scene_builder = null; Device.reset(); quit = false; level_to_load = null;
			Time.reset(); Input.reset(); PlayerPrefs.reset(); Social.reset();
		}

		// Builds an asset (a prefab): its objects are outside the scene, with no Awake or Update until instantiated.
		public static GameObject build_asset(Func<GameObject> build)
		{
			building_asset = true;
			try { return build(); } finally { building_asset = false; }
		}

		internal static Type find_type(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name);
				if (t != null) return t;
			}
			return null;
		}

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static MethodInfo method(Type t, string name)
		{
			string key = t.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type b = t; b != null && m == null && b != typeof(MonoBehaviour); b = b.BaseType)
				foreach (MethodInfo mi in b.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
			return methods[key] = m;
		}
		// Calls a message method by name whatever its access; true when the receiver has it.
		internal static bool call(Component c, string name, object value, bool with_value)
		{
			MethodInfo m = method(c.GetType(), name);
			if (m == null) return false;
			object r;
			try { r = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { value } : null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
			if (r is IEnumerator && c is MonoBehaviour) start_coroutine((MonoBehaviour)c, (IEnumerator)r, name);
			return true;
		}
		internal static object invoke(Component c, string name, object value)
		{
			MethodInfo m = method(c.GetType(), name);
			return m == null ? null : m.Invoke(c, m.GetParameters().Length == 1 ? new[] { value } : null);
		}

		internal static void added(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			behaviours.Add(b);
			if (c.gameObject.activeInHierarchy) call(b, "Awake", null, false);
		}

		static bool live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }
		static void each(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (live(b)) call(b, message, null, false);
		}

		// One frame of the engine: Start, FixedUpdate with physics, Update, coroutines and invokes, LateUpdate, OnGUI, destruction.
		public static void frame()
		{
			Time.advance();
			foreach (Action a in posted.ToArray()) { posted.Remove(a); a(); }
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (live(b) && !b.started) { b.started = true; call(b, "Start", null, false); }
			// FixedUpdate and the physics step run exactly once per frame, with one fixedDeltaTime
			// step, whatever the frame's length. Unity runs them as many times as the elapsed time
			// calls for, which can be zero.
			if (Time.timeScale > 0)
			{
				each("FixedUpdate");
				foreach (GameObject g in objects.ToArray())
					if (!g.destroyed && g.activeInHierarchy) { Rigidbody r = g.GetComponent<Rigidbody>(); if (r != null) r.step(Time.fixedDeltaTime); }
			}
			each("Update");
			foreach (Invocation i in invokes.ToArray())
				if (Time.time >= i.at && invokes.Contains(i))
				{
					if (i.repeat < 0) invokes.Remove(i); else i.at += Math.Max(i.repeat, Time.deltaTime);
					if (!i.owner.destroyed) call(i.owner, i.method, null, false);
				}
			foreach (Routine r in coroutines.ToArray())
				if (coroutines.Contains(r) && ready(r.wait)) step(r);
			each("LateUpdate");
			each("OnGUI");
			Input.end_frame();
			foreach (KeyValuePair<Object, float> d in doomed.ToArray())
				if (d.Value <= Time.time) { doomed.Remove(d); destroy_now(d.Key); }
			if (level_to_load != null) load_level();
		}

		public static void pause(bool paused) { each_all("OnApplicationPause", paused); }
		static void each_all(string message, object value)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.gameObject.activeInHierarchy) call(b, message, value, true);
		}

		static void load_level()
		{
			string level = level_to_load;
			level_to_load = null;
			foreach (GameObject g in objects.ToArray())
				if (!g.transform.root.gameObject.keep) destroy_now(g);
			Application.loadedLevelName = level;
			if (scene_builder != null) scene_builder(level);
		}

		static bool ready(object wait)
		{
			if (wait == null) return true;
			if (wait is WaitForSeconds) return Time.time >= ((WaitForSeconds)wait).until;
			if (wait is WWW) return ((WWW)wait).isDone;
			if (wait is Coroutine) return ((Coroutine)wait).done;
			// Any other yielded object, such as an end-of-frame or fixed-update wait, resumes on
			// the next frame's coroutine pass rather than at the point in the frame where Unity
			// would resume it.
			return true;
		}

		internal static Coroutine start_coroutine(MonoBehaviour owner, IEnumerator e, string method)
		{
			Routine r = new Routine { owner = owner, method = method, handle = new Coroutine() };
			r.stack.Push(e);
			coroutines.Add(r);
			step(r);
			return r.handle;
		}
		static void step(Routine r)
		{
			while (true)
			{
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { finish(r); return; }
				IEnumerator e = r.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x) { Debug.LogException(x); finish(r); return; }
				if (!more)
				{
					r.stack.Pop();
					if (r.stack.Count == 0) { finish(r); return; }
					continue;
				}
				object y = e.Current;
				if (y is WaitForSeconds) ((WaitForSeconds)y).until = Time.time + ((WaitForSeconds)y).seconds;
				if (y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
				r.wait = y;
				return;
			}
		}
		static void finish(Routine r) { coroutines.Remove(r); r.handle.done = true; }

		internal static void destroy_later(Object o, float at) { doomed.Add(new KeyValuePair<Object, float>(o, at)); }
		internal static void destroy_now(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				foreach (Transform c in g.transform) destroy_now(c.gameObject);
				foreach (Component c in g.components.ToArray()) destroy_now(c);
				g.destroyed = true;
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				objects.Remove(g);
				return;
			}
			Component comp = o as Component;
			if (comp is MonoBehaviour)
			{
				if (comp.gameObject.activeInHierarchy) call(comp, "OnDestroy", null, false);
				behaviours.Remove((MonoBehaviour)comp);
				coroutines.RemoveAll(r => r.owner == comp);
				invokes.RemoveAll(i => i.owner == comp);
			}
			o.destroyed = true;
			if (comp != null && !(comp is Transform)) comp.gameObject.components.Remove(comp);
		}

		// Instantiate: clones the GameObject with its children and components; references inside the clone point at the clone.
		internal static Object instantiate(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = clone_tree(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Component) copy_fields((Component)p.Key, (Component)p.Value, map);
			List<MonoBehaviour> fresh = new List<MonoBehaviour>();
			foreach (Object o in map.Values) if (o is MonoBehaviour) fresh.Add((MonoBehaviour)o);
			wake(fresh);
			return original is GameObject ? copy : map[original];
		}
		static GameObject clone_tree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name);
			map[src] = g;
			g.layer = src.layer; g.tag = src.tag; g.self_active = src.self_active;
			map[src.transform] = g.transform;
			g.transform.set_parent_local(parent);
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.go = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform ch in src.transform.children) clone_tree(ch.gameObject, g.transform, map);
			return g;
		}
		static void copy_fields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool engine = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.Name == "go" || f.Name == "children" || f.Name == "parent_t" || f.Name == "started") continue;
					if (!engine && t.Assembly != typeof(Object).Assembly && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					// In a game script every public field is copied whatever its type, not only
					// the fields Unity serializes. A dictionary, or any other object that remap
					// does not clone, is then shared by the original and the clone. In Unity, the
					// clone gets its own copy from its field initializer.
					f.SetValue(to, remap(f.GetValue(from), map));
				}
			if (to is Renderer) ((Renderer)to).cloned();
			if (to is MeshFilter) ((MeshFilter)to).cloned();
		}
		static object remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array a = v as Array;
			if (a != null)
			{
				Array c = (Array)a.Clone();
				if (c.Rank == 1 && !a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < c.Length; i++) c.SetValue(remap(c.GetValue(i), map), i);
				return c;
			}
			IList l = v as IList;
			if (l != null && v.GetType().IsGenericType)
			{
				IList c = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) c.Add(remap(e, map));
				return c;
			}
			return v;
		}

		/// <summary>
		/// The type argument is not read: the prefab or first file found at the path is returned
		/// whatever its kind, while Unity's Resources.Load gives null when the asset is not of the
		/// asked type.
		/// </summary>
		internal static Object load(string path, Type type)
		{
			Object o;
			if (assets.TryGetValue(path, out o)) return o;
			Func<GameObject> b;
			if (prefab_builders.TryGetValue(path, out b)) o = build_asset(b);
			else
			{
				string f = Path.Combine(resources_dir ?? find_resources(), path);
				string dir = Path.GetDirectoryName(f);
				if (Directory.Exists(dir))
					foreach (string file in Directory.GetFiles(dir, Path.GetFileName(f) + ".*"))
					{
						string ext = Path.GetExtension(file).ToLowerInvariant();
						if (ext == ".png" || ext == ".jpg") o = new Texture2D(file);
						else if (ext == ".ttf") o = new Font();
						else o = new TextAsset(File.ReadAllBytes(file));
						o.name = Path.GetFileName(path);
						break;
					}
			}
			if (o != null) assets[path] = o;
			return o;
		}
		static string find_resources()
		{
			for (string d = AppContext.BaseDirectory; d != null; d = Path.GetDirectoryName(d))
				if (File.Exists(Path.Combine(d, "Game.csproj"))) return resources_dir = Path.Combine(d, "Resources");
			return resources_dir = "Resources";
		}
		// Loads a scene as the engine does: the start builds its objects and fills their fields, then every
		// object joins the scene and each script gets Awake, in the order built.
		public static void build_scene(Action build)
		{
			staged = new List<GameObject>();
			building_asset = true;
			try { build(); } finally { building_asset = false; }
			List<GameObject> made = staged;
			staged = null;
			List<MonoBehaviour> fresh = new List<MonoBehaviour>();
			foreach (GameObject g in made)
			{
				g.asset = false;
				objects.Add(g);
				foreach (Component c in g.components) if (c is MonoBehaviour) fresh.Add((MonoBehaviour)c);
			}
			wake(fresh);
		}
		// New scripts join the frame loop, then each gets Awake, in order.
		static void wake(List<MonoBehaviour> fresh)
		{
			behaviours.AddRange(fresh);
			foreach (MonoBehaviour b in fresh) if (!b.destroyed && b.gameObject.activeInHierarchy) call(b, "Awake", null, false);
		}
		internal static List<GameObject> staged;

		internal static string folder(string name)
		{
			string d = Path.Combine(data_dir ?? Path.Combine(Directory.GetCurrentDirectory(), "gamedata"), name);
			Directory.CreateDirectory(d);
			return d;
		}
	}

	public class Coroutine { internal bool done; }
	public sealed class WaitForSeconds
	{
		internal float seconds, until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}
