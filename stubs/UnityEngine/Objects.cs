// Stand-in for the engine's object tree (UnityEngine): Object, GameObject, Component, Transform, Behaviour, MonoBehaviour.
// Real: parenting with local and world position, rotation and scale, components by type, Find, SendMessage,
// Destroy at the end of the frame and Instantiate cloning a GameObject with its children and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		internal bool destroyed;
		string objname = "";
		public virtual string name { get { return objname; } set { objname = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object o) { Destroy(o, 0); }
		public static void Destroy(Object o, float t) { if (o) Host.destroy_later(o, Time.time + t); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
			if (g) g.transform.root.gameObject.keep = true;
		}
		public static Object Instantiate(Object original) { return Host.instantiate(original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object c = Host.instantiate(original);
			Transform t = c is GameObject ? ((GameObject)c).transform : ((Component)c).transform;
			t.position = position; t.rotation = rotation;
			return c;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Host.instantiate(original); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool self_active = true, keep, asset;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			asset = Host.building_asset;
			components.Add(new Transform { go = this });
			if (!asset) Host.objects.Add(this);
			else if (Host.staged != null) Host.staged.Add(this);
			foreach (Type t in types) AddComponent(t);
		}
		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public bool activeInHierarchy { get { return self_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		/// <summary>
		/// This only sets the flag, while Unity also sends OnEnable/OnDisable to the object's
		/// scripts.
		/// </summary>
		public void SetActive(bool v) { self_active = v; }
		public void SetActiveRecursively(bool v) { self_active = v; foreach (Transform c in transform) c.gameObject.SetActiveRecursively(v); }

		public Component AddComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t);
			c.go = this;
			components.Add(c);
			if (!asset) Host.added(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string type) { return AddComponent(Host.find_type(type)); }
		public Component GetComponent(Type t)
		{
			foreach (Component c in components) if (!c.destroyed && t.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { Type t = Host.find_type(type); return t == null ? null : GetComponent(t); }
		public Component[] GetComponents(Type t) { return components.FindAll(c => !c.destroyed && t.IsInstanceOfType(c)).ToArray(); }
		/// <summary>
		/// Inactive children are searched too, whereas Unity's GetComponentInChildren skips
		/// inactive GameObjects by default.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component { return (T)transform.in_children(typeof(T)); }
		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions o) { SendMessage(method, null, o); }
		public void SendMessage(string method, object value, SendMessageOptions o)
		{
			bool got = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) got |= Host.call(c, method, value, true);
			if (!got && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Host.objects)
				if (!g.destroyed && g.activeInHierarchy && (g.name == name || g.transform.path().EndsWith("/" + name.TrimStart('/')))) return g;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public Renderer renderer { get { return go.GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return go.GetComponent<Rigidbody>(); } }
		public Camera camera { get { return go.GetComponent<Camera>(); } }
		public Collider collider { get { return go.GetComponent<Collider>(); } }
		public AudioSource audio { get { return go.GetComponent<AudioSource>(); } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Component GetComponent(Type t) { return go.GetComponent(t); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public Component[] GetComponents(Type t) { return go.GetComponents(t); }
		public void SendMessage(string method) { go.SendMessage(method); }
		public void SendMessage(string method, object value) { go.SendMessage(method, value); }
		public void SendMessage(string method, object value, SendMessageOptions o) { go.SendMessage(method, value, o); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field, so turning it on or off sends no OnEnable/OnDisable, unlike
		/// Unity's enabled property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public static void print(object message) { Debug.Log(message); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.start_coroutine(this, routine, null); }
		public Coroutine StartCoroutine(string method) { return StartCoroutine(method, null); }
		public Coroutine StartCoroutine(string method, object value)
		{
			IEnumerator e = (IEnumerator)Host.invoke(this, method, value);
			return e == null ? null : Host.start_coroutine(this, e, method);
		}
		public void Invoke(string method, float time) { Host.invokes.Add(new Host.Invocation { owner = this, method = method, at = Time.time + time, repeat = -1 }); }
	}


	public class Transform : Component, IEnumerable
	{
		Transform parent_t;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parent_t; }
			set
			{
				Vector3 p = position; Quaternion r = rotation; Vector3 s = lossyScale;
				if (parent_t != null) parent_t.children.Remove(this);
				parent_t = value;
				if (value != null) value.children.Add(this);
				position = p; rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(div(s.x, ps.x), div(s.y, ps.y), div(s.z, ps.z));
			}
		}
		static float div(float a, float b) { return b == 0 ? 0 : a / b; }
		internal void set_parent_local(Transform p) { parent_t = p; if (p != null) p.children.Add(this); }
		public void SetParent(Transform p) { parent = p; }
		public Transform root { get { return parent_t == null ? this : parent_t.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public Transform Find(string n)
		{
			string[] parts = n.Split(new[] { '/' }, 2);
			foreach (Transform c in children)
				if (c.name == parts[0]) return parts.Length == 1 ? c : c.Find(parts[1]);
			return null;
		}
		public Transform FindChild(string n) { return Find(n); }
		internal Component in_children(Type t)
		{
			Component c = gameObject.GetComponent(t);
			if (c != null) return c;
			foreach (Transform ch in children) if ((c = ch.in_children(t)) != null) return c;
			return null;
		}
		internal string path() { return (parent_t == null ? "" : parent_t.path()) + "/" + name; }

		public Vector3 lossyScale { get { return parent_t == null ? localScale : Vector3.Scale(parent_t.lossyScale, localScale); } }
		public Vector3 position
		{
			get { return parent_t == null ? localPosition : parent_t.TransformPoint(localPosition); }
			set { localPosition = parent_t == null ? value : parent_t.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parent_t == null ? localRotation : parent_t.rotation * localRotation; }
			set { localRotation = parent_t == null ? value : Quaternion.Inverse(parent_t.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, q = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(div(q.x, s.x), div(q.y, s.y), div(q.z, s.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
	}
}
