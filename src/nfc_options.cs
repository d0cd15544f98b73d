/*
 * Builds the options menu as a column of buttons: sound, music, credits and reset, plus
 * achievements and leaderboards on some platforms. It also adds a back button and, when enabled, a
 * server toggle. All of these are parented to the shared GUI root and held in static fields.
 * create attaches the component and calls init. clear removes every button that exists, blanks the
 * cheat label, clears the logo and destroys the object. While the menu is open, touch_behaviour
 * runs a long-press toggle for cheat mode, and show_cheatmode creates what that toggle displays.
 */
using System;
using UnityEngine;

[Serializable]
public class nfc_options : MonoBehaviour
{
	[NonSerialized]
	public static nfc_options w;

	public atlas al_backg;

	[NonSerialized]
	public static gbutton opt_snd_check;

	[NonSerialized]
	public static gbutton opt_mus_check;

	[NonSerialized]
	public static gbutton gb_ach;

	[NonSerialized]
	public static gbutton gb_lead;

	[NonSerialized]
	public static gbutton gb_credit;

	[NonSerialized]
	public static gbutton opt_reset;

	[NonSerialized]
	public static gbutton opt_back;

	public nfc_options()
	{
	}

	public static void create()
	{
		GameObject go = new GameObject();
		go.name = "nfc_options";
		go.transform.parent = control.w.gui_place;
		go.transform.localPosition = new Vector3(0f, 0f, 0f);
		nfc_options.w = (nfc_options)go.AddComponent(typeof(nfc_options));
		nfc_options.w.init();
	}

	public static void clear()
	{
		if (!nfc_options.w)
		{
			return;
		}
		// Each button is tested before removal because achievements, leaderboards and the server
		// button exist only on some platforms or settings. A Unity object tests false when it is
		// null or destroyed.
		if (nfc_options.opt_snd_check)
		{
			gbutton.remove_button(nfc_options.opt_snd_check);
		}
		if (nfc_options.opt_mus_check)
		{
			gbutton.remove_button(nfc_options.opt_mus_check);
		}
		if (nfc_options.gb_ach)
		{
			gbutton.remove_button(nfc_options.gb_ach);
		}
		if (nfc_options.gb_lead)
		{
			gbutton.remove_button(nfc_options.gb_lead);
		}
		if (nfc_options.gb_credit)
		{
			gbutton.remove_button(nfc_options.gb_credit);
		}
		if (nfc_options.opt_reset)
		{
			gbutton.remove_button(nfc_options.opt_reset);
		}
		if (nfc_options.opt_back)
		{
			gbutton.remove_button(nfc_options.opt_back);
		}
		// The server button is stored in menus.gb_serv rather than here, but it belongs to this
		// screen.
		if (menus.gb_serv)
		{
			gbutton.remove_button(menus.gb_serv);
		}
		if (world.is_cheat_levelopn_al)
		{
			// The cheat label is blanked rather than destroyed, so cheat mode outlives leaving the
			// menu, and init writes the text back.
			world.is_cheat_levelopn_al.SetText(string.Empty);
		}
		show_glogo.clear();
		UnityEngine.Object.Destroy(nfc_options.w.gameObject);
		nfc_options.w = null;
	}

	/// <summary>
	/// This returns false in every case, so it never consumes the touch. Its only effect is driving
	/// the cheat-mode hold timer.
	/// </summary>
	public static bool touch_behaviour()
	{
		int result;
		if (!nfc_options.w)
		{
			result = 0;
		}
		else
		{
			// This is the touch point's offset from (-7.5, 11.5). Only offsets shorter than 2
			// count; for example, a touch at (-7, 11) is about 0.71 away and counts.
			Vector2 d_corner = control.mp - new Vector2(-7.5f, 11.5f);
			// While control.ml is 2 and the point stays inside that radius, hold time adds up. Any
			// other frame resets it to 0, so the 5.1 s hold must be unbroken.
			if (control.ml == 2 && !(d_corner.magnitude >= 2f))
			{
				world.is_cheat_levelopn_tm += Time.deltaTime;
				if (world.is_cheat_levelopn_tm > 5.1f)
				{
					// Because the timer resets on every toggle, a press that is still held toggles
					// again after another 5.1 s.
					world.is_cheat_levelopn_tm = 0f;
					world.is_cheat_levelopen = !world.is_cheat_levelopen;
					if (world.is_cheat_levelopen)
					{
						nfc_options.show_cheatmode();
					}
					else
					{
						// Switching off undoes show_cheatmode. The fps display and label are
						// removed, and the static is nulled so that clear and init skip it.
						fps_show.delete();
						if (world.is_cheat_levelopn_al)
						{
							UnityEngine.Object.Destroy(world.is_cheat_levelopn_al.gameObject);
							world.is_cheat_levelopn_al = null;
						}
					}
				}
			}
			else
			{
				world.is_cheat_levelopn_tm = 0f;
			}
			result = 0;
		}
		return result != 0;
	}

	public virtual void init()
	{
		this.al_backg = atlas.create_single(this.transform, texpack.tu_byname("lvl_pack_back"));
		this.al_backg.SetOpaqueShader();
		if (texpack.is_iPh5)
		{
			this.al_backg.MulScale(1.109375f);
		}
		else if (texpack.is_android)
		{
			this.al_backg.MulScale(0.9375f / world.xscl);
		}
		this.al_backg.transform.position = new Vector3(0f, 0f, 1.3f);
		show_glogo.create();
		// If cheat mode was on when the menu last closed, clear left an empty label behind, and
		// this restores its text.
		if (world.is_cheat_levelopn_al)
		{
			world.is_cheat_levelopn_al.SetText("Cheat mode");
		}
		// Buttons stack downward from y = 21.8. After each row, y drops by that button's atlas
		// height plus the 0.21 gap, so row spacing follows the art size.
		float y = 21.8f;
		float z = -10f;
		float step = 3.2f;
		float gap = 0.21f;
		// Achievements and leaderboards are built only when neither the Android nor the andr_nook
		// flag is set. Later rows move up to fill the gap, because y drops only for rows that are
		// actually made.
		bool is_show_services = !world.is_android && !world.is_andr_nook;
		nfc_options.opt_snd_check = gbutton.make_button(bcn_type.mm_text, menu_funcs.mf_opt_snd_swp, new Vector2(0f, 0f), control.w.gui_place, true, true);
		nfc_options.opt_snd_check.transform.localPosition = new Vector3(10f, y, z);
		nfc_options.opt_snd_check.atl.SetCadr(1);
		// The label joins the sound text with the on or off text for the current state, and the
		// music row below does the same.
		nfc_options.opt_snd_check.make_label(world.string4key("bt_sound") + world.string4key((!sounds.snd_on) ? "bt_off" : "bt_on"), 0.26f, 0.15f);
		nfc_options.opt_snd_check.make_labelshade(new Vector3(7f, 88f, 0f));
		nfc_options.opt_snd_check.make_bll(10);
		nfc_options.opt_snd_check.make_showfromzero();
		y -= nfc_options.opt_snd_check.atl.asize.y + gap;
		nfc_options.opt_mus_check = gbutton.make_button(bcn_type.mm_text, menu_funcs.mf_opt_mus_swp, new Vector2(0f, 0f), control.w.gui_place, true, true);
		nfc_options.opt_mus_check.transform.localPosition = new Vector3(10f, y, z);
		nfc_options.opt_mus_check.atl.SetCadr(1);
		nfc_options.opt_mus_check.make_label(world.string4key("bt_music") + world.string4key((!sounds.mus_on) ? "bt_off" : "bt_on"), 0.26f, 0.15f);
		nfc_options.opt_mus_check.make_labelshade(new Vector3(7f, 88f, 0f));
		nfc_options.opt_mus_check.make_bll(10);
		nfc_options.opt_mus_check.make_showfromzero();
		y -= nfc_options.opt_mus_check.atl.asize.y + gap;
		if (is_show_services)
		{
			nfc_options.gb_ach = gbutton.make_button(bcn_type.mm_text, menu_funcs.mf_acheivements, new Vector2(0f, 0f), control.w.gui_place, true, true);
			nfc_options.gb_ach.transform.localPosition = new Vector3(10f, y, z);
			nfc_options.gb_ach.atl.SetCadr(1);
			nfc_options.gb_ach.make_label(world.string4key("bt_acheivements"), 0.26f, 0.15f);
			nfc_options.gb_ach.make_labelshade(new Vector3(7f, 88f, 0f));
			nfc_options.gb_ach.make_showfromzero();
			nfc_options.gb_ach.make_bll(16);
			world.t2accurate(nfc_options.gb_ach.transform);
			y -= nfc_options.gb_ach.atl.asize.y + gap;
			nfc_options.gb_lead = gbutton.make_button(bcn_type.mm_text, menu_funcs.mf_lboards, new Vector2(0f, 0f), control.w.gui_place, true, true);
			nfc_options.gb_lead.transform.localPosition = new Vector3(10f, y, z);
			nfc_options.gb_lead.atl.SetCadr(1);
			// The label uses a smaller text size, 0.23, for es and pt_PT and 0.26 otherwise.
			nfc_options.gb_lead.make_label(world.string4key("bt_leaderboards"), (world.ln == lang.es || world.ln == lang.pt_PT) ? 0.23f : 0.26f, 0.15f);
			nfc_options.gb_lead.make_labelshade(new Vector3(7f, 88f, 0f));
			nfc_options.gb_lead.make_showfromzero();
			nfc_options.gb_lead.make_bll(16);
			world.t2accurate(nfc_options.gb_lead.transform);
			y -= nfc_options.gb_lead.atl.asize.y + gap;
		}
		nfc_options.gb_credit = gbutton.make_button(bcn_type.mm_text, menu_funcs.mf_credits, new Vector2(0f, 0f), control.w.gui_place, true, true);
		nfc_options.gb_credit.transform.localPosition = new Vector3(10f, y, z);
		nfc_options.gb_credit.atl.SetCadr(1);
		nfc_options.gb_credit.make_label(world.string4key("bt_credits"), 0.26f, 0.15f);
		nfc_options.gb_credit.make_labelshade(new Vector3(7f, 88f, 0f));
		nfc_options.gb_credit.make_showfromzero();
		nfc_options.gb_credit.make_bll(16);
		world.t2accurate(nfc_options.gb_credit.transform);
		y -= nfc_options.gb_credit.atl.asize.y + gap;
		nfc_options.opt_reset = gbutton.make_button(bcn_type.mm_text, menu_funcs.mf_opt_reset, new Vector2(0f, 0f), control.w.gui_place, true, true);
		nfc_options.opt_reset.transform.localPosition = new Vector3(10f, y, z);
		// Reset uses atlas frame 0 and its own shade values, unlike the frame 1 rows above. y is
		// not lowered after it, so it is the column's last row.
		nfc_options.opt_reset.atl.SetCadr(0);
		nfc_options.opt_reset.make_label(world.string4key("bt_reset"), 0.26f, 0.15f);
		nfc_options.opt_reset.make_labelshade(new Vector3(192f, 110f, 2f));
		nfc_options.opt_reset.make_bll(10);
		nfc_options.opt_reset.make_showfromzero();
		nfc_options.opt_back = gbutton.make_button(bcn_type.prev, menu_funcs.mf_opt_back, new Vector2(1.19f, 0.1f), control.w.gui_place, true, true);
		// This placement matches the credits screen's back button, scaled by world.y2xk and
		// world.xscl.
		nfc_options.opt_back.transform.position = new Vector3(-6.1f * world.y2xk, -15f / world.xscl + 3f, -20f);
		nfc_options.opt_back.make_uplabel(world.string4key("lb_back"));
		if (menus.is_loadfromserverbutton)
		{
			gbutton gb = menus.gb_serv = gbutton.make_button(bcn_type.mm_text, menu_funcs.mf_opt_loadfromserver, new Vector2(0f, 0f), control.w.gui_place, true, true);
			// The server toggle sits at x = 14, step*4 = 12.8 below the reset row's y. It is kept
			// in menus.gb_serv so that clear can remove it.
			gb.transform.localPosition = new Vector3(14f, y - step * 4f, z);
			gb.atl.SetCadr(4);
			gb.make_label("Use server: " + ((!files.is_use_ftp) ? "off" : "on"));
		}
	}

	public static void show_cheatmode()
	{
		fps_show.create();
		// The label sits at (0, -8.57) with size 0.5 and is tinted yellow. It is stored in
		// world.is_cheat_levelopn_al, which clear, init and touch_behaviour all test.
		world.is_cheat_levelopn_al = mlabel.create_label(new Vector2(0f, -8.57f), "Cheat mode", 0.5f);
		world.is_cheat_levelopn_al.SetColor(new Color(1f, 0.99196786f, 0f, 1f));
	}

	public virtual void Main()
	{
	}
}
