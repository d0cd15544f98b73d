/// <summary>
/// Plays a five-part animated intro built from sprite sheets and sounds, then tears itself down and
/// hands over to level loading. create makes a single instance under the GUI root, and init blacks
/// out the screen, starts music and adds a skip button. The first Update then loads the clip's
/// texture pack and builds all five parts at once, each under its own root parked at -5555. Each
/// later Update fades the black fader out over fadeout_tm0 seconds, advances tm and calls the
/// clip_prtN that matches prt; that method first activates its part, then fires numbered steps
/// timed by a table of durations. When a part's last step fires it destroys its objects, increments
/// prt and calls Update again in the same frame; once prt leaves 0..4, is_finimmed is set and clear
/// releases everything and calls files.load_level.
/// </summary>
[System.Serializable]
public class clip_start : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// The single live instance. create and clear both test it, so at most one clip exists at a
	/// time, and static helpers such as touch_behaviour reach the clip through it.
	/// </summary>
	[System.NonSerialized]
	public static clip_start w;
	/// <summary>
	/// Set to true by init; nothing in this class resets it.
	/// </summary>
	[System.NonSerialized]
	public static bool is_played;
	/// <summary>
	/// Update checks this after dispatching the current part and calls clear whenever it is true.
	/// Update sets it once prt runs past the last part, and any other code that sets it also ends
	/// the clip on the next Update.
	/// </summary>
	[System.NonSerialized]
	public static bool is_finimmed;
	/// <summary>
	/// Created in init and used as a one-shot trigger: while it is non-null, the next Update
	/// destroys it, nulls it and does the heavy loading, so that block runs on exactly one frame.
	/// </summary>
	[System.NonSerialized]
	public static mlabel al_loading;
	public float cr_fq;
	/// <summary>
	/// Index of the running part, 0 to 4. Update sends any other value to the finishing branch.
	/// </summary>
	public int prt;
	/// <summary>
	/// The part whose clip_prtN has already run its activation branch. Update sets it to -1 after
	/// loading so part 0 activates first, and each increment of prt makes the next part's method
	/// activate on its first call.
	/// </summary>
	public int prt_loaded;
	/// <summary>
	/// Seconds since the current part was activated. Activation sets it to 0, and it does not
	/// advance while the fade-in runs, because Update zeroes dt then.
	/// </summary>
	public float tm;
	/// <summary>
	/// Index of the last timed step already run in the current part. A value of -1 means none, so
	/// step 0 runs on the first timed call.
	/// </summary>
	public int cr;
	/// <summary>
	/// When true, each sprite that later gets SetAlpha in this class is switched to its colorized
	/// shader as it is loaded.
	/// </summary>
	[System.NonSerialized]
	public static bool is_shader2tex = true;
	/// <summary>
	/// Remaining fade-in seconds. While it is positive, clip time is frozen and the fader alpha
	/// follows it.
	/// </summary>
	[System.NonSerialized]
	public static float fadeout_tm;
	/// <summary>
	/// Full fade length, and also the divisor for the fader alpha, so alpha starts at 1 and reaches
	/// 0 when the countdown ends.
	/// </summary>
	[System.NonSerialized]
	public static float fadeout_tm0 = 2f;
	[System.NonSerialized]
	public static int c_tch;
	/// <summary>
	/// Skip button created in init; its click handler is menu_funcs.mf_skip.
	/// </summary>
	public gbutton gb_skip;
	public bool ___animation__variables___start___;
	/// <summary>
	/// Root of part 0. All of part 0's sprites are its children, so moving it parks or reveals the
	/// whole part, and destroying it removes them together.
	/// </summary>
	public UnityEngine.Transform prt0_go;
	/// <summary>
	/// Successive jelly poses for part 0. Poses 3 to 10 also linger as fading copies behind the
	/// newest pose.
	/// </summary>
	public atlas p0_jelly_1;
	public atlas p0_jelly_2;
	public atlas p0_jelly_3;
	public atlas p0_jelly_4;
	public atlas p0_jelly_5;
	public atlas p0_jelly_6;
	public atlas p0_jelly_7;
	public atlas p0_jelly_8;
	public atlas p0_jelly_9;
	public atlas p0_jelly_10;
	public atlas p0_jelly_11;
	public atlas p0_anim_shadow;
	public atlas p0_anim_shadow_1;
	public atlas p0_anim_shadow_2;
	public atlas p0_anim_shadow_3;
	public atlas p0_anim_shadow_4;
	public atlas p0_anim_shadow_5;
	public atlas p0_anim_shadow_6;
	public atlas p0_anim_shadow_7;
	public atlas p0_anim_shadow_8;
	public atlas p0_anim_shadow_9;
	public atlas p0_anim_eyes;
	public atlas p0_anim_mouth;
	public atlas p0_anim_eyebrow;
	public atlas p0_anim_hand;
	public atlas p0_anim_candy_1;
	public atlas p0_anim_candy_2;
	public atlas p0_anim_candy_3;
	public atlas p0_anim_candy_4;
	public atlas p0_anim_candy_5;
	public atlas p0_anim_refrigerator_closed;
	/// <summary>
	/// Root of part 1; it is parked, revealed and destroyed the same way as prt0_go.
	/// </summary>
	public UnityEngine.Transform prt1_go;
	public atlas p1_ainm_1;
	public atlas p1_ainm_3;
	public atlas p1_ainm_5;
	public atlas p1_ainm_7;
	public atlas p1_ainm_9;
	public atlas p1_ainm_11;
	public atlas p1_ainm_13;
	public atlas p1_ainm_15;
	public atlas p1_ainm_19;
	public atlas p1_mouth_2_ainm;
	/// <summary>
	/// Root of part 2. Unlike the other roots, it is not destroyed when its part ends; only its two
	/// sprites are.
	/// </summary>
	public UnityEngine.Transform prt2_go;
	public atlas p2_back;
	public atlas p2_eyes;
	/// <summary>
	/// Root of part 3, handled like prt0_go.
	/// </summary>
	public UnityEngine.Transform prt3_go;
	public atlas p3_anim_jelly_1;
	public atlas p3_anim_jelly_2;
	public atlas p3_anim_jelly_3;
	public atlas p3_anim_jelly_4;
	public atlas p3_anim_jelly_5;
	public atlas p3_anim_jelly_6;
	public atlas p3_anim_jelly_7;
	public atlas p3_anim_shadow_1;
	public atlas p3_anim_shadow_2;
	public atlas p3_anim_shadow_3;
	public atlas p3_anim_shadow_4;
	public atlas p3_anim_shadow_5;
	public atlas p3_ainm_door_1;
	public atlas p3_ainm_door_2;
	public atlas p3_ainm_door_3;
	public atlas p3_ainm_door_4;
	public atlas p3_ainm_door_5;
	public atlas p3_ainm_idea_1;
	public atlas p3_ainm_idea_2;
	public atlas p3_ainm_idea_3;
	public atlas p3_ainm_idea_4;
	public atlas p3_ainm_idea_5;
	public atlas p3_ainm_refrigerator_light;
	public atlas p3_ainm_refrigerator_open_2;
	public atlas p3_ainm_refrigerator_open;
	public atlas p3_ainm_refrigerator_closed;
	public atlas p3_nearp_0;
	public atlas p3_nearp_1;
	public atlas p3_nearp_2;
	public atlas p3_nearp_3;
	/// <summary>
	/// Root of part 4, handled like prt0_go.
	/// </summary>
	public UnityEngine.Transform prt4_go;
	public atlas back_green;
	public atlas candy;
	public atlas drop;
	public atlas white;
	public atlas edge_1;
	public atlas edge_2;
	public atlas edge_3;
	public atlas edge_4;
	public atlas edge_5;
	public atlas edge_6;
	public atlas edge_7;
	public atlas edge_8;
	public atlas edge_9;
	public atlas edge_10;
	public atlas edge_11;
	public atlas edge_12;
	public atlas edge_13;
	public atlas edge_14;
	public atlas edge_15;
	public atlas edge_16;
	public atlas logo_1;
	public atlas logo_2;
	public atlas logo_3;
	public atlas logo_4;
	public atlas logo_5;
	public atlas logo_6;
	public atlas logo_7;
	public atlas logo_8;
	public atlas logo_9;
	public bool ___animation__variables___end___;
	/// <summary>
	/// Returns null in both branches, so callers reach the instance through clip_start.w. A second
	/// call while an instance exists does nothing.
	/// </summary>
	public static clip_start create()
	{
		if(!clip_start.w)
		{
			UnityEngine.GameObject go;
			go = new UnityEngine.GameObject();
			go.name = "clip_start";
			// Parented to control.w.gui_place, the same parent init gives the skip button.
			go.transform.parent = control.w.gui_place;
			go.transform.localPosition = new UnityEngine.Vector3(0, 0, 0);
			clip_start.w = (clip_start)go.AddComponent(typeof(clip_start));
			// init runs right after AddComponent and before the first Update, so al_loading
			// already exists when Update checks it.
			clip_start.w.init();
			UnityEngine.MonoBehaviour.print("start clip_start");
		}
		return null;
	}
	
	/// <summary>
	/// Acts only while an instance exists and then nulls w. A repeated call, such as one from an
	/// outer Update after a nested Update has already finished the clip, is therefore ignored.
	/// </summary>
	public static void clear()
	{
		if(clip_start.w)
		{
			// Destroying the clip's GameObject also removes any part roots still under it,
			// including prt2_go, which clip_prt2 leaves in place.
			UnityEngine.Object.Destroy(clip_start.w.gameObject);
			clip_start.w = null;
			sounds.stop_all();
			// Releases the texture pack that Update loaded for this clip, then lets Unity drop
			// assets no longer referenced, before the level load starts.
			texpack.unload_additional();
			UnityEngine.Resources.UnloadUnusedAssets();
			files.load_level();
			UnityEngine.MonoBehaviour.print("finish clip_start");
		}
	}
	
	public virtual void init()
	{
		// Puts the root at the world origin. clip_prt1_load and clip_prt2_load place sprites by
		// world position and depend on the root still being here when they run.
		this.transform.position = new UnityEngine.Vector3(0, 0, 0);
		entity.clean();
		menus.clear_menu();
		clip_start.is_played = true;
		clip_start.is_finimmed = false;
		// Restarts the fade countdown at its full length, so the first Update computes alpha 1.
		clip_start.fadeout_tm = clip_start.fadeout_tm0;
		// The fader starts opaque black at z 60; the fade in Update thins it and then moves it
		// away.
		world.w.m_fader.renderer.material.color = new UnityEngine.Color(0, 0, 0, 1);
		world.w.m_fader.localPosition = new UnityEngine.Vector3(0, 0, 60);
		// The label's existence, not its text, is what Update tests to run the one-time load.
		clip_start.al_loading = mlabel.create_label(new UnityEngine.Vector2(0, 0), "loading...", 1);
		clip_start.al_loading.gameObject.layer = 12;
		// x -5555 is the same offset Update uses to park part roots.
		clip_start.al_loading.transform.localPosition = new UnityEngine.Vector3(-5555, 0, -45);
		clip_start.al_loading.transform.localScale = new UnityEngine.Vector3(3, 3, 1);
		clip_start.al_loading.SetColor(new UnityEngine.Color(1, 1, 1, 1));
		// The button is parented to control.w.gui_place like the clip, and the two trailing flags
		// are passed as true.
		this.gb_skip = gbutton.make_button(bcn_type.next, menu_funcs.mf_skip, new UnityEngine.Vector2(0, 0), control.w.gui_place, true, true);
		// Placed in world space from world.y2xk and world.xscl. For example, if world.xscl were 1,
		// the y value would be -15 + 3 = -12.
		this.gb_skip.transform.position = new UnityEngine.Vector3(7*world.y2xk, -15/world.xscl+3, -20);
		this.gb_skip.make_uplabel(world.string4key("lb_skip"));
		this.gb_skip.lb_uplabel.transform.localPosition = new UnityEngine.Vector3(-1.11f, 2.2f, -0.1f);
		// Removes the button's glow object, so the button is shown without it.
		UnityEngine.Object.Destroy(this.gb_skip.al_glow.gameObject);
		// Starts the clip's background music at volume 0.3. clear stops it through
		// sounds.stop_all.
		sounds.play_bg(snd_bg.smusic_0a, 0.3f);
	}
	
	/// <summary>
	/// Returns false whether or not a clip instance exists.
	/// </summary>
	public static bool touch_behaviour()
	{
		return (((UnityEngine.Object)clip_start.w==(UnityEngine.Object)null)?(false):((bool)(false)));
	}
	
	public virtual void Update()
	{
		// Frame time divided by world.game_timescale. For example, a deltaTime of 0.02 with a
		// game_timescale of 2 gives 0.01.
		float dt = UnityEngine.Time.deltaTime/world.game_timescale;
		// One-time load on the first Update after init: it frees unused assets, loads the clip's
		// texture pack, builds every part and parks it.
		if(clip_start.al_loading)
		{
			UnityEngine.Object.Destroy(clip_start.al_loading.gameObject);
			clip_start.al_loading = null;
			UnityEngine.Resources.UnloadUnusedAssets();
			texpack.load_additional("clip_start");
			texpack.preload_addit_tex();
			// prt = 0 with prt_loaded = -1 makes the next call to clip_prt0 take its activation
			// branch.
			this.prt = 0;
			this.prt_loaded = -1;
			// Each root is parked only after its load method returns. clip_prt1_load and
			// clip_prt2_load set world positions that match their intended offsets only while the
			// root is unmoved at the origin.
			this.clip_prt0_load();
			this.prt0_go.localPosition = new UnityEngine.Vector3(-5555, -5555, 0);
			this.clip_prt1_load();
			this.prt1_go.localPosition = new UnityEngine.Vector3(-5555, -5555, 0);
			this.clip_prt2_load();
			this.prt2_go.localPosition = new UnityEngine.Vector3(-5555, -5555, 0);
			this.clip_prt3_load();
			this.prt3_go.localPosition = new UnityEngine.Vector3(-5555, -5555, 0);
			this.clip_prt4_load();
			this.prt4_go.localPosition = new UnityEngine.Vector3(-5555, -5555, 0);
		}
		// Fade-in phase. It runs every frame until fadeout_tm reaches 0 and zeroes dt, so tm stays
		// at 0 and only step 0 of part 0 can fire meanwhile.
		if(!(clip_start.fadeout_tm<=0))
		{
			clip_start.fadeout_tm -= dt;
			dt = 0;
			// The frame that crosses zero clamps the countdown to 0 and moves the fader out of the
			// way at x,y -5555.
			if(!(clip_start.fadeout_tm>0))
			{
				clip_start.fadeout_tm = 0;
				world.w.m_fader.localPosition = new UnityEngine.Vector3(-5555, -5555, 60);
			}
			// Alpha is the remaining fraction of the fade. With fadeout_tm0 = 2, for example, 0.5
			// s in leaves 1.5 and gives alpha 0.75; the last frame gives 0.
			world.w.m_fader.renderer.material.color = new UnityEngine.Color(0, 0, 0, (clip_start.fadeout_tm/clip_start.fadeout_tm0));
		}
		// Advances the running part's clock. A nested Update started by a finished part adds dt
		// once more, but the next part's activation sets tm back to 0.
		this.tm += dt;
		int part;
		// Dispatches to the current part. Each clip_prtN both activates its part and plays its
		// steps.
		part = this.prt;
		if(part==0)
		{
			this.clip_prt0();
		}
		else if(part==1)
		{
			this.clip_prt1();
		}
		else if(part==2)
		{
			this.clip_prt2();
		}
		else if(part==3)
		{
			this.clip_prt3();
		}
		else if(part==4)
		{
			this.clip_prt4();
		}
		else
		{
			// Any prt outside 0..4, reached after part 4 finishes, marks the clip as done.
			clip_start.is_finimmed = true;
		}
		// Checked after the dispatch, so the clip ends in the same frame in which the last part
		// finishes.
		if(clip_start.is_finimmed)
		{
			clip_start.clear();
		}
	}
	
	/// <summary>
	/// Runs in two phases keyed on prt_loaded. The first call activates part 0: it resets the clock
	/// and step counter and brings prt0_go back from its parked spot. Later calls turn tm into a
	/// step index and run every step not yet run, in order. Steps mostly swap sprite visibility,
	/// frames and alpha, play sounds and, from step 7, pan the whole clip left. The final step
	/// tears the part down and starts part 1.
	/// </summary>
	public virtual void clip_prt0()
	{
		int idx;
		float[] durs;
		float rest;
		if(this.prt_loaded==this.prt)
		{
			idx = 0;
			// Step k fires once tm exceeds the sum of durs[0..k-1]. Step 3, for example, fires
			// after 0.5 + 0.2 + 0.5 = 1.2 s, and step 18 after 2.3 + 12 × 0.3 = 5.9 s, inside the
			// final 7 s entry.
			durs = new float[]{0.5f,0.2f,0.5f,0.3f,0.3f,0.5f,0.3f,0.3f,0.3f,0.3f,0.3f,0.3f,0.3f,0.3f,0.3f,0.3f,0.3f,0.3f,7};
			rest = this.tm;
			// Subtracts durations until the remainder fits in one entry. With tm = 0.6, for
			// example, 0.6 > 0.5 leaves 0.1, which is not above 0.2, so idx = 1.
			for(;rest>durs[idx]; rest-=durs[idx], idx++);
			bool finished;
			finished = false;
			// Catch-up loop. If one long frame moves idx from 2 to 5, steps 3, 4 and 5 all run in
			// order during that frame, so no visibility change or sound is skipped.
			for(; idx>this.cr; )
			{
				this.cr += 1;
				int step;
				step = this.cr;
				// Step 0 does nothing; it only moves cr from -1 to 0 at the start of the part.
				if(step==0)
				{}
				else if(step==1)
				{
					// Uses frame 1 of the two-frame eyes sheet; step 3 returns it to frame 0.
					this.p0_anim_eyes.SetVisible(true);
					this.p0_anim_eyes.SetCadr(1);
					sounds.play(snd.sc_blink);
				}
				else if(step==2)
				{
					this.p0_anim_eyes.SetVisible(false);
				}
				else if(step==3)
				{
					this.p0_anim_eyes.SetCadr(0);
					this.p0_anim_eyes.SetVisible(true);
					this.p0_anim_mouth.SetCadr(3);
					this.p0_anim_eyebrow.SetCadr(1);
					sounds.play(snd.sc_look_up);
				}
				else if(step==4)
				{
					this.p0_anim_mouth.SetCadr(0);
					this.p0_anim_candy_1.SetVisible(true);
					sounds.play(snd.sc_thought);
				}
				else if(step==5)
				{
					// Swaps the first jelly pose for the second and hides the face overlays that
					// were drawn over jelly_1.
					this.p0_jelly_1.SetVisible(false);
					this.p0_anim_eyes.SetVisible(false);
					this.p0_anim_mouth.SetVisible(false);
					this.p0_anim_eyebrow.SetVisible(false);
					this.p0_jelly_2.SetVisible(true);
				}
				else if(step==6)
				{
					this.p0_jelly_2.SetVisible(false);
					this.p0_jelly_3.SetVisible(true);
				}
				else if(step==7)
				{
					// From here on, the clip root is moved in world x, which pans all of part 0.
					// At step 12, for example, the root at -29.4 brings jelly_9, placed at local x
					// 31.83, to 31.83 - 29.4 = 2.43.
					this.transform.position = new UnityEngine.Vector3(-0.24f, 0, 0);
					// Trail pattern: each new pose appears at full alpha, the previous one drops
					// to 0.6, the one before that to 0.3, and the next step hides it.
					this.p0_jelly_3.SetAlpha(0.6f);
					this.p0_anim_shadow.SetVisible(false);
					this.p0_anim_candy_1.SetVisible(false);
					this.p0_jelly_4.SetVisible(true);
					this.p0_anim_shadow_1.SetVisible(true);
					this.p0_anim_candy_2.SetVisible(true);
					sounds.play(snd.sc_jump_down);
				}
				else if(step==8)
				{
					this.transform.position = new UnityEngine.Vector3(-1.44f, 0, 0);
					this.p0_jelly_3.SetAlpha(0.3f);
					this.p0_jelly_4.SetAlpha(0.6f);
					this.p0_anim_shadow_1.SetVisible(false);
					this.p0_anim_candy_2.SetVisible(false);
					this.p0_jelly_5.SetVisible(true);
					this.p0_anim_shadow_2.SetVisible(true);
					this.p0_anim_candy_3.SetVisible(true);
					sounds.play(snd.sc_lick);
					sounds.play(snd.sc_step);
				}
				else if(step==9)
				{
					this.transform.position = new UnityEngine.Vector3(-7.84f, 0, 0);
					// jelly_3 reaches the end of its trail here: it was set to 0.6 at step 7 and
					// to 0.3 at step 8, and is now hidden.
					this.p0_jelly_3.SetVisible(false);
					this.p0_jelly_4.SetAlpha(0.3f);
					this.p0_jelly_5.SetAlpha(0.6f);
					this.p0_anim_shadow_2.SetVisible(false);
					this.p0_anim_candy_3.SetVisible(false);
					this.p0_jelly_6.SetVisible(true);
					this.p0_anim_shadow_3.SetVisible(true);
					this.p0_anim_candy_4.SetVisible(true);
					sounds.play(snd.sc_step);
				}
				else if(step==10)
				{
					this.transform.position = new UnityEngine.Vector3(-14.37f, 0, 0);
					this.p0_jelly_4.SetVisible(false);
					this.p0_jelly_5.SetAlpha(0.3f);
					this.p0_jelly_6.SetAlpha(0.6f);
					this.p0_anim_shadow_3.SetVisible(false);
					this.p0_anim_candy_4.SetVisible(false);
					this.p0_jelly_7.SetVisible(true);
					this.p0_anim_shadow_4.SetVisible(true);
					this.p0_anim_candy_5.SetVisible(true);
					sounds.play(snd.sc_step);
				}
				else if(step==11)
				{
					this.transform.position = new UnityEngine.Vector3(-20.81f, 0, 0);
					this.p0_jelly_5.SetVisible(false);
					this.p0_jelly_6.SetAlpha(0.3f);
					this.p0_jelly_7.SetAlpha(0.6f);
					this.p0_anim_shadow_4.SetVisible(false);
					this.p0_anim_candy_5.SetVisible(false);
					this.p0_jelly_8.SetVisible(true);
					this.p0_anim_shadow_5.SetVisible(true);
				}
				else if(step==12)
				{
					this.transform.position = new UnityEngine.Vector3(-29.4f, 0, 0);
					this.p0_jelly_6.SetVisible(false);
					this.p0_jelly_7.SetAlpha(0.3f);
					this.p0_jelly_8.SetAlpha(0.6f);
					this.p0_anim_shadow_5.SetVisible(false);
					this.p0_jelly_9.SetVisible(true);
					this.p0_anim_shadow_6.SetVisible(true);
					sounds.play(snd.sc_step);
				}
				else if(step==13)
				{
					this.transform.position = new UnityEngine.Vector3(-35.6f, 0, 0);
					this.p0_jelly_7.SetVisible(false);
					this.p0_jelly_8.SetAlpha(0.3f);
					this.p0_jelly_9.SetAlpha(0.6f);
					this.p0_anim_shadow_6.SetVisible(false);
					this.p0_jelly_10.SetVisible(true);
					this.p0_anim_shadow_7.SetVisible(true);
				}
				else if(step==14)
				{
					this.transform.position = new UnityEngine.Vector3(-42.1f, 0, 0);
					this.p0_jelly_8.SetVisible(false);
					this.p0_jelly_9.SetAlpha(0.3f);
					this.p0_jelly_10.SetAlpha(0.6f);
					this.p0_anim_shadow_7.SetVisible(false);
					this.p0_jelly_11.SetVisible(true);
					this.p0_anim_shadow_8.SetVisible(true);
					sounds.play(snd.sc_step);
				}
				else if(step==15)
				{
					// Steps 15 and 16 make only small pan moves while the last trailing copies go
					// away. jelly_11 is never faded.
					this.transform.position = new UnityEngine.Vector3(-44.3f, 0, 0);
					this.p0_jelly_9.SetVisible(false);
					this.p0_jelly_10.SetAlpha(0.3f);
				}
				else if(step==16)
				{
					this.transform.position = new UnityEngine.Vector3(-44.85f, 0, 0);
					this.p0_jelly_10.SetVisible(false);
				}
				else if(step==17)
				{
					// Shows the hand and the last shadow at the right end of the pan; step 18 then
					// only marks the part as finished.
					this.p0_anim_hand.SetVisible(true);
					this.p0_anim_shadow_9.SetVisible(true);
				}
				else if(step==18)
				{
					finished = true;
				}
			}
			if(finished)
			{
				// Destroys part 0's sprites through their root, moves to part 1 and re-enters
				// Update, so part 1 is activated in this same frame.
				UnityEngine.Object.Destroy(this.prt0_go.gameObject);
				this.prt += 1;
				this.Update();
			}
		}
		else
		{
			// Activation branch: root at the origin, clock at 0, no step run yet, part revealed
			// from its parked spot. Timed steps begin on the next call.
			this.transform.position = new UnityEngine.Vector3(0, 0, 0);
			this.cr_fq = 0.2f;
			this.tm = 0;
			this.cr = -1;
			this.prt0_go.localPosition = new UnityEngine.Vector3(0, 0, 0);
			this.prt_loaded = this.prt;
			UnityEngine.MonoBehaviour.print(("loaded multiplication part "+this.prt));
		}
	}
	
	/// <summary>
	/// Builds every part 0 sprite under a fresh root. Only the two backgrounds, jelly_1, the first
	/// shadow, the mouth on frame 1, the eyebrow and the closed refrigerator start out visible;
	/// clip_prt0's steps reveal the rest.
	/// </summary>
	public virtual void clip_prt0_load()
	{
		this.prt0_go = new UnityEngine.GameObject().transform;
		this.prt0_go.parent = this.transform;
		this.prt0_go.localPosition = new UnityEngine.Vector3(0, 0, 0);
		atlas back1;
		back1 = atlas.create_single(this.prt0_go, texpack.tu_byname("background_1"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.333f, 0.5f));
		{
			back1.crop_atlesset(new UnityEngine.Vector4(0, 0, 1, 0));
			back1.MulScale(2);
		}
		// z sets the layer order in this part: backgrounds at 0.5 and 0.6, shadows and candies at
		// 0, jelly poses at -0.1, and face parts from -0.2 to -0.6.
		back1.transform.localPosition = new UnityEngine.Vector3(0, 0, 0.5f);
		atlas back2;
		back2 = atlas.create_single(this.prt0_go, texpack.tu_byname("background_2"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.333f, 0.5f));
		{
			back2.crop_atlesset(new UnityEngine.Vector4(1, 0, 1, 0));
			back2.MulScale(2);
		}
		// Offset by back1's asize.x so the second background continues the first along x; the pan
		// in clip_prt0 travels across both.
		back2.transform.localPosition = new UnityEngine.Vector3(back1.asize.x, 0, 0.6f);
		// Pose positions step along x from -3.8 to 45.64. The clip root moves from 0 to -44.85
		// over steps 7 to 16, which keeps the newest pose near the left-right middle.
		this.p0_jelly_1 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_jelly_1"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_jelly_1.transform.localPosition = new UnityEngine.Vector3(-3.8f, -2.8f, -0.1f);
		this.p0_jelly_2 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_jelly_2"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_jelly_2.transform.localPosition = new UnityEngine.Vector3(-3.75f, -2.78f, -0.1f);
		this.p0_jelly_2.SetVisible(false);
		this.p0_jelly_3 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_jelly_3"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_jelly_3.transform.localPosition = new UnityEngine.Vector3(-3.8f, -2.7f, -0.1f);
		// Poses 3 to 10 are the ones clip_prt0 fades through 0.6 and 0.3, and those are the poses
		// given the colorized shader here.
		if(clip_start.is_shader2tex)
		this.p0_jelly_3.SetColorizedShader();
		this.p0_jelly_3.SetVisible(false);
		this.p0_jelly_4 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_jelly_4"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_jelly_4.transform.localPosition = new UnityEngine.Vector3(-0.12f, -2.97f, -0.1f);
		if(clip_start.is_shader2tex)
		this.p0_jelly_4.SetColorizedShader();
		this.p0_jelly_4.SetVisible(false);
		this.p0_jelly_5 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_jelly_5"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_jelly_5.transform.localPosition = new UnityEngine.Vector3(4.85f, -3.96f, -0.1f);
		if(clip_start.is_shader2tex)
		this.p0_jelly_5.SetColorizedShader();
		this.p0_jelly_5.SetVisible(false);
		this.p0_jelly_6 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_jelly_6"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_jelly_6.transform.localPosition = new UnityEngine.Vector3(10.57f, -4.44f, -0.1f);
		if(clip_start.is_shader2tex)
		this.p0_jelly_6.SetColorizedShader();
		this.p0_jelly_6.SetVisible(false);
		this.p0_jelly_7 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_jelly_7"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_jelly_7.transform.localPosition = new UnityEngine.Vector3(17, -4.67f, -0.1f);
		if(clip_start.is_shader2tex)
		this.p0_jelly_7.SetColorizedShader();
		this.p0_jelly_7.SetVisible(false);
		this.p0_jelly_8 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_jelly_8"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_jelly_8.transform.localPosition = new UnityEngine.Vector3(23.97f, -4.52f, -0.1f);
		if(clip_start.is_shader2tex)
		this.p0_jelly_8.SetColorizedShader();
		this.p0_jelly_8.SetVisible(false);
		this.p0_jelly_9 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_jelly_9"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_jelly_9.transform.localPosition = new UnityEngine.Vector3(31.83f, -5.21f, -0.1f);
		if(clip_start.is_shader2tex)
		this.p0_jelly_9.SetColorizedShader();
		this.p0_jelly_9.SetVisible(false);
		this.p0_jelly_10 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_jelly_10"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_jelly_10.transform.localPosition = new UnityEngine.Vector3(39.25f, -5.35f, -0.1f);
		if(clip_start.is_shader2tex)
		this.p0_jelly_10.SetColorizedShader();
		this.p0_jelly_10.SetVisible(false);
		this.p0_jelly_11 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_jelly_11"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_jelly_11.transform.localPosition = new UnityEngine.Vector3(45.64f, -5.36f, -0.1f);
		this.p0_jelly_11.SetVisible(false);
		this.p0_anim_shadow = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_shadow"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_anim_shadow.transform.localPosition = new UnityEngine.Vector3(-3.8f, -2.7f, 0);
		this.p0_anim_shadow.MulScale(2);
		this.p0_anim_shadow_1 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_shadow_1"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_anim_shadow_1.transform.localPosition = new UnityEngine.Vector3(-0.91f, -7.49f, 0);
		this.p0_anim_shadow_1.MulScale(2);
		this.p0_anim_shadow_1.SetVisible(false);
		this.p0_anim_shadow_2 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_shadow_2"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_anim_shadow_2.transform.localPosition = new UnityEngine.Vector3(3.93f, -8.84f, 0);
		this.p0_anim_shadow_2.MulScale(2);
		this.p0_anim_shadow_2.SetVisible(false);
		this.p0_anim_shadow_3 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_shadow_3"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_anim_shadow_3.transform.localPosition = new UnityEngine.Vector3(9.77f, -11.11f, 0);
		this.p0_anim_shadow_3.MulScale(2);
		this.p0_anim_shadow_3.SetVisible(false);
		this.p0_anim_shadow_4 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_shadow_4"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_anim_shadow_4.transform.localPosition = new UnityEngine.Vector3(15.74f, -10.65f, 0);
		this.p0_anim_shadow_4.MulScale(2);
		this.p0_anim_shadow_4.SetVisible(false);
		this.p0_anim_shadow_5 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_shadow_5"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_anim_shadow_5.transform.localPosition = new UnityEngine.Vector3(23.53f, -12.1f, 0);
		this.p0_anim_shadow_5.MulScale(2);
		this.p0_anim_shadow_5.SetVisible(false);
		this.p0_anim_shadow_6 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_shadow_6"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_anim_shadow_6.transform.localPosition = new UnityEngine.Vector3(33.23f, -10.97f, 0);
		this.p0_anim_shadow_6.MulScale(2);
		this.p0_anim_shadow_6.SetVisible(false);
		this.p0_anim_shadow_7 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_shadow_7"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_anim_shadow_7.transform.localPosition = new UnityEngine.Vector3(40.52f, -10.25f, 0);
		this.p0_anim_shadow_7.MulScale(2);
		this.p0_anim_shadow_7.SetVisible(false);
		this.p0_anim_shadow_8 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_shadow_8"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_anim_shadow_8.transform.localPosition = new UnityEngine.Vector3(47.88f, -8.87f, 0);
		this.p0_anim_shadow_8.MulScale(2);
		this.p0_anim_shadow_8.SetVisible(false);
		this.p0_anim_shadow_9 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_shadow_9"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_anim_shadow_9.SetTexRotation(1);
		this.p0_anim_shadow_9.transform.localPosition = new UnityEngine.Vector3(49.9f, -4.57f, 0);
		this.p0_anim_shadow_9.MulScale(2);
		this.p0_anim_shadow_9.SetVisible(false);
		// The Vector2(2, 1) grid gives two cells, matching frames 0 and 1 used by clip_prt0.
		this.p0_anim_eyes = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_eyes"), new UnityEngine.Vector2(2, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_anim_eyes.transform.localPosition = new UnityEngine.Vector3(-3.8f, -2, -0.2f);
		this.p0_anim_eyes.SetVisible(false);
		// The 2x2 grid has four cells. Frame 1 is shown at load, and clip_prt0 switches to frames
		// 3 and then 0.
		this.p0_anim_mouth = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_mouth"), new UnityEngine.Vector2(2, 2), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_anim_mouth.SetTexRotation(1);
		this.p0_anim_mouth.transform.localPosition = new UnityEngine.Vector3(-3.27f, -3.64f, -0.5f);
		this.p0_anim_mouth.SetCadr(1);
		// The 1x2 grid covers frame 1, which step 3 selects.
		this.p0_anim_eyebrow = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_eyebrow"), new UnityEngine.Vector2(1, 2), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_anim_eyebrow.SetTexRotation(1);
		this.p0_anim_eyebrow.transform.localPosition = new UnityEngine.Vector3(-3.81f, 0.13f, -0.6f);
		this.p0_anim_hand = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_hand"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_anim_hand.transform.localPosition = new UnityEngine.Vector3(49.41f, -2.82f, -0.05f);
		this.p0_anim_hand.SetVisible(false);
		this.p0_anim_candy_1 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_candy_1"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_anim_candy_1.transform.localPosition = new UnityEngine.Vector3(-3.2f, 3.1f, 0);
		this.p0_anim_candy_1.SetVisible(false);
		this.p0_anim_candy_2 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_candy_2"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_anim_candy_2.transform.localPosition = new UnityEngine.Vector3(-2.55f, 3, 0);
		this.p0_anim_candy_2.MulScale(2);
		this.p0_anim_candy_2.SetVisible(false);
		this.p0_anim_candy_3 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_candy_3"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_anim_candy_3.transform.localPosition = new UnityEngine.Vector3(-0.16f, 2.62f, 0);
		this.p0_anim_candy_3.SetTexRotation(3);
		this.p0_anim_candy_3.MulScale(2);
		this.p0_anim_candy_3.SetVisible(false);
		this.p0_anim_candy_4 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_candy_4"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_anim_candy_4.transform.localPosition = new UnityEngine.Vector3(3.5f, 2.6f, 0);
		this.p0_anim_candy_4.SetTexRotation(3);
		this.p0_anim_candy_4.MulScale(2);
		this.p0_anim_candy_4.SetVisible(false);
		this.p0_anim_candy_5 = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_candy_5"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_anim_candy_5.transform.localPosition = new UnityEngine.Vector3(10.4f, 3.14f, 0);
		this.p0_anim_candy_5.SetTexRotation(3);
		this.p0_anim_candy_5.MulScale(2);
		this.p0_anim_candy_5.SetVisible(false);
		// Sits at x 50.49, near the end of the pan, where the hand and the last shadow appear at
		// step 17.
		this.p0_anim_refrigerator_closed = atlas.create_single(this.prt0_go, texpack.tu_byname("1_anim_refrigerator_closed"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p0_anim_refrigerator_closed.transform.localPosition = new UnityEngine.Vector3(50.49f, -1.27f, 0);
		this.p0_anim_refrigerator_closed.MulScale(2);
	}
	
	/// <summary>
	/// Uses the same two-phase pattern as clip_prt0. The frames cross-fade: a new frame appears at
	/// 0.5 alpha over the current one, and one step later the old frame is hidden while the new one
	/// goes to full alpha. The mouth overlay then runs through frames 1 to 4, while ainm_19 fades
	/// in.
	/// </summary>
	public virtual void clip_prt1()
	{
		int idx;
		float[] durs;
		float rest;
		if(this.prt_loaded==this.prt)
		{
			idx = 0;
			// Alternating 0.1 s and 0.05 s entries drive the cross-fades. Step 19 fires after 0.9
			// + 1.5 = 2.4 s.
			durs = new float[]{0.1f,0.05f,0.1f,0.05f,0.1f,0.05f,0.1f,0.05f,0.1f,0.05f,0.1f,0.05f,0.1f,0.1f,0.5f,0.1f,0.1f,0.1f,0.5f,7};
			rest = this.tm;
			for(;rest>durs[idx]; rest-=durs[idx], idx++);
			bool finished;
			finished = false;
			for(; idx>this.cr; )
			{
				this.cr += 1;
				int step;
				step = this.cr;
				if(step==0)
				{}
				else if(step==1)
				{
					this.p1_ainm_3.SetVisible(true);
					// A half-transparent new frame over the still-visible ainm_1 forms the blend
					// between the two frames.
					this.p1_ainm_3.SetAlpha(0.5f);
					sounds.play(snd.sc_refreg_open);
				}
				else if(step==2)
				{
					this.p1_ainm_1.SetVisible(false);
					this.p1_ainm_3.SetAlpha(1);
				}
				else if(step==3)
				{
					this.p1_ainm_5.SetVisible(true);
					this.p1_ainm_5.SetAlpha(0.5f);
				}
				else if(step==4)
				{
					this.p1_ainm_3.SetVisible(false);
					this.p1_ainm_5.SetAlpha(1);
				}
				else if(step==5)
				{
					this.p1_ainm_7.SetVisible(true);
					this.p1_ainm_7.SetAlpha(0.5f);
				}
				else if(step==6)
				{
					this.p1_ainm_5.SetVisible(false);
					this.p1_ainm_7.SetAlpha(1);
				}
				else if(step==7)
				{
					this.p1_ainm_9.SetVisible(true);
					this.p1_ainm_9.SetAlpha(0.5f);
				}
				else if(step==8)
				{
					this.p1_ainm_7.SetVisible(false);
					this.p1_ainm_9.SetAlpha(1);
				}
				else if(step==9)
				{
					this.p1_ainm_11.SetVisible(true);
					this.p1_ainm_11.SetAlpha(0.5f);
				}
				else if(step==10)
				{
					this.p1_ainm_9.SetVisible(false);
					this.p1_ainm_11.SetAlpha(1);
				}
				else if(step==11)
				{
					this.p1_ainm_13.SetVisible(true);
					this.p1_ainm_13.SetAlpha(0.5f);
				}
				else if(step==12)
				{
					this.p1_ainm_11.SetVisible(false);
					this.p1_ainm_13.SetAlpha(1);
				}
				else if(step==13)
				{
					this.p1_ainm_15.SetVisible(true);
					this.p1_ainm_15.SetAlpha(0.5f);
					// The mouth overlay appears on frame 0 at step 13, then advances one frame per
					// step at steps 15 to 18.
					this.p1_mouth_2_ainm.SetVisible(true);
				}
				else if(step==14)
				{
					this.p1_ainm_13.SetVisible(false);
					this.p1_ainm_15.SetAlpha(1);
				}
				else if(step==15)
				{
					this.p1_mouth_2_ainm.SetCadr(1);
				}
				else if(step==16)
				{
					// ainm_19 fades in over three steps at 0.3, 0.6 and 1, alongside mouth frames
					// 2 to 4.
					this.p1_ainm_19.SetVisible(true);
					this.p1_ainm_19.SetAlpha(0.3f);
					this.p1_mouth_2_ainm.SetCadr(2);
				}
				else if(step==17)
				{
					this.p1_ainm_19.SetAlpha(0.6f);
					this.p1_mouth_2_ainm.SetCadr(3);
					sounds.play(snd.sc_surprised);
				}
				else if(step==18)
				{
					this.p1_ainm_19.SetAlpha(1);
					this.p1_mouth_2_ainm.SetCadr(4);
				}
				else if(step==19)
				{
					finished = true;
				}
			}
			if(finished)
			{
				// Same teardown as clip_prt0: destroy the root, advance prt and re-enter Update to
				// activate part 2 now.
				UnityEngine.Object.Destroy(this.prt1_go.gameObject);
				this.prt += 1;
				this.Update();
			}
		}
		else
		{
			this.transform.position = new UnityEngine.Vector3(0, 0, 0);
			this.cr_fq = 0.2f;
			this.tm = 0;
			this.cr = -1;
			this.prt1_go.localPosition = new UnityEngine.Vector3(0, 0, 0);
			this.prt_loaded = this.prt;
			UnityEngine.MonoBehaviour.print(("loaded multiplication part "+this.prt));
		}
	}
	
	/// <summary>
	/// Builds part 1 under a new root. The sprites are placed with transform.position while the
	/// clip root and prt1_go are still at the origin, so these world values become their offsets
	/// inside prt1_go before Update parks it.
	/// </summary>
	public virtual void clip_prt1_load()
	{
		this.prt1_go = new UnityEngine.GameObject().transform;
		this.prt1_go.parent = this.transform;
		this.prt1_go.localPosition = new UnityEngine.Vector3(0, 0, 0);
		this.p1_ainm_1 = atlas.create_single(this.prt1_go, texpack.tu_byname("2_ainm_1"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p1_ainm_1.MulScale(2.0f);
		this.p1_ainm_1.transform.position = new UnityEngine.Vector3(0, 0, -0.1f);
		this.p1_ainm_3 = atlas.create_single(this.prt1_go, texpack.tu_byname("2_ainm_3"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p1_ainm_3.MulScale(2.0f);
		if(clip_start.is_shader2tex)
		this.p1_ainm_3.SetColorizedShader();
		// Each later frame sits 0.1 lower in z than the one before it (-0.2 down to -0.9), giving
		// each cross-faded frame its own depth.
		this.p1_ainm_3.transform.position = new UnityEngine.Vector3(0, 0, -0.2f);
		this.p1_ainm_3.SetVisible(false);
		this.p1_ainm_5 = atlas.create_single(this.prt1_go, texpack.tu_byname("2_ainm_5"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p1_ainm_5.MulScale(2.0f);
		if(clip_start.is_shader2tex)
		this.p1_ainm_5.SetColorizedShader();
		this.p1_ainm_5.transform.position = new UnityEngine.Vector3(0, 0, -0.3f);
		this.p1_ainm_5.SetVisible(false);
		this.p1_ainm_7 = atlas.create_single(this.prt1_go, texpack.tu_byname("2_ainm_7"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p1_ainm_7.MulScale(2.0f);
		if(clip_start.is_shader2tex)
		this.p1_ainm_7.SetColorizedShader();
		this.p1_ainm_7.transform.position = new UnityEngine.Vector3(0, 0, -0.4f);
		this.p1_ainm_7.SetVisible(false);
		this.p1_ainm_9 = atlas.create_single(this.prt1_go, texpack.tu_byname("2_ainm_9"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p1_ainm_9.MulScale(2.0f);
		if(clip_start.is_shader2tex)
		this.p1_ainm_9.SetColorizedShader();
		this.p1_ainm_9.transform.position = new UnityEngine.Vector3(0, 0, -0.5f);
		this.p1_ainm_9.SetVisible(false);
		this.p1_ainm_11 = atlas.create_single(this.prt1_go, texpack.tu_byname("2_ainm_11"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p1_ainm_11.MulScale(2.0f);
		if(clip_start.is_shader2tex)
		this.p1_ainm_11.SetColorizedShader();
		this.p1_ainm_11.transform.position = new UnityEngine.Vector3(0, 0, -0.6f);
		this.p1_ainm_11.SetVisible(false);
		this.p1_ainm_13 = atlas.create_single(this.prt1_go, texpack.tu_byname("2_ainm_13"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p1_ainm_13.MulScale(2.0f);
		if(clip_start.is_shader2tex)
		this.p1_ainm_13.SetColorizedShader();
		this.p1_ainm_13.transform.position = new UnityEngine.Vector3(0, 0, -0.7f);
		this.p1_ainm_13.SetVisible(false);
		this.p1_ainm_15 = atlas.create_single(this.prt1_go, texpack.tu_byname("2_ainm_15"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p1_ainm_15.MulScale(2.0f);
		if(clip_start.is_shader2tex)
		this.p1_ainm_15.SetColorizedShader();
		this.p1_ainm_15.transform.position = new UnityEngine.Vector3(0, 0, -0.8f);
		this.p1_ainm_15.SetVisible(false);
		this.p1_ainm_19 = atlas.create_single(this.prt1_go, texpack.tu_byname("2_ainm_19"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p1_ainm_19.MulScale(2.0f);
		if(clip_start.is_shader2tex)
		this.p1_ainm_19.SetColorizedShader();
		this.p1_ainm_19.transform.position = new UnityEngine.Vector3(0, 0, -0.9f);
		this.p1_ainm_19.SetVisible(false);
		// The 3x2 grid holds six cells, covering frames 0 to 4 used by clip_prt1.
		this.p1_mouth_2_ainm = atlas.create_single(this.prt1_go, texpack.tu_byname("mouth_2_ainm"), new UnityEngine.Vector2(3, 2), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p1_mouth_2_ainm.MulScale(2.0f);
		this.p1_mouth_2_ainm.transform.position = new UnityEngine.Vector3(-1.73f, -1.65f, -1.5f);
		this.p1_mouth_2_ainm.SetVisible(false);
	}
	
	/// <summary>
	/// Same two-phase pattern, but each step only picks the eyes frame. A sound plays on step 2,
	/// and step 26 ends the part.
	/// </summary>
	public virtual void clip_prt2()
	{
		int idx;
		float[] durs;
		float rest;
		if(this.prt_loaded==this.prt)
		{
			idx = 0;
			// Step 26 fires after 11 × 0.1 + 0.3 + 0.3 + 0.2 + 10 × 0.1 = 2.9 s.
			durs = new float[]{0.1f,0.1f,0.1f,0.1f,0.1f,0.1f,0.1f,0.1f,0.1f,0.1f,0.1f,0.3f,0.1f,0.1f,0.1f,0.2f,0.1f,0.1f,0.1f,0.1f,0.1f,0.1f,0.1f,0.1f,0.1f,0.1f,7};
			rest = this.tm;
			for(;rest>durs[idx]; rest-=durs[idx], idx++);
			bool finished;
			finished = false;
			for(; idx>this.cr; )
			{
				this.cr += 1;
				// Alternates between frames 1 and 2 using cr % 2 + 1, except that step 15 shows
				// frame 0. For example, cr = 4 gives frame 1, cr = 5 gives frame 2 and cr = 15
				// gives frame 0.
				this.p2_eyes.SetCadr((this.cr!=15)?(this.cr%2+1):(0));
				if((this.cr==2))
				{
					sounds.play(snd.sc_mouse_sorrw);
				}
				if((this.cr==26))
				{
					finished = true;
				}
			}
			if(finished)
			{
				// Destroys only the two sprites. The now-empty prt2_go stays under the clip until
				// clear destroys the whole object.
				UnityEngine.Object.Destroy(this.p2_back.gameObject);
				UnityEngine.Object.Destroy(this.p2_eyes.gameObject);
				this.prt += 1;
				this.Update();
			}
		}
		else
		{
			this.transform.position = new UnityEngine.Vector3(0, 0, 0);
			this.cr_fq = 0.2f;
			this.tm = 0;
			this.cr = -1;
			this.prt2_go.localPosition = new UnityEngine.Vector3(0, 0, 0);
			this.prt_loaded = this.prt;
			UnityEngine.MonoBehaviour.print(("loaded multiplication part "+this.prt));
		}
	}
	
	/// <summary>
	/// Builds the part 2 background and eyes under a new root.
	/// </summary>
	public virtual void clip_prt2_load()
	{
		this.prt2_go = new UnityEngine.GameObject().transform;
		this.prt2_go.parent = this.transform;
		this.prt2_go.localPosition = new UnityEngine.Vector3(0, 0, 0);
		this.p2_back = atlas.create_single(this.prt2_go, texpack.tu_byname("3_anim_background"), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p2_back.MulScale(2);
		// The 1x3 grid matches frames 0 to 2 picked in clip_prt2. The world position becomes the
		// eyes' offset inside prt2_go because the root is still at the origin here.
		this.p2_eyes = atlas.create_single(this.prt2_go, texpack.tu_byname("3_anim_eyes"), new UnityEngine.Vector2(1, 3), new UnityEngine.Vector2(0.5f, 0.5f));
		this.p2_eyes.transform.position = new UnityEngine.Vector3(2.81f, 0.29f, -0.1f);
	}
	
	/// <summary>
	/// Same two-phase pattern. Each step hides the current jelly, shadow, door and idea sprites and
	/// shows the next ones. The refrigerator light and the open refrigerator are swapped for the
	/// closed one, and four close-up frames finish the part.
	/// </summary>
	public virtual void clip_prt3()
	{
		int idx;
		float[] durs;
		float rest;
		if(this.prt_loaded==this.prt)
		{
			idx = 0;
			// Step 1 fires after 0.5 s and step 2 after 1.0 s, and step 12 ends the part after 1.0
			// + 0.4 + 0.9 = 2.3 s.
			durs = new float[]{0.5f,0.5f,0.1f,0.1f,0.1f,0.1f,0.15f,0.15f,0.15f,0.15f,0.15f,0.15f,7};
			rest = this.tm;
			for(;rest>durs[idx]; rest-=durs[idx], idx++);
			bool finished;
			finished = false;
			for(; idx>this.cr; )
			{
				this.cr += 1;
				int step;
				step = this.cr;
				if(step==0)
				{}
				else if(step==1)
				{
					this.p3_ainm_idea_1.SetVisible(true);
					sounds.play(snd.sc_idea);
				}
				else if(step==2)
				{
					this.p3_anim_jelly_1.SetVisible(false);
					this.p3_anim_shadow_1.SetVisible(false);
					this.p3_ainm_door_1.SetVisible(false);
					this.p3_anim_jelly_2.SetVisible(true);
					this.p3_anim_shadow_2.SetVisible(true);
					this.p3_ainm_door_2.SetVisible(true);
				}
				else if(step==3)
				{
					this.p3_anim_jelly_2.SetVisible(false);
					this.p3_anim_shadow_2.SetVisible(false);
					this.p3_ainm_door_2.SetVisible(false);
					this.p3_ainm_idea_1.SetVisible(false);
					this.p3_anim_jelly_3.SetVisible(true);
					this.p3_anim_shadow_3.SetVisible(true);
					this.p3_ainm_door_3.SetVisible(true);
					this.p3_ainm_idea_2.SetVisible(true);
				}
				else if(step==4)
				{
					this.p3_anim_jelly_3.SetVisible(false);
					this.p3_anim_shadow_3.SetVisible(false);
					this.p3_ainm_door_3.SetVisible(false);
					this.p3_ainm_idea_2.SetVisible(false);
					this.p3_anim_jelly_4.SetVisible(true);
					this.p3_anim_shadow_4.SetVisible(true);
					this.p3_ainm_door_4.SetVisible(true);
					this.p3_ainm_idea_3.SetVisible(true);
				}
				else if(step==5)
				{
					this.p3_anim_jelly_4.SetVisible(false);
					this.p3_anim_shadow_4.SetVisible(false);
					this.p3_ainm_door_4.SetVisible(false);
					this.p3_ainm_idea_3.SetVisible(false);
					this.p3_anim_jelly_5.SetVisible(true);
					this.p3_anim_shadow_5.SetVisible(true);
					this.p3_ainm_door_5.SetVisible(true);
					this.p3_ainm_idea_4.SetVisible(true);
					// The light is hidden one step before the open refrigerator sprites are
					// replaced by the closed one at step 6.
					this.p3_ainm_refrigerator_light.SetVisible(false);
					sounds.play(snd.sc_step);
				}
				else if(step==6)
				{
					this.p3_anim_jelly_5.SetVisible(false);
					this.p3_anim_shadow_5.SetVisible(false);
					this.p3_ainm_door_5.SetVisible(false);
					this.p3_ainm_idea_4.SetVisible(false);
					this.p3_anim_jelly_6.SetVisible(true);
					this.p3_ainm_idea_5.SetVisible(true);
					this.p3_ainm_refrigerator_open_2.SetVisible(false);
					this.p3_ainm_refrigerator_open.SetVisible(false);
					this.p3_ainm_refrigerator_closed.SetVisible(true);
					sounds.play(snd.sc_step);
					sounds.play(snd.sc_refreg_close);
				}
				else if(step==7)
				{
					this.p3_anim_jelly_6.SetVisible(false);
					this.p3_ainm_idea_5.SetVisible(false);
					this.p3_anim_jelly_7.SetVisible(true);
					sounds.play(snd.sc_step);
				}
				else if(step==8)
				{
					// From step 8, the p3_nearp sprites are shown one at a time, each replacing
					// the previous one, until step 11.
					this.p3_anim_jelly_7.SetVisible(false);
					this.p3_nearp_0.SetVisible(true);
				}
				else if(step==9)
				{
					this.p3_nearp_0.SetVisible(false);
					this.p3_nearp_1.SetVisible(true);
				}
				else if(step==10)
				{
					this.p3_nearp_1.SetVisible(false);
					this.p3_nearp_2.SetVisible(true);
				}
				else if(step==11)
				{
					this.p3_nearp_2.SetVisible(false);
					this.p3_nearp_3.SetVisible(true);
				}
				else if(step==12)
				{
					finished = true;
				}
			}
			if(finished)
			{
				UnityEngine.Object.Destroy(this.prt3_go.gameObject);
				this.prt += 1;
				this.Update();
			}
		}
		else
		{
			this.transform.position = new UnityEngine.Vector3(0, 0, 0);
			this.cr_fq = 0.3f;
			this.tm = 0;
			this.cr = -1;
			this.prt3_go.localPosition = new UnityEngine.Vector3(0, 0, 0);
			this.prt_loaded = this.prt;
			UnityEngine.MonoBehaviour.print(("loaded multiplication part "+this.prt));
		}
	}
	
	/// <summary>
	/// Builds part 3 under a new root. Only the background, jelly_1, shadow_1, door_1, the
	/// refrigerator light and both open refrigerator sprites start out visible.
	/// </summary>
	public virtual void clip_prt3_load()
	{
		this.prt3_go = new UnityEngine.GameObject().transform;
		this.prt3_go.parent = this.transform;
		this.prt3_go.localPosition = new UnityEngine.Vector3(0, 0, 0);
		float back_x;
		back_x = -5.6f;
		atlas back;
		// Reuses part 0's second background texture, shifted by back_x = -5.6 and placed behind
		// the other sprites at z 0.9.
		back = atlas.create_single(this.prt3_go, texpack.tu_byname("background_2"));
		back.transform.localPosition = new UnityEngine.Vector3(back_x, 0, 0.9f);
		back.MulScale(2);
		this.p3_anim_jelly_1 = atlas.create_single(this.prt3_go, texpack.tu_byname("4_anim_jelly_1"));
		this.p3_anim_jelly_1.transform.localPosition = new UnityEngine.Vector3(-0.75f, -5.44f, 0);
		this.p3_anim_jelly_2 = atlas.create_single(this.prt3_go, texpack.tu_byname("4_anim_jelly_2"));
		this.p3_anim_jelly_2.transform.localPosition = new UnityEngine.Vector3(-0.29f, -5.54f, 0);
		this.p3_anim_jelly_2.SetVisible(false);
		this.p3_anim_jelly_3 = atlas.create_single(this.prt3_go, texpack.tu_byname("4_anim_jelly_3"));
		this.p3_anim_jelly_3.transform.localPosition = new UnityEngine.Vector3(0.22f, -5.82f, 0);
		this.p3_anim_jelly_3.SetVisible(false);
		this.p3_anim_jelly_4 = atlas.create_single(this.prt3_go, texpack.tu_byname("4_anim_jelly_4"));
		this.p3_anim_jelly_4.transform.localPosition = new UnityEngine.Vector3(0.09f, -5.88f, 0);
		this.p3_anim_jelly_4.SetVisible(false);
		this.p3_anim_jelly_5 = atlas.create_single(this.prt3_go, texpack.tu_byname("4_anim_jelly_5"));
		this.p3_anim_jelly_5.transform.localPosition = new UnityEngine.Vector3(-0.47f, -5.24f, 0);
		this.p3_anim_jelly_5.SetVisible(false);
		this.p3_anim_jelly_6 = atlas.create_single(this.prt3_go, texpack.tu_byname("4_anim_jelly_6"));
		this.p3_anim_jelly_6.transform.localPosition = new UnityEngine.Vector3(-2.74f, -6.41f, 0);
		this.p3_anim_jelly_6.MulScale(2);
		this.p3_anim_jelly_6.SetVisible(false);
		this.p3_anim_jelly_7 = atlas.create_single(this.prt3_go, texpack.tu_byname("4_anim_jelly_7"));
		this.p3_anim_jelly_7.transform.localPosition = new UnityEngine.Vector3(0, -2.91f, 0);
		this.p3_anim_jelly_7.MulScale(2);
		this.p3_anim_jelly_7.SetVisible(false);
		this.p3_anim_shadow_1 = atlas.create_single(this.prt3_go, texpack.tu_byname("4_anim_shadow_1"));
		this.p3_anim_shadow_1.transform.localPosition = new UnityEngine.Vector3(-3.74f, -11.72f, 0.1f);
		this.p3_anim_shadow_1.MulScale(2);
		this.p3_anim_shadow_2 = atlas.create_single(this.prt3_go, texpack.tu_byname("4_anim_shadow_2"));
		this.p3_anim_shadow_2.transform.localPosition = new UnityEngine.Vector3(-4.09f, -11.53f, 0.1f);
		this.p3_anim_shadow_2.MulScale(2);
		this.p3_anim_shadow_2.SetVisible(false);
		this.p3_anim_shadow_3 = atlas.create_single(this.prt3_go, texpack.tu_byname("4_anim_shadow_3"));
		this.p3_anim_shadow_3.transform.localPosition = new UnityEngine.Vector3(-4.28f, -11.59f, 0.1f);
		this.p3_anim_shadow_3.MulScale(2);
		this.p3_anim_shadow_3.SetVisible(false);
		this.p3_anim_shadow_4 = atlas.create_single(this.prt3_go, texpack.tu_byname("4_anim_shadow_4"));
		this.p3_anim_shadow_4.transform.localPosition = new UnityEngine.Vector3(-4.69f, -12.03f, 0.1f);
		this.p3_anim_shadow_4.MulScale(2);
		this.p3_anim_shadow_4.SetVisible(false);
		this.p3_anim_shadow_5 = atlas.create_single(this.prt3_go, texpack.tu_byname("4_anim_shadow_5"));
		this.p3_anim_shadow_5.transform.localPosition = new UnityEngine.Vector3(-4.88f, -12.63f, 0.1f);
		this.p3_anim_shadow_5.MulScale(2);
		this.p3_anim_shadow_5.SetVisible(false);
		this.p3_ainm_door_1 = atlas.create_single(this.prt3_go, texpack.tu_byname("4_ainm_door_1"));
		this.p3_ainm_door_1.SetTexRotation(1);
		this.p3_ainm_door_1.transform.localPosition = new UnityEngine.Vector3(-2.31f, -3.6f, 0.2f);
		this.p3_ainm_door_1.MulScale(2);
		this.p3_ainm_door_2 = atlas.create_single(this.prt3_go, texpack.tu_byname("4_ainm_door_2"));
		this.p3_ainm_door_2.SetTexRotation(1);
		this.p3_ainm_door_2.transform.localPosition = new UnityEngine.Vector3(-0.96f, -3.57f, 0.2f);
		this.p3_ainm_door_2.MulScale(2);
		this.p3_ainm_door_2.SetVisible(false);
		this.p3_ainm_door_3 = atlas.create_single(this.prt3_go, texpack.tu_byname("4_ainm_door_3"));
		this.p3_ainm_door_3.SetTexRotation(1);
		this.p3_ainm_door_3.transform.localPosition = new UnityEngine.Vector3(-0.43f, -3.67f, 0.2f);
		this.p3_ainm_door_3.MulScale(2);
		this.p3_ainm_door_3.SetVisible(false);
		this.p3_ainm_door_4 = atlas.create_single(this.prt3_go, texpack.tu_byname("4_ainm_door_4"));
		this.p3_ainm_door_4.SetTexRotation(1);
		this.p3_ainm_door_4.transform.localPosition = new UnityEngine.Vector3(1.81f, -3.5f, 0.2f);
		this.p3_ainm_door_4.MulScale(2);
		this.p3_ainm_door_4.SetVisible(false);
		this.p3_ainm_door_5 = atlas.create_single(this.prt3_go, texpack.tu_byname("4_ainm_door_5"));
		this.p3_ainm_door_5.SetTexRotation(1);
		this.p3_ainm_door_5.transform.localPosition = new UnityEngine.Vector3(3.47f, -3.37f, 0.2f);
		this.p3_ainm_door_5.MulScale(2);
		this.p3_ainm_door_5.SetVisible(false);
		this.p3_ainm_idea_1 = atlas.create_single(this.prt3_go, texpack.tu_byname("4_ainm_idea_1"));
		this.p3_ainm_idea_1.transform.localPosition = new UnityEngine.Vector3(1.04f, 1.23f, -0.1f);
		this.p3_ainm_idea_1.SetVisible(false);
		this.p3_ainm_idea_2 = atlas.create_single(this.prt3_go, texpack.tu_byname("4_ainm_idea_2"));
		this.p3_ainm_idea_2.transform.localPosition = new UnityEngine.Vector3(0.94f, 1.1f, -0.1f);
		this.p3_ainm_idea_2.MulScale(2);
		this.p3_ainm_idea_2.SetVisible(false);
		this.p3_ainm_idea_3 = atlas.create_single(this.prt3_go, texpack.tu_byname("4_ainm_idea_3"));
		this.p3_ainm_idea_3.transform.localPosition = new UnityEngine.Vector3(1.01f, 1.49f, -0.1f);
		this.p3_ainm_idea_3.MulScale(2);
		this.p3_ainm_idea_3.SetVisible(false);
		this.p3_ainm_idea_4 = atlas.create_single(this.prt3_go, texpack.tu_byname("4_ainm_idea_4"));
		this.p3_ainm_idea_4.transform.localPosition = new UnityEngine.Vector3(0.91f, 1.36f, -0.1f);
		this.p3_ainm_idea_4.MulScale(2);
		this.p3_ainm_idea_4.SetVisible(false);
		this.p3_ainm_idea_5 = atlas.create_single(this.prt3_go, texpack.tu_byname("4_ainm_idea_5"));
		this.p3_ainm_idea_5.transform.localPosition = new UnityEngine.Vector3(3.45f, 4.59f, -0.1f);
		this.p3_ainm_idea_5.MulScale(2);
		this.p3_ainm_idea_5.SetVisible(false);
		this.p3_ainm_refrigerator_light = atlas.create_single(this.prt3_go, texpack.tu_byname("4_ainm_refrigerator_light"));
		this.p3_ainm_refrigerator_light.transform.localPosition = new UnityEngine.Vector3(4.4f, -2.43f, 0.6f);
		this.p3_ainm_refrigerator_light.MulScale(2);
		this.p3_ainm_refrigerator_open_2 = atlas.create_single(this.prt3_go, texpack.tu_byname("4_ainm_refrigerator_open_2"));
		this.p3_ainm_refrigerator_open_2.transform.localPosition = new UnityEngine.Vector3(4.48f, -3.19f, 0.4f);
		this.p3_ainm_refrigerator_open_2.MulScale(2);
		this.p3_ainm_refrigerator_open = atlas.create_single(this.prt3_go, texpack.tu_byname("4_ainm_refrigerator_open"));
		this.p3_ainm_refrigerator_open.transform.localPosition = new UnityEngine.Vector3(5.64f, -1.14f, 0.7f);
		this.p3_ainm_refrigerator_open.MulScale(2);
		// Uses the same texture as part 0's closed refrigerator; it stays hidden until step 6 of
		// clip_prt3.
		this.p3_ainm_refrigerator_closed = atlas.create_single(this.prt3_go, texpack.tu_byname("1_anim_refrigerator_closed"));
		this.p3_ainm_refrigerator_closed.transform.localPosition = new UnityEngine.Vector3(5.58f, -1.29f, 0.7f);
		this.p3_ainm_refrigerator_closed.MulScale(2);
		this.p3_ainm_refrigerator_closed.SetVisible(false);
		// All four close-up frames share one position and depth and are shown one at a time by
		// clip_prt3.
		this.p3_nearp_0 = atlas.create_single(this.prt3_go, texpack.tu_byname("2_anim_jelly_8"));
		this.p3_nearp_0.MulScale(2.0f);
		this.p3_nearp_0.transform.localPosition = new UnityEngine.Vector3(0, 0, -0.1f);
		this.p3_nearp_0.SetVisible(false);
		this.p3_nearp_1 = atlas.create_single(this.prt3_go, texpack.tu_byname("2_anim_jelly_9"));
		this.p3_nearp_1.MulScale(2.0f);
		this.p3_nearp_1.transform.localPosition = new UnityEngine.Vector3(0, 0, -0.1f);
		this.p3_nearp_1.SetVisible(false);
		this.p3_nearp_2 = atlas.create_single(this.prt3_go, texpack.tu_byname("2_anim_jelly_10"));
		this.p3_nearp_2.MulScale(2.0f);
		this.p3_nearp_2.transform.localPosition = new UnityEngine.Vector3(0, 0, -0.1f);
		this.p3_nearp_2.SetVisible(false);
		this.p3_nearp_3 = atlas.create_single(this.prt3_go, texpack.tu_byname("2_anim_jelly_11"));
		this.p3_nearp_3.MulScale(2.0f);
		this.p3_nearp_3.transform.localPosition = new UnityEngine.Vector3(0, 0, -0.1f);
		this.p3_nearp_3.SetVisible(false);
	}
	
	/// <summary>
	/// Same two-phase pattern. Each step lowers back_green and swaps to the next edge sprite. Along
	/// the way, the logo sprites fade in and step forward one at a time, the candy sheet runs its
	/// frames, and the drop animates.
	/// </summary>
	public virtual void clip_prt4()
	{
		int idx;
		float[] durs;
		float rest;
		if(this.prt_loaded==this.prt)
		{
			idx = 0;
			// Eighteen 0.12 s entries, so step 18 ends the part after 2.16 s.
			durs = new float[]{0.12f,0.12f,0.12f,0.12f,0.12f,0.12f,0.12f,0.12f,0.12f,0.12f,0.12f,0.12f,0.12f,0.12f,0.12f,0.12f,0.12f,0.12f,7};
			rest = this.tm;
			for(;rest>durs[idx]; rest-=durs[idx], idx++);
			bool finished;
			finished = false;
			for(; idx>this.cr; )
			{
				this.cr += 1;
				int step;
				step = this.cr;
				if(step==0)
				{}
				else if(step==1)
				{
					// Lines back_green up from the same 15/world.xscl term that clip_prt4_load
					// used to place edge_1, lowered by edge_1's asize.y and by half of
					// back_green's asize.x.
					this.back_green.transform.localPosition = new UnityEngine.Vector3(0, (15/world.xscl-this.edge_1.asize.y-this.back_green.asize.x*0.5f+0.1f), 0);
					this.edge_1.SetVisible(true);
					this.candy.SetVisible(true);
					sounds.play(snd.sc_jelly_out);
				}
				else if(step==2)
				{
					// Moves the anchor before the first fixed y. If back_green's asize.x were 30,
					// for example, the anchor x would be 1 - 15/30 = 0.5.
					this.back_green.SetAnchor(new UnityEngine.Vector2(1-15/this.back_green.asize.x, 0.5f));
					// Steps 2 to 16 move back_green down from -3.75 to -32, each time hiding
					// edge_k and showing edge_k+1.
					this.back_green.transform.localPosition = new UnityEngine.Vector3(0, -3.75f, 0);
					this.edge_1.SetVisible(false);
					this.edge_2.SetVisible(true);
					this.candy.SetCadr(1);
				}
				else if(step==3)
				{
					this.back_green.transform.localPosition = new UnityEngine.Vector3(0, -6.3f, 0);
					this.edge_2.SetVisible(false);
					this.edge_3.SetVisible(true);
					this.candy.SetCadr(2);
				}
				else if(step==4)
				{
					this.back_green.transform.localPosition = new UnityEngine.Vector3(0, -7.55f, 0);
					this.edge_3.SetVisible(false);
					this.edge_4.SetVisible(true);
					this.candy.SetCadr(3);
				}
				else if(step==5)
				{
					this.back_green.transform.localPosition = new UnityEngine.Vector3(0, -10.3f, 0);
					this.edge_4.SetVisible(false);
					this.edge_5.SetVisible(true);
					this.candy.SetCadr(4);
				}
				else if(step==6)
				{
					this.back_green.transform.localPosition = new UnityEngine.Vector3(0, -12.3f, 0);
					this.edge_5.SetVisible(false);
					this.edge_6.SetVisible(true);
					// Logo_1 appears at alpha 0.4 and then 0.6, logo_2 at 0.8 and then 1, and from
					// step 10 on, logo_3 to logo_9 each replace the previous one at full alpha.
					this.logo_1.SetVisible(true);
					this.logo_1.SetAlpha(0.4f);
					this.candy.SetCadr(5);
				}
				else if(step==7)
				{
					this.back_green.transform.localPosition = new UnityEngine.Vector3(0, -14.2f, 0);
					this.edge_6.SetVisible(false);
					this.edge_7.SetVisible(true);
					this.logo_1.SetAlpha(0.6f);
					this.candy.SetCadr(6);
				}
				else if(step==8)
				{
					this.back_green.transform.localPosition = new UnityEngine.Vector3(0, -16.3f, 0);
					this.logo_1.SetVisible(false);
					this.edge_7.SetVisible(false);
					this.edge_8.SetVisible(true);
					this.logo_2.SetVisible(true);
					this.logo_2.SetAlpha(0.8f);
					this.candy.SetCadr(7);
				}
				else if(step==9)
				{
					this.back_green.transform.localPosition = new UnityEngine.Vector3(0, -18.4f, 0);
					this.edge_8.SetVisible(false);
					this.edge_9.SetVisible(true);
					this.logo_2.SetAlpha(1);
					this.candy.SetCadr(8);
				}
				else if(step==10)
				{
					this.back_green.transform.localPosition = new UnityEngine.Vector3(0, -21.96f, 0);
					this.edge_9.SetVisible(false);
					this.logo_2.SetVisible(false);
					this.edge_10.SetVisible(true);
					this.logo_3.SetVisible(true);
					this.candy.SetCadr(9);
				}
				else if(step==11)
				{
					this.back_green.transform.localPosition = new UnityEngine.Vector3(0, -23.1f, 0);
					this.edge_10.SetVisible(false);
					this.logo_3.SetVisible(false);
					this.edge_11.SetVisible(true);
					this.logo_4.SetVisible(true);
					this.candy.SetCadr(10);
				}
				else if(step==12)
				{
					this.back_green.transform.localPosition = new UnityEngine.Vector3(0, -25.2f, 0);
					this.edge_11.SetVisible(false);
					this.logo_4.SetVisible(false);
					this.edge_12.SetVisible(true);
					this.logo_5.SetVisible(true);
					// The drop appears at step 12 and moves through frames 1 to 4 at steps 13 to
					// 16.
					this.drop.SetVisible(true);
					this.candy.SetCadr(11);
				}
				else if(step==13)
				{
					this.back_green.transform.localPosition = new UnityEngine.Vector3(0, -27.9f, 0);
					this.edge_12.SetVisible(false);
					this.logo_5.SetVisible(false);
					this.edge_13.SetVisible(true);
					this.logo_6.SetVisible(true);
					this.drop.SetCadr(1);
					// The candy frame climbs from 1 to 12 over steps 2 to 13, drops back through
					// 11, 10 and 9 at steps 14 to 16, and ends on frame 13 at step 17.
					this.candy.SetCadr(12);
				}
				else if(step==14)
				{
					this.back_green.transform.localPosition = new UnityEngine.Vector3(0, -28.5f, 0);
					this.edge_13.SetVisible(false);
					this.logo_6.SetVisible(false);
					this.edge_14.SetVisible(true);
					this.logo_7.SetVisible(true);
					this.drop.SetCadr(2);
					this.candy.SetCadr(11);
				}
				else if(step==15)
				{
					this.back_green.transform.localPosition = new UnityEngine.Vector3(0, -30, 0);
					this.edge_14.SetVisible(false);
					this.logo_7.SetVisible(false);
					this.edge_15.SetVisible(true);
					this.logo_8.SetVisible(true);
					this.drop.SetCadr(3);
					this.candy.SetCadr(10);
				}
				else if(step==16)
				{
					this.back_green.transform.localPosition = new UnityEngine.Vector3(0, -32, 0);
					// Step 16 shifts edge_15 to y -15.7 instead of swapping to edge_16.
					this.edge_15.transform.localPosition = new UnityEngine.Vector3(0, -15.7f, 0.1f);
					this.logo_8.SetVisible(false);
					this.logo_9.SetVisible(true);
					this.drop.SetCadr(4);
					this.candy.SetCadr(9);
				}
				else if(step==17)
				{
					// Hides the moving parts; logo_9 and the candy on frame 13 stay on screen
					// until step 18 ends the part.
					this.back_green.SetVisible(false);
					this.edge_15.SetVisible(false);
					this.drop.SetVisible(false);
					this.candy.SetCadr(13);
				}
				else if(step==18)
				{
					finished = true;
				}
			}
			if(finished)
			{
				UnityEngine.Object.Destroy(this.prt4_go.gameObject);
				this.prt += 1;
				this.Update();
			}
		}
		else
		{
			this.transform.position = new UnityEngine.Vector3(0, 0, 0);
			this.cr_fq = 0.3f;
			this.tm = 0;
			this.cr = -1;
			this.prt4_go.localPosition = new UnityEngine.Vector3(0, 0, 0);
			this.prt_loaded = this.prt;
			UnityEngine.MonoBehaviour.print(("loaded multiplication part "+this.prt));
		}
	}
	
	/// <summary>
	/// Builds part 4 under a new root. back_green and the white sheet start out visible, and
	/// clip_prt4's steps reveal the rest.
	/// </summary>
	public virtual void clip_prt4_load()
	{
		this.prt4_go = new UnityEngine.GameObject().transform;
		this.prt4_go.parent = this.transform;
		this.prt4_go.localPosition = new UnityEngine.Vector3(0, 0, 0);
		this.back_green = atlas.create_single(this.prt4_go, texpack.tu_byname("back_green"));
		this.back_green.MulScale(2);
		this.back_green.SetTexRotation(1);
		this.back_green.transform.localPosition = new UnityEngine.Vector3(0, 0, 0.2f);
		// The 7x2 grid gives 14 cells, matching candy frames 0 to 13 that clip_prt4 selects.
		this.candy = atlas.create_single(this.prt4_go, texpack.tu_byname("candy"), new UnityEngine.Vector2(7, 2), new UnityEngine.Vector2(0.5f, 0.5f));
		this.candy.transform.localPosition = new UnityEngine.Vector3(2, 1.7f, -0.2f);
		this.candy.SetVisible(false);
		// The 5x1 grid covers drop frames 0 to 4.
		this.drop = atlas.create_single(this.prt4_go, texpack.tu_byname("drop"), new UnityEngine.Vector2(5, 1), new UnityEngine.Vector2(0.5f, 0.5f));
		this.drop.transform.localPosition =  new UnityEngine.Vector3(4.22f, -5.3f, -0.1f);
		this.drop.MulScale(2);
		this.drop.SetVisible(false);
		// A full-sheet white sprite built from the gui_white resource rather than the texture
		// pack, scaled to 16 and placed at z 1. clip_prt4 never changes it, so it stays shown for
		// the whole part.
		this.white = atlas.create(this.prt4_go, new UnityEngine.Vector3(0, 0, 1), ((UnityEngine.Texture2D)UnityEngine.Resources.Load("tex/gui/gui_white", typeof(UnityEngine.Texture2D))), 1);
		this.white.make_fullatlas();
		this.white.SetScale(16f);
		this.edge_1 = atlas.create_single(this.prt4_go, texpack.tu_byname("edge_1"));
		// Placed from 15/world.xscl minus its own asize.y; step 1 of clip_prt4 uses the same term
		// to line up back_green.
		this.edge_1.transform.localPosition = new UnityEngine.Vector3(0, 15/world.xscl-this.edge_1.asize.y, 0.1f);
		this.edge_1.MulScale(2);
		this.edge_1.SetVisible(false);
		this.edge_2 = atlas.create_single(this.prt4_go, texpack.tu_byname("edge_2"));
		this.edge_2.transform.localPosition = new UnityEngine.Vector3(0, 12.2f, 0.1f);
		this.edge_2.MulScale(2);
		this.edge_2.SetVisible(false);
		this.edge_3 = atlas.create_single(this.prt4_go, texpack.tu_byname("edge_3"));
		this.edge_3.transform.localPosition = new UnityEngine.Vector3(0, 9.56f, 0.1f);
		this.edge_3.MulScale(2);
		this.edge_3.SetVisible(false);
		this.edge_4 = atlas.create_single(this.prt4_go, texpack.tu_byname("edge_4"));
		this.edge_4.transform.localPosition = new UnityEngine.Vector3(0, 8.09f, 0.1f);
		this.edge_4.MulScale(2);
		this.edge_4.SetVisible(false);
		this.edge_5 = atlas.create_single(this.prt4_go, texpack.tu_byname("edge_5"));
		this.edge_5.transform.localPosition = new UnityEngine.Vector3(0, 5.66f, 0.1f);
		this.edge_5.MulScale(2);
		this.edge_5.SetVisible(false);
		this.edge_6 = atlas.create_single(this.prt4_go, texpack.tu_byname("edge_6"));
		this.edge_6.transform.localPosition = new UnityEngine.Vector3(0, 4.03f, 0.1f);
		this.edge_6.MulScale(2);
		this.edge_6.SetVisible(false);
		this.edge_7 = atlas.create_single(this.prt4_go, texpack.tu_byname("edge_7"));
		this.edge_7.transform.localPosition = new UnityEngine.Vector3(0, 2.62f, 0.1f);
		this.edge_7.MulScale(2);
		this.edge_7.SetVisible(false);
		this.edge_8 = atlas.create_single(this.prt4_go, texpack.tu_byname("edge_8"));
		this.edge_8.transform.localPosition = new UnityEngine.Vector3(0, 1.08f, 0.1f);
		this.edge_8.MulScale(2);
		this.edge_8.SetVisible(false);
		this.edge_9 = atlas.create_single(this.prt4_go, texpack.tu_byname("edge_9"));
		this.edge_9.transform.localPosition = new UnityEngine.Vector3(0, -0.26f, 0.1f);
		this.edge_9.MulScale(2);
		this.edge_9.SetVisible(false);
		this.edge_10 = atlas.create_single(this.prt4_go, texpack.tu_byname("edge_10"));
		this.edge_10.transform.localPosition = new UnityEngine.Vector3(0, -2.38f, 0.1f);
		this.edge_10.MulScale(2);
		this.edge_10.SetVisible(false);
		this.edge_11 = atlas.create_single(this.prt4_go, texpack.tu_byname("edge_11"));
		this.edge_11.transform.localPosition = new UnityEngine.Vector3(0, -6.1f, 0.1f);
		this.edge_11.MulScale(2);
		this.edge_11.SetVisible(false);
		this.edge_12 = atlas.create_single(this.prt4_go, texpack.tu_byname("edge_12"));
		this.edge_12.transform.localPosition = new UnityEngine.Vector3(0, -7.88f, 0.1f);
		this.edge_12.MulScale(2);
		this.edge_12.SetVisible(false);
		this.edge_13 = atlas.create_single(this.prt4_go, texpack.tu_byname("edge_13"));
		this.edge_13.transform.localPosition = new UnityEngine.Vector3(0, -9.8f, 0.1f);
		this.edge_13.MulScale(2);
		this.edge_13.SetVisible(false);
		this.edge_14 = atlas.create_single(this.prt4_go, texpack.tu_byname("edge_14"));
		this.edge_14.transform.localPosition = new UnityEngine.Vector3(0, -11.9f, 0.1f);
		this.edge_14.MulScale(2);
		this.edge_14.SetVisible(false);
		this.edge_15 = atlas.create_single(this.prt4_go, texpack.tu_byname("edge_15"));
		this.edge_15.transform.localPosition = new UnityEngine.Vector3(0, -13.7f, 0.1f);
		this.edge_15.MulScale(2);
		this.edge_15.SetVisible(false);
		this.edge_16 = atlas.create_single(this.prt4_go, texpack.tu_byname("edge_16"));
		this.edge_16.transform.localPosition = new UnityEngine.Vector3(0, -14.2f, 0.1f);
		this.edge_16.MulScale(2);
		this.edge_16.SetVisible(false);
		this.logo_1 = atlas.create_single(this.prt4_go, texpack.tu_byname("elogo_1"));
		// Only logo_1 and logo_2 are faded in clip_prt4, and only they get the colorized shader.
		if(clip_start.is_shader2tex)
		this.logo_1.SetColorizedShader();
		this.logo_1.transform.localPosition = new UnityEngine.Vector3(0, -0.58f, -0.1f);
		this.logo_1.MulScale(2);
		this.logo_1.SetVisible(false);
		this.logo_2 = atlas.create_single(this.prt4_go, texpack.tu_byname("elogo_2"));
		if(clip_start.is_shader2tex)
		this.logo_2.SetColorizedShader();
		this.logo_2.transform.localPosition = new UnityEngine.Vector3(0, -0.58f, -0.1f);
		this.logo_2.MulScale(2);
		this.logo_2.SetVisible(false);
		this.logo_3 = atlas.create_single(this.prt4_go, texpack.tu_byname("elogo_3"));
		this.logo_3.transform.localPosition = new UnityEngine.Vector3(0, -0.69f, -0.1f);
		this.logo_3.MulScale(2);
		this.logo_3.SetVisible(false);
		this.logo_4 = atlas.create_single(this.prt4_go, texpack.tu_byname("elogo_4"));
		this.logo_4.transform.localPosition = new UnityEngine.Vector3(0, -1.4f, -0.1f);
		this.logo_4.MulScale(2);
		this.logo_4.SetVisible(false);
		this.logo_5 = atlas.create_single(this.prt4_go, texpack.tu_byname("elogo_5"));
		this.logo_5.transform.localPosition = new UnityEngine.Vector3(0, -1.32f, -0.1f);
		this.logo_5.MulScale(2);
		this.logo_5.SetVisible(false);
		this.logo_6 = atlas.create_single(this.prt4_go, texpack.tu_byname("elogo_6"));
		this.logo_6.transform.localPosition = new UnityEngine.Vector3(0, -1.2f, -0.1f);
		this.logo_6.MulScale(2);
		this.logo_6.SetVisible(false);
		this.logo_7 = atlas.create_single(this.prt4_go, texpack.tu_byname("elogo_7"));
		this.logo_7.transform.localPosition = new UnityEngine.Vector3(0, -0.88f, -0.1f);
		this.logo_7.SetVisible(false);
		this.logo_8 = atlas.create_single(this.prt4_go, texpack.tu_byname("elogo_8"));
		this.logo_8.transform.localPosition = new UnityEngine.Vector3(0, -0.76f, -0.1f);
		this.logo_8.SetVisible(false);
		this.logo_9 = atlas.create_single(this.prt4_go, texpack.tu_byname("elogo_9"));
		this.logo_9.transform.localPosition = new UnityEngine.Vector3(0, -0.59f, -0.1f);
		this.logo_9.SetVisible(false);
	}
	
	public virtual void Main()
	{}
}
