/*
 * Plays a scripted pointer that moves a finger sprite through a timed list of steps. Appear builds
 * one shared instance in w and loads the step list for the current room and level from
 * sym_by_level. Each frame Update glides the pointer toward the current step's target and moves to
 * the next step once that step's time is used up. It also turns the finger through a press/release
 * state kept in ml. After the last step, finish schedules a level restart and starts a fade
 * lasting tm_off seconds, and Disappear destroys the instance.
 */
using System;
using UnityEngine;

[Serializable]
public class help_sym : MonoBehaviour
{
	[NonSerialized]
	public static float tm_off = 0.7f;

	/// <summary>
	/// Position history: Update writes the pointer position into mp each active frame, mp0 takes
	/// the old mp whenever it changed, and mp1 takes the old mp0.
	/// </summary>
	[NonSerialized]
	public static Vector2 mp;

	[NonSerialized]
	public static Vector2 mp0;

	[NonSerialized]
	public static Vector2 mp1;

	/// <summary>
	/// Finger state: 0 released, 1 press starting, 2 held, 3 release starting; moving between 0 and
	/// 2 passes one frame in 1 or 3.
	/// </summary>
	[NonSerialized]
	public static int ml;

	[NonSerialized]
	public static int ml_use;

	[NonSerialized]
	public static bool is_exist;

	[NonSerialized]
	public static help_sym w;

	public sprite tl_spr;

	public mlabel tl_mlab;

	public Transform sp_finger;

	public bool is_active;

	public symc[] cmnds;

	/// <summary>
	/// Index of the running step; -1 makes the first Update load step 0, because c_dt (0) is not
	/// less than c_tm (0).
	/// </summary>
	public int c_cmnd;

	public float c_tm;

	public float c_dt;

	/// <summary>
	/// Position where the current step began, and the base of the target whenever c_fobj is -1.
	/// </summary>
	public Vector2 c_spos;

	/// <summary>
	/// Index into entity.objs whose position the target follows, or -1 for an offset from c_spos.
	/// </summary>
	public int c_fobj;

	public Vector2 c_fpos;

	public int ptn_ml;

	/// <summary>
	/// Fade time left; 0 means no fade is running and lets finish start one.
	/// </summary>
	public float tm0;

	public atlas ju_teach;

	/// <summary>
	/// Slide-in offset for ju_teach, counted up from -5 to 0.
	/// </summary>
	public float ju_comt;

	public float ju_animt;

	public static void Appear()
	{
		// Guarded so that a repeat call keeps the existing instance.
		if (!help_sym.is_exist)
		{
			GameObject go = UnityEngine.Object.Instantiate(Resources.Load("objs/help_sym")) as GameObject;
			go.transform.parent = entity.scene.transform;
			go.transform.position = new Vector3(-110f, -110f, 0f);
			help_sym.w = (go.GetComponent(typeof(help_sym)) as help_sym);
			help_sym.w.ptn_ml = 0;
			atlas al_finger = atlas.create_single(help_sym.w.transform, texpack.tu_byname("pointer"));
			al_finger.SetColorizedShader();
			help_sym.w.sp_finger = al_finger.transform;
			Vector3 localScale = help_sym.w.sp_finger.localScale;
			// Offsets the finger by its own scale, so the offset grows with the sprite's size.
			help_sym.w.sp_finger.localPosition = new Vector2(localScale.x * 0.7f, -localScale.y * 0.62f);
			help_sym.w.is_active = true;
			// Starting at -1 with c_tm 0 makes the first Update move straight to step 0.
			help_sym.w.c_cmnd = -1;
			help_sym.w.cmnds = help_sym.sym_by_level();
			help_sym.w.c_tm = 0f;
			help_sym.w.c_dt = 0f;
			help_sym.w.tm0 = 0f;
			help_sym.mp = new Vector2(-110f, -110f);
			help_sym.ml = 0;
			help_sym.w.ju_teach = atlas.create_single(entity.amb_onlevel.transform, texpack.tu_byname("tips_char_atl"), new Vector2(1f, 4f), new Vector2(0.5f, 0.5f));
			help_sym.w.ju_teach.SetColorizedShader();
			help_sym.w.ju_teach.transform.localPosition = new Vector3(0f, 0f, -0.3f);
			help_sym.w.ju_comt = -5f;
			help_sym.w.ju_animt = 0f;
			help_sym.is_exist = true;
		}
	}

	public static void Disappear()
	{
		if (help_sym.is_exist)
		{
			UnityEngine.Object.Destroy(help_sym.w.gameObject);
			help_sym.w = null;
			help_sym.is_exist = false;
		}
	}

	public virtual void Update()
	{
		float deltaTime = Time.deltaTime;
		// Example: tm0 0.35 gives alpha 0.35 / 0.7 = 0.5 on the helper wall, the global alpha and
		// the finger.
		if (this.tm0 > 0f)
		{
			this.tm0 -= deltaTime;
			if (this.tm0 < 0f)
			{
				this.tm0 = 0f;
			}
			float alpha = this.tm0 / help_sym.tm_off;
			foreach (Material material in world.wall_helper.renderer.materials)
			{
				material.color = new Color(1f, 1f, 1f, alpha);
			}
			entity.make_global_a(alpha);
			this.sp_finger.renderer.material.color = new Color(1f, 1f, 1f, alpha);
		}
		// The fade above runs before this check, so it keeps going after the script has ended and
		// is_active is false.
		if (!this.is_active)
		{
			return;
		}
		// Target is the step offset added to the followed object's position, or to the step's
		// start position when no object is followed.
		Vector2 pos = this.c_fpos;
		if (this.c_fobj > -1)
		{
			entity fo_ent = (entity)entity.objs[this.c_fobj];
			pos += (Vector2)fo_ent.transform.position;
		}
		else
		{
			pos += this.c_spos;
		}
		if (this.c_dt < this.c_tm)
		{
			// Linear blend from start to target. Example: start (0,0), target (4,0), c_tm 0.5,
			// c_dt 0.25 gives k 0.5 and position (2,0). The last frame of a step lands on the
			// target in the else branch.
			float move_k = this.c_dt / this.c_tm;
			pos = this.c_spos * (1f - move_k) + pos * move_k;
			base.transform.position = new Vector3(pos.x, pos.y, -35f);
			this.c_dt += deltaTime;
		}
		else
		{
			base.transform.position = new Vector3(pos.x, pos.y, -35f);
			// A step with tm 0 ends on its first frame, so it jumps the pointer straight to its
			// target.
			this.c_cmnd++;
			if (this.c_cmnd == this.cmnds.Length)
			{
				this.is_active = false;
				help_sym.finish();
			}
			else
			{
				this.c_dt = 0f;
				// The end point of this step becomes the start of the next step.
				this.c_spos = pos;
				this.c_tm = this.cmnds[this.c_cmnd].tm;
				this.c_fobj = this.cmnds[this.c_cmnd].fo;
				this.c_fpos = this.cmnds[this.c_cmnd].fp;
				this.ptn_ml = this.cmnds[this.c_cmnd].ml;
			}
		}
		// History shifts only when the position changed, so mp0 and mp1 keep the last two distinct
		// positions.
		if (help_sym.mp0 != help_sym.mp)
		{
			help_sym.mp1 = help_sym.mp0;
			help_sym.mp0 = help_sym.mp;
		}
		help_sym.mp = base.transform.position;
		float tilt = 24f;
		// Example: ptn_ml turns to 1 while ml is 0. One frame sets ml to 1 and tilts the finger
		// 9.6 degrees, and the next frame sets ml to 2 at 24 degrees.
		if (this.ptn_ml == 1 && help_sym.ml != 2)
		{
			if (help_sym.ml != 1)
			{
				help_sym.ml = 1;
				this.sp_finger.localEulerAngles = new Vector3(0f, 0f, tilt * 0.4f);
				help_sym.ml_use = 0;
			}
			else
			{
				help_sym.ml = 2;
				this.sp_finger.localEulerAngles = new Vector3(0f, 0f, tilt);
			}
		}
		else if (this.ptn_ml == 0 && help_sym.ml != 0)
		{
			if (help_sym.ml != 3)
			{
				help_sym.ml = 3;
				this.sp_finger.localEulerAngles = new Vector3(0f, 0f, tilt * 0.6f);
			}
			else
			{
				help_sym.ml = 0;
				this.sp_finger.localEulerAngles = new Vector3(0f, 0f, 0f);
			}
		}
		// At 6.2 units per second the tip slides left from x 22.7 to 17.7 in about 0.8 seconds.
		if (this.ju_comt < 0f)
		{
			this.ju_comt += deltaTime * 6.2f;
			if (this.ju_comt > 0f)
			{
				this.ju_comt = 0f;
			}
			this.ju_teach.transform.localPosition = new Vector3(17.7f - this.ju_comt, 1.8f, -0.3f);
		}
		this.ju_animt += deltaTime;
		if (this.ju_animt > 1.6f)
		{
			this.ju_animt = 0f;
		}
		// Frames 0 to 3 play in the first 0.48 seconds of each 1.6-second cycle, and frame 0 holds
		// for the rest. Example: ju_animt 0.5 gives 4, which becomes 0.
		int cadr = (int)(this.ju_animt / 0.12f);
		if (cadr > 3)
		{
			cadr = 0;
		}
		this.ju_teach.SetCadr(cadr);
		trintakle.w.touch_this();
	}

	public static void finish()
	{
		// The tm0 check keeps a second call from rescheduling the restart while a fade is running.
		if (help_sym.w.tm0 == 0f)
		{
			MonoBehaviour.print("finish helper");
			world.w.make_restart_after(help_sym.tm_off);
			help_sym.w.tm0 = help_sym.tm_off;
		}
	}

	public static symc[] sym_by_level()
	{
		int lvl = world.w.level;
		int rm = world.w.room;
		// Room -1 has its room and level taken from freemium_rl, x as room and y as level.
		if (rm == -1)
		{
			Vector2 rl = world.freemium_rl(lvl);
			rm = (int)rl.x;
			lvl = (int)rl.y;
		}
		if (rm == -1 && lvl == 2)
		{
			rm = 2;
			lvl = 8;
		}
		// Default when no script below matches: a single 10-second hold in place.
		symc[] steps = new symc[]
		{
			new symc(10f, -1, new Vector2(0f, 0f), 0)
		};
		if (rm == 0)
		{
			if (lvl == 0)
			{
				// Each symc holds a duration, a followed object index, an offset and a press flag.
				// A step with a 0.001 duration and offset (17,-2) moves the pointer almost at
				// once.
				steps = new symc[]
				{
					new symc(0f, 0, new Vector2(-4f, -2f), 0),
					new symc(0.2f, -1, new Vector2(0f, 0f), 0),
					new symc(0.5f, 0, new Vector2(0f, 0f), 0),
					new symc(0.12f, 0, new Vector2(0f, 0f), 1),
					new symc(0.8f, 3, new Vector2(0f, 0f), 1),
					new symc(0.2f, 3, new Vector2(0f, 0f), 1),
					new symc(0.5f, 0, new Vector2(0f, 0f), 0),
					new symc(0.12f, 0, new Vector2(0f, 0f), 1),
					new symc(0.8f, 2, new Vector2(0f, 0f), 1),
					new symc(0.2f, 2, new Vector2(0f, 0f), 1),
					new symc(0.5f, 0, new Vector2(0f, 0f), 0),
					new symc(0.12f, 0, new Vector2(0f, 0f), 1),
					new symc(0.8f, 4, new Vector2(0f, 0f), 1),
					new symc(0.2f, 4, new Vector2(0f, 0f), 1),
					new symc(0.5f, 0, new Vector2(0f, 0f), 0),
					new symc(0.12f, 0, new Vector2(0f, 0f), 1),
					new symc(0.8f, 1, new Vector2(0f, 0f), 1),
					new symc(0.2f, 1, new Vector2(0f, 0f), 1),
					new symc(0.5f, 0, new Vector2(0f, 0f), 0),
					new symc(0.12f, 0, new Vector2(0f, 0f), 1),
					new symc(1.2f, 5, new Vector2(0f, 4f), 1),
					new symc(0.001f, -1, new Vector2(17f, -2f), 0),
					new symc(0.6f, -1, new Vector2(0f, 0f), 0)
				};
			}
			else if (lvl == 1)
			{
				steps = new symc[]
				{
					new symc(0f, 0, new Vector2(-4f, -2f), 0),
					new symc(0.2f, -1, new Vector2(0f, 0f), 0),
					new symc(0.4f, 0, new Vector2(0f, 0f), 0),
					new symc(0.12f, 0, new Vector2(0f, 0f), 1),
					new symc(0.7f, 3, new Vector2(0f, 0f), 1),
					new symc(0.4f, 0, new Vector2(0f, 0f), 0),
					new symc(0.12f, 0, new Vector2(0f, 0f), 1),
					new symc(0.7f, 1, new Vector2(0f, 0f), 1),
					new symc(0.4f, 0, new Vector2(0f, 0f), 0),
					new symc(0.12f, 0, new Vector2(0f, 0f), 1),
					new symc(0.9f, -1, new Vector2(0f, -8.3f), 1),
					new symc(0.6f, -1, new Vector2(0f, 0f), 1),
					new symc(0.3f, -1, new Vector2(0f, 0f), 0),
					new symc(1.2f, -1, new Vector2(1f, 9f), 0),
					new symc(1.2f, 0, new Vector2(0f, 0f), 0),
					new symc(0.12f, 0, new Vector2(0f, 0f), 1),
					new symc(1.2f, 2, new Vector2(0f, -11f), 1),
					new symc(0.6f, -1, new Vector2(0f, 0f), 1),
					new symc(0.001f, -1, new Vector2(17f, -2f), 0),
					new symc(0.7f, -1, new Vector2(0f, 0f), 0)
				};
			}
			else if (lvl == 3)
			{
				steps = new symc[]
				{
					new symc(0f, 0, new Vector2(-4f, -2f), 0),
					new symc(0.2f, -1, new Vector2(0f, 0f), 0),
					new symc(0.4f, 0, new Vector2(0f, 0f), 0),
					new symc(0.12f, 0, new Vector2(0f, 0f), 1),
					new symc(0.8f, 1, new Vector2(0f, 0f), 1),
					new symc(1.3f, -1, new Vector2(-4f, -1.2f), 0),
					new symc(0.6f, -1, new Vector2(0f, 0f), 0),
					new symc(0.2f, -1, new Vector2(0f, 0f), 1),
					new symc(0.8f, -1, new Vector2(7f, 0f), 1),
					new symc(0.2f, -1, new Vector2(0f, 0f), 0),
					new symc(0.001f, -1, new Vector2(17f, 0f), 0),
					new symc(2.9f, -1, new Vector2(0f, 0f), 0)
				};
			}
		}
		else if (rm == 2)
		{
			if (lvl == 0)
			{
				steps = new symc[]
				{
					new symc(0f, 0, new Vector2(-4f, -2f), 0),
					new symc(0.3f, -1, new Vector2(0f, 0f), 0),
					new symc(0.4f, 0, new Vector2(0f, 0f), 0),
					new symc(0.12f, 0, new Vector2(0f, 0f), 1),
					new symc(0.8f, 1, new Vector2(0f, 0f), 1),
					new symc(0.5f, -1, new Vector2(0.8f, -1.4f), 0),
					new symc(0.4f, 0, new Vector2(0f, 0f), 0),
					new symc(0.12f, 0, new Vector2(0f, 0f), 1),
					new symc(0.9f, 1, new Vector2(1.8f, -10f), 1),
					new symc(1.2f, -1, new Vector2(0f, 0f), 1),
					new symc(0.2f, -1, new Vector2(0f, 0f), 0),
					new symc(0.001f, -1, new Vector2(17f, 0f), 0),
					new symc(9f, -1, new Vector2(0f, 0f), 0)
				};
			}
			else if (lvl == 8)
			{
				steps = new symc[]
				{
					new symc(0f, 0, new Vector2(-4f, -2f), 0),
					new symc(0.3f, -1, new Vector2(0f, 0f), 0),
					new symc(0.4f, 0, new Vector2(0f, 0f), 0),
					new symc(0.12f, 0, new Vector2(0f, 0f), 1),
					new symc(1f, 1, new Vector2(0f, 0f), 1),
					new symc(0.5f, -1, new Vector2(0.8f, -1.4f), 0),
					new symc(0.5f, 0, new Vector2(0f, 0f), 0),
					new symc(0.12f, 0, new Vector2(0f, 0f), 1),
					new symc(0.9f, 1, new Vector2(0.9f, -10f), 1),
					new symc(0.5f, -1, new Vector2(0f, 0f), 1),
					new symc(0.2f, -1, new Vector2(0f, 0f), 0),
					new symc(0.001f, -1, new Vector2(17f, 0f), 0),
					new symc(6f, -1, new Vector2(0f, 0f), 0)
				};
			}
		}
		// The returned array is never empty, so Update always has a step 0 to load.
		return steps;
	}
}
