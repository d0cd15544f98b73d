/*
 * A connectable point on the board that shows an idle blink, flashes on connect, and shakes after
 * a disconnect. init builds a single sprite from the texpack; outside help mode it also adds
 * blessk, the blink atlas and a hidden additive flash atlas. Update runs three timers: the connect
 * cooldown un_conn_t, the shake vbr_t and the blink and flash animations. test_enter accepts a
 * jtakle only when the point is free, off cooldown and within 1.1 units. make_connect starts the
 * flash, and make_unconnect starts the cooldown and the shake.
 */
using UnityEngine;

[System.Serializable]
public class wall : entity {
	public atlas atl_wall;
	public atlas atl_blink;
	public atlas atl_blight;
	public float blink_tm;
	public int blink_cr;
	public float blight_tm;

	/// <summary>
	/// Length of the shake in seconds, and the divisor that fades its amplitude.
	/// </summary>
	[System.NonSerialized]public static float vbr_tm0=0.6f;
	public jtakle jconn=null;
	public float un_conn_t=0.0f; // недоступный connect в секундах
	public float vbr_t=0; // дрожание в секундах

	public bool is_wallcircle=false;
	
	public override entity init(System.Xml.XmlAttributeCollection ac) {
		transform.position=world.v3accurate(new Vector3(ps.x,ps.y,1));
		float gscl=entity.gscl*0.8f;
		jconn=null;
		is_wall=true;
		
		vbr_t=0;
		
		if(is_helpmode) {
		}
		
		Vector2 pft=new Vector3(ps.x,ps.y,1);
		Vector2 pf=new Vector2(1,1);
		
		if(!is_helpmode) {
			atl_wall=atlas.create_single(transform,texpack.tu_byname("point"));
			blessk.create(atl_wall.transform,new Vector3(-0.21f,0.27f,-0.1f));
			
			atl_blink=atlas.create(transform,new Vector3(0,0,-0.3f),(Texture2D)Resources.Load("tex/objects/holder_over_gloss",typeof(Texture2D)),1);
			atl_blink.make_atlasset(0,new Vector2(0,170),new Vector2(170,170),new Vector2(3,3),new Vector2(85,85));
			atl_blink.SetScale(0.27f*gscl);
	
			atl_blight=atlas.create(transform,new Vector3(0,0,0.1f),(Texture2D)Resources.Load("tex/objects/candy_particle",typeof(Texture2D)),1);
			atl_blight.make_fullatlas();
			atl_blight.SetShader(Shader.Find("Added/Additive"));
			atl_blight.SetScale(0.7f*gscl);
			atl_blight.SetVisible(false);
		} else {
			atl_wall=atlas.create_single(transform,texpack.tu_byname("point_training"));
			atl_wall.SetColorizedShader();
		}

		return this;
	}
	
	public virtual void Update() {
		float dt=Time.deltaTime;
		
		// НЕ работает connect
		if(un_conn_t>0)
				un_conn_t-=dt;
		
		
		// Дереганье при иммитации improper_connect
		if(vbr_t>0) {
			float av=Mathf.Sin(vbr_t*53);
			// The swing amplitude falls linearly from 30 degrees to 0 as vbr_t runs out; e.g.
			// vbr_t=0.3 gives up to 15 degrees.
			float tm=vbr_t/vbr_tm0*30;
			transform.eulerAngles=new Vector3(0,0,av*tm);

			vbr_t-=dt;
			if(vbr_t<0)
				vbr_t=0;
		}
		
		// Моргание
		if(atl_blink!=null) {
			blink_tm+=dt;
			if(blink_tm>3.0f) {
				// The random negative start gives a pause of up to 2 s. Frames 0 to 8 then play
				// over 0.9 s, and frame index 9 or more means hidden until blink_tm passes 3 s.
				blink_tm=-Random.value*2;
			}

			int n=(int)(blink_tm/0.1f);
			if(n<0 || n>9) n=9;
			
			if(blink_cr!=n) {
				blink_cr=n;
				if(blink_cr==9)
					atl_blink.SetVisible(false);
				else {
					atl_blink.SetVisible(true);
					atl_blink.SetCadr(blink_cr);
				}
			}
		}
		
		// Вспышка
		float wb=0.76f;
		// make_connect sets blight_tm negative as a trigger, which starts a 0.76 s countdown. The
		// scale follows sin(pi*tm), so it grows from 0 to full size at the midpoint and shrinks
		// back while turning up to 36 degrees.
		if(atl_blight)
		if(blight_tm<0.0f) {
			blight_tm= wb;
			atl_blight.SetVisible(true);
			atl_blight.transform.localScale=new Vector3(0,0,1);
		} else
		if(blight_tm>0.0f) {
			blight_tm-=dt;
			if(blight_tm>0.0f) {
				float tm=blight_tm/wb;
				float av=Mathf.Sin(tm*3.1415f);
				atl_blight.transform.localScale=new Vector3(av,av,1.0f);
				atl_blight.transform.eulerAngles=new Vector3(0,0,tm*36.0f);
			} else {
				blight_tm=0.0f;
				atl_blight.SetVisible(false);
			}
		}
		
	}

	public override bool test_enter(Vector2 mp,jtakle jt) {
		Vector2 p=transform.position;
		bool b=(p-mp).magnitude<1.1f;

		// While on cooldown, a touch within range restarts the 0.4 s cooldown, so hovering keeps
		// the point blocked.
		if(un_conn_t>0) {
			if(b)
				un_conn_t=0.4f;
		}
		
		return jconn==null &&
			!(un_conn_t>0) &&
			b;
	}

	public override void make_connect(jtakle jc,Vector2 dp) { 
		jconn=jc;
		blight_tm=-1.0f;
	}
	
	public override void make_unconnect() {
		jconn=null;
		un_conn_t=0.4f;
		vbr_t=vbr_tm0;
	}
	
	public override Vector2 conn_pos(jtakle jtk) {
		// Pushes this point's ring flag into trintakle.w and connects at the point's own centre.
		trintakle.w.is_wallcircle=is_wallcircle;
	 return new Vector2(0,0); 
	}

	public override void make_a(float aa) {
		atl_wall.renderer.material.color=new Color(1.0f,1.0f,1.0f,aa);
	}
}
