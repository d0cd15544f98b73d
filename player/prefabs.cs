// The prefabs that the game loads from Resources (objs/...), as the editor would have saved them: each a GameObject with
// the component its loader looks up, the child objects, renderers, rigidbodies and the inspector values its code reads.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public static class prefabs
{
	static void add(string path, Func<GameObject> build) { Host.prefab_builders[path] = () => saved(build()); }

	// As the editor saves a prefab: each serialized field of a script that holds no array, list or string holds an empty one.
	static GameObject saved(GameObject g)
	{
		foreach (Component b in g.GetComponents(typeof(MonoBehaviour)))
			for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.GetValue(b) != null) continue;
					if (f.FieldType.IsArray) f.SetValue(b, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.FieldType == typeof(string)) f.SetValue(b, "");
					else if (f.FieldType.IsGenericType && typeof(IList).IsAssignableFrom(f.FieldType)) f.SetValue(b, Activator.CreateInstance(f.FieldType));
				}
		foreach (Transform c in g.transform) saved(c.gameObject);
		return g;
	}

	static GameObject obj(string name, Transform parent, Vector3 local) { return scenes.make(name, parent, local); }

	// A sprite as the editor keeps it: one frame set (cell size csz pixels, ssz cells) on the texture tex/<tex>, 32 px a unit at scale s.
	static atlas atl(string name, Transform parent, Vector3 local, string tex, Vector2 csz, Vector2 ssz, float s)
	{
		atlas a = obj(name, parent, local).AddComponent<atlas>();
		a.texture_name = tex;
		a.tex_sz = new Vector2(csz.x * ssz.x, csz.y * ssz.y);
		a.atl_st = new[] { new Vector2(0, csz.y) };
		a.atl_csz = new[] { csz };
		a.atl_ssz = new[] { ssz };
		a.atl_anc = new[] { csz * 0.5f };
		a.scl = new Vector2(s, s);
		return a;
	}

	static mlabel label(string name, Transform parent) { return obj(name, parent, Vector3.zero).AddComponent<mlabel>(); }

	// A level object: the entity script with its kind (tp) set in the inspector; the rest is built by its init.
	static void ent<T>(string name, w_type tp, Action<T> more = null) where T : entity
	{
		add("objs/_entity/" + name, () =>
		{
			T e = obj(name, null, Vector3.zero).AddComponent<T>();
			e.tp = tp;
			if (more != null) more(e);
			return e.gameObject;
		});
	}

	// A particle effect: the particler emits its bursts itself, so only par_drops_a_tel (rate > 0) emits on its own.
	static void par(string name, float speed, float size, float life, Color c, float rate = 0)
	{
		add("objs/_particles/" + name, () =>
		{
			ParticleSystem p = obj(name, null, Vector3.zero).AddComponent<ParticleSystem>();
			p.startSpeed = speed; p.startSize = size; p.startLifetime = life; p.startColor = c;
			p.emissionRate = rate; p.loop = rate > 0; p.playOnAwake = rate > 0; p.duration = life;
			return p.gameObject;
		});
	}

	public static void register()
	{
		add("objs/_takles/trintakle", () =>
		{
			trintakle t = obj("trintakle", null, Vector3.zero).AddComponent<trintakle>();
			t.tp = w_type.character;
			// Frozen until a tentacle first takes hold (make_attach); touch_this and break_wait read the frozen state.
			Rigidbody r = t.gameObject.AddComponent<Rigidbody>();
			r.isKinematic = true; r.mass = 1.3f; r.freezeRotation = true; r.constraints = RigidbodyConstraints.FreezePositionZ;
			return t.gameObject;
		});
		add("objs/_takles/jtakle", () =>
		{
			jtakle j = obj("jtakle", null, Vector3.zero).AddComponent<jtakle>();
			// The base carries the body's velocity to the chain (trintakle.explore sets both each step).
			Rigidbody b = obj("bass", j.transform, Vector3.zero).AddComponent<Rigidbody>();
			b.useGravity = false;
			j.jt_bass = b.transform;
			// The stretched-tentacle sprite; init_trin gives it its texture and frame (419 px long, 4.9 units at this scale).
			j.al_takl = atl("takl", j.transform, new Vector3(0, 0, -2.5f), null, new Vector2(419, 125), Vector2.one, 0.25f * entity.gscl);
			j.al_takl.tex_sz = new Vector2(512, 512);
			j.dmn_l = 0.3f;
			return j.gameObject;
		});
		add("objs/_takles/jtakle_chain_b", () =>
		{
			jtakle_chain c = obj("jtakle_chain_b", null, Vector3.zero).AddComponent<jtakle_chain>();
			c.trigid = c.gameObject.AddComponent<Rigidbody>();
			c.trigid.isKinematic = true; c.trigid.mass = 0.1f; c.trigid.drag = 1; c.trigid.useGravity = false;
			c.tsprite = obj("sprite", c.transform, new Vector3(-555, -555, -4)).transform;
			return c.gameObject;
		});
		add("objs/_takles/trtrail", () =>
		{
			TrailRenderer t = obj("trtrail", null, Vector3.zero).AddComponent<TrailRenderer>();
			t.time = 0; t.startWidth = 2; t.endWidth = 1.2f;
			t.material = new Material(Shader.Find("Added/SimpleAlpha")) { color = new Color(0.96f, 0.31f, 0.44f, 0.5f) };
			return t.gameObject;
		});

		ent<wall>("wall", w_type.wall);
		ent<wall_circle>("wall_circle", w_type.wall_circle, w =>
		{
			w.tr_rotator = obj("rotator", w.transform, Vector3.zero).transform;
			w.ts_circle = obj("circle", w.transform, new Vector3(0, 0, 0.5f));
		});
		ent<spike>("spike", w_type.spike);
		ent<elcity>("elcity", w_type.elcity);
		ent<teleport>("teleport", w_type.teleport);
		ent<batut>("batut", w_type.batut);
		ent<coin>("coin", w_type.coin, c =>
		{
			c.tplace = obj("timer", c.transform, new Vector3(0, 0, -0.2f));
			c.start_texture = Resources.Load("tex/gui/gui_white", typeof(Texture2D)) as Texture;
		});
		ent<finish>("finish", w_type.finish);

		add("objs/_entity/_elcity/elc_gr_elc", () =>
		{
			elcity_gr_elc g = obj("elc_gr_elc", null, Vector3.zero).AddComponent<elcity_gr_elc>();
			float hs = 0.25f * entity.gscl;
			g.tr_hold_0 = obj("hold_0", g.transform, Vector3.zero).transform;
			g.tr_hold_1 = obj("hold_1", g.transform, Vector3.zero).transform;
			g.tr_hold_0gr = atl("hold_0gr", g.tr_hold_0, Vector3.zero, "objects/elc_holder", new Vector2(64, 128), Vector2.one, hs);
			g.tr_hold_1gr = atl("hold_1gr", g.tr_hold_1, Vector3.zero, "objects/elc_holder", new Vector2(64, 128), Vector2.one, hs);
			Transform[] gl = new Transform[4];
			for (int i = 0; i < 4; i++)
				gl[i] = atl("glow_" + i / 2 + i % 2, i < 2 ? g.tr_hold_0 : g.tr_hold_1, new Vector3(0, 0, 999), "objects/candy_particle", new Vector2(64, 64), Vector2.one, 1).transform;
			g.tr_glow_00 = gl[0]; g.tr_glow_01 = gl[1]; g.tr_glow_10 = gl[2]; g.tr_glow_11 = gl[3];
			// The two arcs: 10 frames of 512x64 px, one above the other.
			g.tr_elc_0atl = atl("elc_0", g.transform, Vector3.zero, "objects/elc_arc", new Vector2(512, 64), new Vector2(1, 10), 1);
			g.tr_elc_1atl = atl("elc_1", g.transform, Vector3.zero, "objects/elc_arc", new Vector2(512, 64), new Vector2(1, 10), 1);
			g.tr_elc_0 = g.tr_elc_0atl.transform; g.tr_elc_1 = g.tr_elc_1atl.transform;
			return g.gameObject;
		});
		add("objs/_entity/_elcity/elc_gr_clock", () =>
		{
			elcity_gr_clock g = obj("elc_gr_clock", null, Vector3.zero).AddComponent<elcity_gr_clock>();
			// The clock face stays upright (cl_hold); the hand (cl_el) turns with the barrier.
			g.cl_hold = obj("hold", g.transform, Vector3.zero).transform;
			g.cl_base = obj("base", g.cl_hold, Vector3.zero).transform;
			g.cl_circle = obj("circle", g.cl_hold, new Vector3(0, 0, 0.5f));
			g.cl_el = obj("el", g.transform, new Vector3(0, 0, -0.1f)).transform;
			return g.gameObject;
		});

		add("objs/afterlevel_place", () =>
		{
			afterlevel a = obj("afterlevel_place", null, Vector3.zero).AddComponent<afterlevel>();
			// The plate: the score rows, candies and total are laid out around (10, 18) in the screen's own units.
			a.atl_place = atl("place", a.transform, new Vector3(10, 18, -10), "gui/afterlevel_place", new Vector2(512, 640), Vector2.one, 0.625f);
			Transform p = a.atl_place.transform;
			a.by_level_num = label("by_level_num", p); a.by_level_lb = label("by_level_lb", p);
			a.by_crystals_num = label("by_crystals_num", p); a.by_crystals_lb = label("by_crystals_lb", p);
			a.by_time_num = label("by_time_num", p); a.by_time_lb = label("by_time_lb", p);
			a.total_num = label("total_num", p); a.total_lb = label("total_lb", p);
			a.atl_greats = label("greats", p);
			return a.gameObject;
		});
		add("objs/roomsel_place", () =>
		{
			room_select r = obj("roomsel_place", null, Vector3.zero).AddComponent<room_select>();
			// The camera that shows the room packs (layer 8) over the menu.
			Camera c = obj("galcam", r.transform, new Vector3(0, 0, -40)).AddComponent<Camera>();
			c.orthographic = true; c.depth = 1; c.cullingMask = 1 << 8;
			r.galcam = c.transform;
			return r.gameObject;
		});
		add("objs/help_sym", () => obj("help_sym", null, Vector3.zero).AddComponent<help_sym>().gameObject);
		add("objs/show_warning", () =>
		{
			show_warning s = obj("show_warning", null, Vector3.zero).AddComponent<show_warning>();
			s.al_scull = atl("scull", s.transform, new Vector3(0, 0, -0.1f), "objects/warning_scull", new Vector2(128, 128), Vector2.one, 0.5f).transform;
			s.al_arrow = atl("arrow", s.transform, new Vector3(2, 0, -0.1f), "objects/warning_arrow", new Vector2(64, 64), Vector2.one, 0.5f).transform;
			return s.gameObject;
		});
		add("objs/zoomshine_round", () =>
		{
			zoomshine z = obj("zoomshine_round", null, Vector3.zero).AddComponent<zoomshine>();
			// A round glow quad the height of the screen (30 units), scaled by zoomshine.Update.
			Mesh m = new Mesh();
			m.vertices = new[] { new Vector3(-15, -15, 0), new Vector3(-15, 15, 0), new Vector3(15, 15, 0), new Vector3(15, -15, 0) };
			m.uv = new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
			m.triangles = new[] { 0, 1, 2, 0, 2, 3 };
			z.gameObject.AddComponent<MeshFilter>().sharedMesh = m;
			Material mt = new Material(Shader.Find("Added/Additive"));
			mt.mainTexture = Resources.Load("tex/ambient/gum_effect_zoom_cut", typeof(Texture2D)) as Texture;
			z.gameObject.AddComponent<MeshRenderer>().sharedMaterial = mt;
			return z.gameObject;
		});

		Color gum = new Color(0.96f, 0.31f, 0.44f, 1), drop = new Color(0.96f, 0.31f, 0.44f, 0.8f);
		par("par_gumparts", 4, 0.4f, 1, gum);
		par("par_fog", 0.5f, 3, 3, new Color(1, 1, 1, 0.3f));
		par("par_gumcoal0_parts", 3, 0.3f, 1.2f, new Color(0.2f, 0.1f, 0.1f, 1));
		par("par_gumcoal1_smoke", 1, 1.5f, 1.5f, new Color(0.4f, 0.4f, 0.4f, 0.6f));
		par("par_dust", 1, 0.5f, 1, new Color(0.8f, 0.75f, 0.6f, 0.6f));
		par("par_gumparts_full", 5, 0.5f, 1.5f, gum);
		par("par_coinpar", 3, 0.5f, 0.8f, new Color(1, 0.9f, 0.4f, 1));
		par("par_magic_meat", 2, 0.6f, 1, new Color(1, 0.6f, 0.8f, 1));
		par("par_drops_a", 4, 0.3f, 1, drop);
		par("par_drops_b", 5, 0.35f, 1, drop);
		par("par_drops_a_stat", 2.5f, 0.3f, 1, drop);
		par("par_drops_a_stat1", 1.5f, 0.25f, 0.8f, drop);
		par("par_drops_a_tel", 1, 0.3f, 1.2f, new Color(0.5f, 0.8f, 1, 0.8f), 8);
	}
}
