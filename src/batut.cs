/*
 * Makes XML-configured trampolines that act as line segments through each object's position along
 * its z rotation, half-length btt_wid*gscla. init parses attributes, builds sprites and adds the
 * object to batuts; Update swings the board, bounces trintakle.w off it and runs the bounce and
 * blink animations, while test_intersect checks any path against every registered board.
 */
using System;
using System.Xml;
using UnityEngine;
using UnityScript.Lang;
using System.Globalization;

[Serializable]
public class batut:entity {
	[NonSerialized]
	public static UnityScript.Lang.Array batuts;
	public float gscla;
	public atlas atl_top;
	public atlas atl_bot;
	public atlas atl_blink;
	public float blink_tm;
	public float blink_cr;
	public float vel;
	public float srot;
	/// <summary>
	/// Swing range in degrees from srot; its sign picks the side, and zero lets a moving board keep
	/// rotating without reversing.
	/// </summary>
	public float mdan;
	public float pw;
	public float anim_tm;
	/// <summary>
	/// Frames left before the player can bounce again; set to 3 on a hit.
	/// </summary>
	public int rel_tm;
	/// <summary>
	/// Returns (x, y) of the hit point, z as the outgoing direction in radians and w as that
	/// board's pw, or (-5555, -5555, 0, 0) when nothing is hit; it stops at the first board hit in
	/// batuts order. a2 is the angle between the path and the board normal at a + 90°, paths more
	/// than 90° off it are ignored, and z mirrors the path direction about that normal.
	/// </summary>
	public static  Vector4 test_intersect(Vector2 p1, Vector2 p0) {
		Vector4 ret = new Vector4(- 5555, - 5555, 0, 0);
		bool next = false;
		Vector2 v = p1 - p0;
		int count = batuts.length;
		int i = 0;
		while(i < count && !next) {
			batut b = (batut)batuts[i];
			if(b) {
				Vector2 mdl = b.transform.position;
				float a = b.transform.eulerAngles.z*3.141593f/180;
				Vector2 d = new Vector2(Mathf.Cos(a), Mathf.Sin(a))*batut.btt_wid*b.gscla;
				if(logic.intersect(mdl - d, mdl + d, p0, p1)) {
					float v_a = Mathf.Atan2(v.y, v.x);
					float a2 = logic.a_norm(v_a - 1.570796f - a);
					if(Mathf.Abs(a2) < 1.570796f) {
						ret = logic.intersect_pos(mdl - d, mdl + d, p0, p1);
						// Example: flat board (a = 0) and a path heading 120°: a2 = 30°, so z =
						// 120° - 60° = 60°.
						ret.z = v_a - a2*2;
						ret.w = b.pw;
						next = true;
						Vector2 inpt = ret;
						Vector2 dnorm = new Vector2(Mathf.Cos(ret.z), Mathf.Sin(ret.z));
						Debug.DrawLine(mdl - d, mdl + d, Color.gray);
						Debug.DrawLine(inpt, inpt + dnorm, Color.black);
					}
				}
			}
			i++;
		}
		return ret;
	}
	
	[NonSerialized]
	public static float btt_wid = 1.7f;
	public override entity init(XmlAttributeCollection ac) {
		gscla = 1.2f;
		if(ac["rot"] != null) {
			rot = - float.Parse(ac["rot"].Value, CultureInfo.InvariantCulture);
		}
		srot = rot;
		if(ac["vel"] != null) {
			vel = float.Parse(ac["vel"].Value, CultureInfo.InvariantCulture)/world.game_timescale;
		}
		if(ac["dan"] != null) {
			mdan = - float.Parse(ac["dan"].Value, CultureInfo.InvariantCulture);
		}
		if(ac["pw"] != null) {
			pw = float.Parse(ac["pw"].Value, CultureInfo.InvariantCulture);
		}
		float clr = 52;
		if(!is_helpmode) {
			atl_top = atlas.create_single(transform, texpack.tu_byname("trampoline_anim"), new Vector2(2, 3), new Vector2(0.4987593f, (49 + clr)/169));
			atl_top.SetCadr(2);
			atl_bot = atlas.create_single(transform, texpack.tu_byname("trampoline"), new Vector2(1, 1), new Vector2(0.4989691f, (153 + clr)/231));
			atl_blink = atlas.create(transform, new Vector3(0, 0, - 0.3f), Resources.Load("tex/objects/tramp_over_gloss", typeof(Texture2D)) as Texture2D, 1);
			atl_blink.make_atlasset(0, new Vector2(0, 128), new Vector2(256, 128), new Vector2(3, 3), new Vector2(128, 37 + clr/1.3f));
			atl_blink.SetScale(new Vector2(1.56f, 1.3f)*0.3f*gscla);
		} else {
			atl_bot = atlas.create_single(transform, texpack.tu_byname("trampoline_training"), new Vector2(1, 1), new Vector2(0.5f, 0.45f));
			atl_bot.SetColorizedShader();
		}
		transform.position = world.v3accurate(new Vector3(ps.x, ps.y, 1));
		transform.eulerAngles = new Vector3(0, 0, rot);
		anim_tm = - 1;
		rel_tm = 0;
		batuts.Add(this);
		return this;
	}
	
	public virtual void Update() {
		float dt = Time.deltaTime;
		if(vel != 0) {
			rot += vel*dt*10;
			bool will_turn = false;
			if(mdan > 0) {
				will_turn = rot > srot + mdan || rot < srot;
			} else if(mdan < 0) {
				will_turn = rot < srot + mdan || rot > srot;
			}
			if(will_turn) {
				// Steps back twice this frame's move, ending one step inward of the previous
				// angle, then reverses vel.
				rot -= vel*dt*10*2;
				vel = - vel;
			}
			transform.eulerAngles = new Vector3(0, 0, rot);
		}
		if(rel_tm == 0) {
			// The player's segment runs from its current position to ppos1 and uses the same side
			// rule as test_intersect.
			Vector2 tp1 = trintakle.w.transform.position;
			Vector2 tp2 = trintakle.w.ppos1;
			Vector2 mdl = transform.position;
			float a = transform.eulerAngles.z*3.141593f/180;
			Vector2 d = new Vector2(Mathf.Cos(a), Mathf.Sin(a))*batut.btt_wid*gscla;
			Debug.DrawLine(mdl - d, mdl + d, Color.green);
			Debug.DrawLine(tp1, tp2, Color.red);
			if(logic.intersect(mdl - d, mdl + d, tp1, tp2)) {
				Vector2 v = tp2 - tp1;
				float v_a = Mathf.Atan2(v.y, v.x);
				float a2 = logic.a_norm(v_a - 1.570796f - a);
				if(Mathf.Abs(a2) < 1.570796f) {
					Vector2 v_v = trintakle.w.rigidbody.velocity;
					// Rotates the velocity by 180° - 2*a2 and scales it by pw; with a2 = 0 the
					// velocity is simply reversed.
					trintakle.w.rigidbody.velocity = logic.vrot(v_v, 3.141593f - a2*2)*pw;
					trintakle.w.jbody.make_animation(cmpr_anim.a_batut);
					trintakle.w.jbody.pdir = a;
					trintakle.w.come_thru_tlprt(- 1);
					print("batut j vel:" + v_v);
					rel_tm = 3;
					v = logic.intersect_pos(mdl - d, mdl + d, tp1, tp2);
					if(!is_helpmode) {
						particler p = particler.create(new Vector3(ps.x, ps.y, - 1.8f), 9, 20, 1.3f);
						p.transform.eulerAngles = new Vector3(0, 0, rot);
						anim_tm = 0;
						sounds.play(snd.sbatut_jump);
					}
					acheivement.acheive(ach_n.ache_Trampoline_Fan);
					acheivement.acheive(ach_n.ache_Trampoline_Master);
				}
			}
		} else {
			rel_tm--;
		}
		if(!is_helpmode) {
			{
				if(anim_tm >= 0) {
					anim_tm += dt;
					float atime = 0.05f;
					// Bounce animation frames, one per 0.05 s, 0.5 s in total; past the end
					// anim_tm goes back to -1.
					int[] a = new int[]{4, 1, 3, 5, 3, 1, 4, 2, 0, 2};
					int n = (int)(anim_tm/atime);
					if(n < 0 || n >= a.Length) {
						anim_tm = - 1;
						n = 0;
					} else {
						atl_top.SetCadr(a[n]);
					}
					// Holding blink_tm at 2.5 hides the gloss during the bounce; it passes 3 about
					// 0.5 s later and then waits a random 0–2 s.
					blink_tm = 2.5f;
				}
				blink_tm += dt;
				if(blink_tm > 3) {
					blink_tm = - UnityEngine.Random.value*2;
				}
				int b_cur = (int)(blink_tm/0.05f);
				// Only blink_tm in [0, 0.45) shows frames 0–8; anything else maps to 9, the hidden
				// state.
				if(b_cur < 0 || b_cur > 9) {
					b_cur = 9;
				}
				if(blink_cr != b_cur) {
					blink_cr = b_cur;
					if(blink_cr == 9) {
						atl_blink.SetVisible(false);
					} else {
						atl_blink.SetVisible(true);
						atl_blink.SetCadr((int)blink_cr);
					}
				}
			}
		}
	}
	
	public override void make_a(float aa) {
		atl_bot.renderer.material.color = new Color(1, 1, 1, aa);
	}
	
}
