/*
 * Runs a collectible candy: optional wobble or orbit around its base position ps, an optional
 * countdown ring drawn as a mesh, glow and gloss effects, and pickup when trintakle.w comes within
 * 1.4 units. take switches Update from the idle branch to a flight branch that carries the candy
 * to a coin_place slot, adds it there and deletes it; a timed candy that runs out deletes itself
 * instead.
 */
using System;
using System.Xml;
using UnityEngine;
using UnityScript.Lang;
using System.Globalization;

[Serializable]
public class coin:entity {
	[NonSerialized]
	public static int c_clr;
	public bool is_ready;
	public bool is_active;
	public float d_sin;
	public float ccdrf;
	public int ccdr;
	public GameObject tplace;
	private MeshRenderer msh_renderer;
	public Texture start_texture;
	public Mesh msh_mesh;
	public float lifetime;
	public float lt_dt;
	public float w_rad;
	public float w_an;
	public float w_rot;
	public bool is_rot;
	public float w_mtm;
	public float w_stm;
	public float w_tm;
	public atlas c_atl;
	public Transform sglow;
	public Vector2 sglow_cs;
	public float gl_h;
	public float gl_r;
	public atlas atl_blink;
	public float blink_tm;
	public int blink_cr;
	public float fly_tm;
	public Vector2 fly_st;
	public int fly_fn;
	[NonSerialized]
	public static float fly_tm0 = 0.6f;
	public override entity init(XmlAttributeCollection ac) {
		transform.position = world.v3accurate(new Vector3(ps.x, ps.y, - 1.5f));
		c_clr = (c_clr + 1)%4;
		lt_dt = 0;
		lifetime = 0;
		int c_i = 0;
		if(ac != null) {
			if(ac["coin_tm"] != null) {
				lifetime = float.Parse(ac["coin_tm"].Value, CultureInfo.InvariantCulture);
			}
			w_rad = ac["w_rad"] == null ? 0 : float.Parse(ac["w_rad"].Value, CultureInfo.InvariantCulture);
			w_an = ac["w_an"] == null ? 0 : float.Parse(ac["w_an"].Value, CultureInfo.InvariantCulture)*3.141593f/180;
			w_rot = ac["w_rot"] == null ? 0 : float.Parse(ac["w_rot"].Value, CultureInfo.InvariantCulture)*3.141593f/180;
			is_rot = ac["is_rot"] != null && int.Parse(ac["is_rot"].Value) == 1;
			w_mtm = ac["w_mtm"] == null ? 1 : float.Parse(ac["w_mtm"].Value, CultureInfo.InvariantCulture);
			w_stm = ac["w_stm"] == null ? 1 : float.Parse(ac["w_stm"].Value, CultureInfo.InvariantCulture);
		}
		if(lifetime > 0) {
			// Starts the timer loop sound, which self_delete stops again.
			sounds.inc_loop(l_snd.ls_timer);
		}
		if(!is_helpmode) {
			c_i = c_clr;
			c_atl = atlas.create_single(transform, texpack.tu_byname("candy_110x110"), new Vector2(3, 1), new Vector2(0.5f, 0.5f));
			c_atl.SetCadr(c_i%3);
			atlas a_sg = atlas.create(transform, new Vector3(0, 0, 0.1f), Resources.Load("tex/objects/candy_particle", typeof(Texture2D)) as Texture2D, 1);
			a_sg.SetScale(0.33f*gscl);
			a_sg.make_fullatlas();
			a_sg.SetShader(Shader.Find("Added/Additive"));
			sglow = a_sg.transform;
			sglow_cs = sglow.localScale*gscl;
			gl_h = UnityEngine.Random.value*10;
			gl_r = UnityEngine.Random.value*10;
			atl_blink = atlas.create(transform, new Vector3(0, 0, - 0.1f), Resources.Load("tex/objects/candy_over_gloss", typeof(Texture2D)) as Texture2D, 1);
			atl_blink.SetScale(0.2212f*gscl);
			atl_blink.make_atlasset(0, new Vector2(0, 170), new Vector2(170, 170), new Vector2(3, 3), new Vector2(87, 83));
			atl_blink.SetShader(Shader.Find("Added/Additive"));
		} else {
			c_atl = atlas.create_single(transform, texpack.tu_byname("candy_training_110x110"), new Vector2(1, 1), new Vector2(0.5f, 0.5f));
			c_atl.SetColorizedShader();
		}
		tplace.transform.localScale = new Vector3(gscl, gscl, 1);
		if(lifetime != 0) {
			msh_renderer = tplace.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
			msh_renderer.castShadows = false;
			msh_renderer.receiveShadows = false;
			msh_renderer.material = new Material(Shader.Find("Added/SimpleAlpha"));
			msh_renderer.material.mainTexture = start_texture;
			msh_renderer.material.color = new Color(0.1f, 0.9f, 0.1f, 0.9f);
			msh_mesh = new Mesh();
			MeshFilter mshf = tplace.AddComponent(typeof(MeshFilter)) as MeshFilter;
			mshf.mesh = msh_mesh;
		}
		is_ready = true;
		d_sin = 0;
		return this;
	}
	
	public virtual void Update() {
		float dt = Time.deltaTime;
		Vector2 p = new Vector2(0,0);
		// Non-rotating mode moves out along w_an to distance w_rad over w_mtm, holds w_stm,
		// returns over w_mtm and rests w_stm before w_tm wraps. With w_mtm = w_stm = 1: at 0.5 s
		// it is halfway out, from 1 to 2 s fully out, at 2.5 s halfway back, and from 3 to 4 s at
		// ps.
		if(w_rad > 0) {
			w_tm += dt;
			Vector2 d;
			if(!is_rot) {
				d = new Vector2(Mathf.Cos(w_an), Mathf.Sin(w_an))*w_rad;
				if(w_tm < w_mtm) {
					float k = w_tm/w_mtm;
					d *= k;
				} else if(w_tm < w_mtm + w_stm) {
				} else if(w_tm < (w_mtm*2 + w_stm)) {
					float k = 1 - (w_tm - w_mtm - w_stm)/w_mtm;
					d *= k;
				} else {
					d = new Vector2(0, 0);
					if(w_tm >= (w_mtm*2 + w_stm*2)) {
						w_tm -= w_mtm*2 + w_stm*2;
					}
				}
			} else {
				float a = w_an;
				// With no w_rot the candy circles ps once every w_mtm seconds; otherwise its angle
				// swings from w_an to w_an + w_rot and back with the same out, hold, back and rest
				// timing.
				if(w_rot == 0) {
					while(w_tm > w_mtm) {
						w_tm -= w_mtm;
					}
					a += (w_tm/w_mtm)*3.141593f*2;
				} else if(w_tm < w_mtm) {
					a += w_rot*w_tm/w_mtm;
				} else if(w_tm < w_mtm + w_stm) {
					a += w_rot;
				} else if(w_tm < (w_mtm*2 + w_stm)) {
					a += w_rot*(1 - (w_tm - w_mtm - w_stm)/w_mtm);
				} else if(w_tm >= (w_mtm*2 + w_stm*2)) {
					w_tm -= w_mtm*2 + w_stm*2;
				}
				d = new Vector2(Mathf.Cos(a), Mathf.Sin(a))*w_rad;
			}
			p = ps + d;
			transform.position = new Vector3(p.x, p.y, - 1.5f);
		}
		if(!is_ready) {
			Vector2 ppos = coin_place.place4(fly_fn);
			// k runs from 0 to 1 as fly_tm falls from fly_tm0 to 0, moving the candy in a straight
			// line from where it was taken to the slot for fly_fn.
			float k = 1 - fly_tm/fly_tm0;
			p = fly_st*(1 - k) + ppos*k;
			transform.position = new Vector3(p.x, p.y, - 1.5f);
			fly_tm -= dt;
			if(fly_tm <= 0) {
				if(!is_helpmode) {
					Vector2 cpos = coin_place.w.al_coins[coin_place.w.ac_cnt].transform.position;
					particler.create(new Vector3(cpos.x, cpos.y, - 3.5f), 6, 20, 2).make_layer(12);
				}
				coin_place.ad_coin();
				self_delete();
			}
		} else {
			if(lifetime != 0) {
				// The countdown begins only once the player first becomes available and is not
				// paused afterwards.
				if(is_active) {
					lt_dt += dt;
					if(lt_dt > lifetime) {
						is_ready = false;
						sounds.play(snd.scoin_proyob);
						self_delete();
					}
				} else {
					is_active = trintakle.w.is_available;
				}
				float lk = 1 - lt_dt/lifetime;
				draw_ctimer(lk);
			}
			if(sglow) {
				gl_h += dt*9.6f;
				gl_r += dt*0.9f;
				// Glow scale pulses between 0.7 and 0.9 of its base size while it slowly turns.
				float as_scl = 0.7f + 0.2f*(Mathf.Cos(gl_h)*0.5f + 0.5f);
				sglow.localEulerAngles = new Vector3(0, 0, gl_r*180/3.141593f);
				sglow.localScale = new Vector3(sglow_cs.x*as_scl, sglow_cs.y*as_scl, 1);
			}
			if(atl_blink) {
				blink_tm += dt;
				if(blink_tm > 3) {
					blink_tm = - UnityEngine.Random.value*2;
				}
				// Frames 0–8 play over 0.9 s once blink_tm is non-negative; 9 hides the gloss, and
				// passing 3 restarts with a random 0–2 s wait.
				int b_cur = (int)(blink_tm/0.1f);
				if(b_cur < 0 || b_cur > 9) {
					b_cur = 9;
				}
				if(blink_cr != b_cur) {
					blink_cr = b_cur;
					if(blink_cr == 9) {
						atl_blink.SetVisible(false);
					} else {
						atl_blink.SetVisible(true);
						atl_blink.SetCadr(blink_cr);
					}
				}
			}
			d_sin += dt*(0.9f + 0.2f*UnityEngine.Random.value);
			{
				c_atl.transform.eulerAngles = new Vector3(0, 0, Mathf.Sin((d_sin*7.6f))*11.2f);
			}
			{
				if(is_ready) {
					if(trintakle.w.is_available) {
						Vector2 tpos = trintakle.w.transform.position;
						Vector2 cpos = transform.position;
						Vector2 d = tpos - cpos;
						if(d.magnitude <= 1.4f) {
							take();
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the ring for remaining fraction lk: vc = ceil(lk*22) quads between radii 0.62 and
	/// 0.78, each spanning lk/vc of a turn, starting at the top and running clockwise.
	/// </summary>
	public virtual void draw_ctimer(float lk) {
		int vc = 0;
		float r1 = 0;
		float r2 = 0;
		float a_tm = 0;
		vc = (int)Mathf.Ceil(lk*22);
		r1 = 0.62f;
		r2 = 0.78f;
		a_tm = lk/(0 + vc);
		Vector2[] vl = new Vector2[(vc + 1)*2];
		int[] il = new int[(vc + 1)*3*2];
		for(int n = 0; n <= vc; n += 1) {
			// Example lk = 0.5: vc = 11 and the last vertex lies at (0.25 - 0.5) turns, the
			// bottom, so the arc covers the right half.
			float an = (0.25f - (0 + n)*a_tm)*3.141593f*2;
			Vector2 a = new Vector2(Mathf.Cos(an), Mathf.Sin(an));
			vl[n*2 + 0] = a*r1;
			vl[n*2 + 1] = a*r2;
		}
		for(int n = 0; n < vc; n += 1) {
			int n1 = n*2;
			int n2 = n*6;
			il[n2 + 0] = n1;
			il[n2 + 1] = n1 + 1;
			il[n2 + 2] = n1 + 3;
			il[n2 + 3] = n1;
			il[n2 + 4] = n1 + 3;
			il[n2 + 5] = n1 + 2;
		}
		float alvl = 0;
		Color clr = new Color();
		if(lk > 0.4f) {
			clr = new Color(0.1f, 0.9f, 0.1f, 1);
		} else if(lk > 0.25f) {
			// Green above 0.4, red at or below 0.25, blended between; lk = 0.325 gives alvl = 0.5
			// and colour (0.5, 0.5, 0.1).
			alvl = 1 - (lk - 0.25f)/0.15f;
			clr = new Color(0.1f + 0.8f*alvl, 0.9f - 0.8f*alvl, 0.1f, 1);
		} else {
			clr = new Color(0.9f, 0.1f, 0.1f, 1);
		}
		msh_renderer.material.color = clr;
		msh_mesh.Clear();
		msh_mesh.vertices = logic.vc22vc3(vl);
		msh_mesh.uv = vl;
		msh_mesh.triangles = il;
	}
	
	/// <summary>
	/// Hands the candy to trintakle.w, then deletes it at once in help mode or starts the flight to
	/// the next slot; setting is_ready false last makes Update run the flight branch on its next
	/// call.
	/// </summary>
	public virtual void take() {
		Vector2 mpl = transform.position;
		trintakle.w.make_take(this);
		if(is_helpmode) {
			self_delete();
		} else {
			fly_tm = fly_tm0;
			fly_st = mpl;
			// The slot index is the count before this candy; the count is then incremented.
			fly_fn = world.w.coinsn;
			if(sglow) {
				sglow.localScale = new Vector3(0, 0, 0);
			}
			if(msh_mesh) {
				msh_mesh.Clear();
			}
			world.w.coinsn = world.w.coinsn + 1;
		}
		if(!is_helpmode) {
			particler.create(new Vector3(mpl.x, mpl.y, - 3.5f), 6, 28, 2);
		}
		// Sound depends on the count after the increment; counts above 3 play none.
		int n_get = world.w.coinsn;
		if(n_get == 1) {
			sounds.play(snd.scoin_get0);
			print("coin snd 1");
		} else if(n_get == 2) {
			sounds.play(snd.scoin_get1);
			print("coin snd 2");
		} else if(n_get == 3) {
			sounds.play(snd.scoin_get2);
			print("coin snd 3");
		}
		is_ready = false;
	}
	
	public override void self_delete() {
		if(lifetime != 0) {
			sounds.dec_loop(l_snd.ls_timer);
		}
		base.self_delete();
	}
	
	public override void make_a(float aa) {
		c_atl.renderer.material.color = new Color(1, 1, 1, aa);
	}
	
}
