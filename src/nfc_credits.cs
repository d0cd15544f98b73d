using System;
using UnityEngine;

[Serializable]
public class nfc_credits : MonoBehaviour
{
	[NonSerialized]
	public static nfc_credits w;

	/// <summary>
	/// This holds every text line, so moving it in Update scrolls all lines together.
	/// </summary>
	public Transform bg_go;

	public TextMesh[] tline;

	public int tl_cnt;

	public float scsize;

	/// <summary>
	/// The scroll clock advances 1.3 units per second, is copied to the holder's y, and goes back
	/// to 0 once the last line has faded out.
	/// </summary>
	public float tm;

	/// <summary>
	/// The vertical spacing between lines also serves as the phase delay between lines in Update.
	/// </summary>
	public float y_sh;

	public gbutton gb_g5link;

	public gbutton gb_maxlink;

	public gbutton gb_back;

	public nfc_credits()
	{
	}

	public static void create()
	{
		GameObject go = new GameObject();
		go.name = "nfc_credits";
		go.transform.parent = control.w.gui_place;
		go.transform.localPosition = new Vector3(0f, 0f, 0f);
		nfc_credits.w = (nfc_credits)go.AddComponent(typeof(nfc_credits));
		nfc_credits.w.init();
	}

	public static void clear()
	{
		if (!nfc_credits.w)
		{
			return;
		}
		// The back button was made with control.w.gui_place as its parent rather than this object,
		// so it is removed on its own before the object is destroyed.
		gbutton.remove_button(nfc_credits.w.gb_back);
		show_glogo.clear();
		UnityEngine.Object.Destroy(nfc_credits.w.gameObject);
		nfc_credits.w = null;
	}

	public virtual void init()
	{
		this.tl_cnt = 40;
		this.tline = new TextMesh[this.tl_cnt];
		this.transform.position = new Vector3(0f, 0f, 0f);
		this.bg_go = new GameObject().transform;
		this.bg_go.gameObject.name = "transport";
		this.bg_go.parent = this.transform;
		this.bg_go.position = new Vector3(0f, 0f, 0f);
		atlas al_backg = atlas.create_single(this.transform, texpack.tu_byname("lvl_pack_back"));
		al_backg.SetOpaqueShader();
		if (texpack.is_iPh5)
		{
			al_backg.MulScale(1.109375f);
		}
		else if (texpack.is_android)
		{
			al_backg.MulScale(0.9375f / world.xscl);
		}
		al_backg.transform.position = new Vector3(0f, 0f, 1.3f);
		show_glogo.create();
		this.tm = 0f;
		this.y_sh = 1.1f;
		this.scsize = 0.192f;
		Font font = (Font)UnityEngine.Resources.Load("Font/arial_credits");
		for (int i = 0; i < this.tl_cnt; i++)
		{
			GameObject line_go = new GameObject();
			line_go.name = "text str " + i;
			line_go.transform.parent = this.bg_go;
			line_go.transform.localPosition = new Vector3(0f, -6f - (0f + (float)i) * this.y_sh, 0f);
			string str = string.Empty;
			switch (i)
			{
			case 0:
				str = string.Empty;
				break;
			case 1:
				str = "© 2012 Northwind Publishing Ltd";
				break;
			case 2:
				str = "Northwind Publishing is a registered trademark";
				break;
			case 3:
				str = "of Northwind Publishing Ltd.";
				break;
			case 4:
				str = string.Empty;
				break;
			case 5:
				str = "Look for more great games";
				break;
			case 6:
				str = string.Empty;
				break;
			case 7:
				str = string.Empty;
				break;
			case 8:
				str = "Producer";
				break;
			case 9:
				str = "Alex Morgan";
				break;
			case 10:
				str = string.Empty;
				break;
			case 11:
				str = "Art director";
				break;
			case 12:
				str = "Jordan “Raven” Blake";
				break;
			case 13:
				str = string.Empty;
				break;
			case 14:
				str = "Artists";
				break;
			case 15:
				str = "Sam Carter";
				break;
			case 16:
				str = "Riley Quinn";
				break;
			case 17:
				str = "Casey Reed";
				break;
			case 18:
				str = string.Empty;
				break;
			case 19:
				str = "QA";
				break;
			case 20:
				str = "Taylor Brooks";
				break;
			case 21:
				str = "Jamie Lane";
				break;
			case 22:
				str = "Drew Parker";
				break;
			case 23:
				str = "Morgan Hale";
				break;
			case 24:
				str = "Chris Dalton";
				break;
			case 25:
				str = string.Empty;
				break;
			case 26:
				str = "Management";
				break;
			case 27:
				str = "Pat Ellis - CEO";
				break;
			case 28:
				str = "Robin Hayes – COO";
				break;
			case 29:
				str = "Dana Whitfield – CFO";
				break;
			case 30:
				str = "Avery Stone - DD";
				break;
			case 31:
				str = string.Empty;
				break;
			case 32:
				str = "This game was developed by";
				break;
			case 33:
				str = "Game Studio Bluecrest";
				break;
			case 34:
				str = "Look for more great games from";
				break;
			case 35:
				str = string.Empty;
				break;
			case 36:
				str = string.Empty;
				break;
			case 37:
				str = string.Empty;
				break;
			case 38:
				str = string.Empty;
				break;
			case 39:
				str = string.Empty;
				break;
			default:
				str = string.Empty;
				break;
			}
			this.tline[i] = (TextMesh)line_go.AddComponent(typeof(TextMesh));
			this.tline[i].font = font;
			this.tline[i].text = str;
			this.tline[i].anchor = TextAnchor.MiddleCenter;
			this.tline[i].characterSize = this.scsize;
			MeshRenderer rend = line_go.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
			// Reading renderer.material gives each renderer its own material instance, so each
			// line's alpha can differ. Alpha starts at 0, so no line shows before Update fades it
			// in.
			rend.material = this.tline[i].font.material;
			rend.material.color = new Color(1f, 1f, 1f, 0f);
		}
		this.gb_g5link = gbutton.make_button(bcn_type.mm_linktype, menu_funcs.mf_link_g5, new Vector2(0f, 0f), this.tline[6].transform, true, true);
		this.gb_g5link.make_label("from Northwind at www.northwind.example", 0.24f, 0f);
		this.gb_g5link.transform.localPosition = new Vector3(0f, 0f, -0.1f);
		this.gb_maxlink = gbutton.make_button(bcn_type.mm_linktype, menu_funcs.mf_link_dortador, new Vector2(0f, 0f), this.tline[35].transform, true, true);
		this.gb_maxlink.transform.localPosition = new Vector3(0f, 0f, -0.1f);
		this.gb_maxlink.make_label("bluecrest.example", 0.24f, 0f);
		this.gb_back = gbutton.make_button(bcn_type.prev, menu_funcs.mf_credits_back, new Vector2(1.19f, 0.1f), control.w.gui_place, true, true);
		this.gb_back.transform.position = new Vector3(-6.1f * world.y2xk, -15f / world.xscl + 3f, -20f);
		this.gb_back.make_uplabel(world.string4key("lb_back"));
	}

	public virtual void Update()
	{
		float dt = Time.deltaTime;
		// Scrolling is tied to real time, not frame count.
		this.tm += dt * 1.3f;
		this.bg_go.position = new Vector3(0f, this.tm, 0f);
		float in_start = 0f;
		float in_end = 2f;
		float out_start = 11f;
		float out_end = 15f;
		for (int i = 0; i < this.tl_cnt; i++)
		{
			// The phase is how far line i has moved past its start: phase = tm - 1.1*i, and its
			// world y is phase - 6. For example, tm = 6.5 and i = 5 give a phase of 1.0, halfway
			// through the fade-in, so alpha is 0.5.
			float phase = this.tm - this.y_sh * (0f + (float)i);
			float alpha = 0f;
			float size_k = 1f;
			Vector3 tint = new Vector3(1f, 1f, 1f);
			// Alpha rises from 0 to 1 over phase 0 to 2, stays at 1 up to 11, and falls back to 0
			// by 15. In world y, that is a fade-in from -6 to -4 and a fade-out from 5 to 9.
			if (phase < in_start)
			{
				alpha = 0f;
			}
			else if (phase < in_end)
			{
				alpha = (phase - in_start) / (in_end - in_start);
			}
			else if (phase < out_start)
			{
				alpha = 1f;
			}
			else if (phase < out_end)
			{
				alpha = 1f - (phase - out_start) / (out_end - out_start);
			}
			else
			{
				alpha = 0f;
				// Only the last line restarts the loop. It reaches phase 15 at tm = 15 + 1.1*39 =
				// 57.9, after about 44.5 s of scrolling. The reset happens on the final pass of
				// the loop, so every line this frame has already used the old tm.
				if (i == this.tl_cnt - 1)
				{
					this.tm = 0f;
				}
			}
			size_k = 1f;
			if (i == 6 || i == 35)
			{
				tint = new Vector3(0.5f, 0.84705883f, 1f);
			}
			this.tline[i].renderer.material.color = new Color(tint.x, tint.y, tint.z, alpha);
			this.tline[i].characterSize = this.scsize * size_k;
			if (i == 6)
			{
				this.gb_g5link.ml.renderer.material.color = new Color(tint.x, tint.y, tint.z, alpha);
				this.gb_g5link.ml.lb_mesh.characterSize = this.scsize * size_k;
			}
			else if (i == 35)
			{
				this.gb_maxlink.ml.renderer.material.color = new Color(tint.x, tint.y, tint.z, alpha);
				this.gb_maxlink.ml.lb_mesh.characterSize = this.scsize * size_k;
			}
		}
		// A link button takes touches only while its world y lies strictly between -7 and 8, which
		// is close to the band where its line is visible.
		float y = this.gb_g5link.transform.position.y;
		this.gb_g5link.make_active(y > -7f && y < 8f);
		y = this.gb_maxlink.transform.position.y;
		this.gb_maxlink.make_active(y > -7f && y < 8f);
	}

	public virtual void Main()
	{
	}
}
