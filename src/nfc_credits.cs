using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class nfc_credits : MonoBehaviour
{
	[NonSerialized]
	public static nfc_credits w;

	public Transform bg_go;

	public TextMesh[] tline;

	public int tl_cnt;

	public float scsize;

	public float tm;

	public float y_sh;

	public gbutton gb_g5link;

	public gbutton gb_maxlink;

	public gbutton gb_back;

	public nfc_credits()
	{
	}

	public static void create()
	{
		GameObject gameObject = new GameObject();
		gameObject.name = "nfc_credits";
		gameObject.transform.parent = control.w.gui_place;
		gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		nfc_credits.w = (nfc_credits)gameObject.AddComponent(typeof(nfc_credits));
		nfc_credits.w.init();
	}

	public static void clear()
	{
		if (!nfc_credits.w)
		{
			return;
		}
		// Only the back button is removed here; the link buttons are children of the text lines
		// and go with the destroyed object.
		gbutton.remove_button(nfc_credits.w.gb_back);
		show_glogo.clear();
		UnityEngine.Object.Destroy(nfc_credits.w.gameObject);
		nfc_credits.w = null;
	}

	public virtual void init()
	{
		// tl_cnt sizes tline and drives both loops; the text switch covers indices 0 to 39.
		this.tl_cnt = 40;
		this.tline = new TextMesh[this.tl_cnt];
		this.transform.position = new Vector3(0f, 0f, 0f);
		this.bg_go = new GameObject().transform;
		this.bg_go.gameObject.name = "transport";
		this.bg_go.parent = this.transform;
		this.bg_go.position = new Vector3(0f, 0f, 0f);
		atlas atlas = atlas.create_single(this.transform, texpack.tu_byname("lvl_pack_back"));
		atlas.SetOpaqueShader();
		// The shared menu background is rescaled per device family to fill the screen.
		if (texpack.is_iPh5)
		{
			atlas.MulScale(1.109375f);
		}
		else if (texpack.is_android)
		{
			atlas.MulScale(0.9375f / world.xscl);
		}
		atlas.transform.position = new Vector3(0f, 0f, 1.3f);
		show_glogo.create();
		this.tm = 0f;
		this.y_sh = 1.1f;
		this.scsize = 0.192f;
		Font font = (Font)UnityEngine.Resources.Load("Font/arial_credits");
		for (int i = 0; i < this.tl_cnt; i++)
		{
			GameObject gameObject = new GameObject();
			gameObject.name = RuntimeServices.op_Addition("text str ", i);
			gameObject.transform.parent = this.bg_go;
			// Lines are spaced y_sh apart, starting 6 units below the holder, so they enter the
			// screen one after another as bg_go rises.
			gameObject.transform.localPosition = new Vector3(0f, -6f - (0f + (float)i) * this.y_sh, 0f);
			string text = string.Empty;
			switch (i)
			{
			case 0:
				text = string.Empty;
				break;
			case 1:
				text = "© 2012 Northwind Publishing Ltd";
				break;
			case 2:
				text = "Northwind Publishing is a registered trademark";
				break;
			case 3:
				text = "of Northwind Publishing Ltd.";
				break;
			case 4:
				text = string.Empty;
				break;
			case 5:
				text = "Look for more great games";
				break;
			case 6:
				text = string.Empty;
				break;
			case 7:
				text = string.Empty;
				break;
			case 8:
				text = "Producer";
				break;
			case 9:
				text = "Alex Morgan";
				break;
			case 10:
				text = string.Empty;
				break;
			case 11:
				text = "Art director";
				break;
			case 12:
				text = "Jordan “Raven” Blake";
				break;
			case 13:
				text = string.Empty;
				break;
			case 14:
				text = "Artists";
				break;
			case 15:
				text = "Sam Carter";
				break;
			case 16:
				text = "Riley Quinn";
				break;
			case 17:
				text = "Casey Reed";
				break;
			case 18:
				text = string.Empty;
				break;
			case 19:
				text = "QA";
				break;
			case 20:
				text = "Taylor Brooks";
				break;
			case 21:
				text = "Jamie Lane";
				break;
			case 22:
				text = "Drew Parker";
				break;
			case 23:
				text = "Morgan Hale";
				break;
			case 24:
				text = "Chris Dalton";
				break;
			case 25:
				text = string.Empty;
				break;
			case 26:
				text = "Management";
				break;
			case 27:
				text = "Pat Ellis - CEO";
				break;
			case 28:
				text = "Robin Hayes – COO";
				break;
			case 29:
				text = "Dana Whitfield – CFO";
				break;
			case 30:
				text = "Avery Stone - DD";
				break;
			case 31:
				text = string.Empty;
				break;
			case 32:
				text = "This game was developed by";
				break;
			case 33:
				text = "Game Studio Bluecrest";
				break;
			case 34:
				text = "Look for more great games from";
				break;
			case 35:
				text = string.Empty;
				break;
			case 36:
				text = string.Empty;
				break;
			case 37:
				text = string.Empty;
				break;
			case 38:
				text = string.Empty;
				break;
			case 39:
				text = string.Empty;
				break;
			default:
				text = string.Empty;
				break;
			}
			this.tline[i] = (TextMesh)gameObject.AddComponent(typeof(TextMesh));
			this.tline[i].font = font;
			this.tline[i].text = text;
			this.tline[i].anchor = TextAnchor.MiddleCenter;
			this.tline[i].characterSize = this.scsize;
			MeshRenderer meshRenderer = gameObject.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
			meshRenderer.material = this.tline[i].font.material;
			// Each material starts fully transparent, so no line shows before Update sets its fade
			// alpha.
			meshRenderer.material.color = new Color(1f, 1f, 1f, 0f);
		}
		// The link buttons are parented to text lines 6 and 35 so they scroll with them; those
		// indices must match the checks in Update.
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
		float deltaTime = Time.deltaTime;
		// Scroll speed is 1.3 world units per second, and bg_go moves up by tm, so the text climbs
		// in step with the fade phase.
		this.tm += deltaTime * 1.3f;
		this.bg_go.position = new Vector3(0f, this.tm, 0f);
		float num = 0f;
		float num2 = 2f;
		float num3 = 11f;
		float num4 = 15f;
		for (int i = 0; i < this.tl_cnt; i++)
		{
			// Line i reaches the scroll origin once tm has advanced i * y_sh, so phase is how far
			// line i has travelled past that point. With y_sh 1.1, line 10 starts fading in at tm
			// 11.
			float num5 = this.tm - this.y_sh * (0f + (float)i);
			float num6 = 0f;
			float num7 = 1f;
			Vector3 vector = new Vector3(1f, 1f, 1f);
			// Alpha ramps 0 to 1 over phase 0..2, stays 1 until 11, ramps back to 0 by 15. At
			// phase 13 alpha is 1 - 2/4 = 0.5.
			if (num5 < num)
			{
				num6 = 0f;
			}
			else if (num5 < num2)
			{
				num6 = (num5 - num) / (num2 - num);
			}
			else if (num5 < num3)
			{
				num6 = 1f;
			}
			else if (num5 < num4)
			{
				num6 = 1f - (num5 - num3) / (num4 - num3);
			}
			else
			{
				num6 = 0f;
				// The loop wraps only when the last line has fully faded out, at tm = 39 * 1.1 +
				// 15, about 57.9, so about 44.5 seconds at 1.3 units per second.
				if (i == this.tl_cnt - 1)
				{
					this.tm = 0f;
				}
			}
			num7 = 1f;
			// Lines 6 and 35 carry the link buttons, so they get the link tint and their button
			// labels below are faded with the same alpha.
			if (i == 6 || i == 35)
			{
				vector = new Vector3(0.5f, 0.84705883f, 1f);
			}
			this.tline[i].renderer.material.color = new Color(vector.x, vector.y, vector.z, num6);
			this.tline[i].characterSize = this.scsize * num7;
			if (i == 6)
			{
				this.gb_g5link.ml.renderer.material.color = new Color(vector.x, vector.y, vector.z, num6);
				this.gb_g5link.ml.lb_mesh.characterSize = this.scsize * num7;
			}
			else if (i == 35)
			{
				this.gb_maxlink.ml.renderer.material.color = new Color(vector.x, vector.y, vector.z, num6);
				this.gb_maxlink.ml.lb_mesh.characterSize = this.scsize * num7;
			}
		}
		// The link buttons keep moving with the text, so they are only clickable inside the
		// visible band of y from -7 to 8.
		float y = this.gb_g5link.transform.position.y;
		this.gb_g5link.make_active(y > -7f && y < 8f);
		y = this.gb_maxlink.transform.position.y;
		this.gb_maxlink.make_active(y > -7f && y < 8f);
	}

	public virtual void Main()
	{
	}
}
