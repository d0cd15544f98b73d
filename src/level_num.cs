/*
 * Shows a "room - level" caption under a level title for a few seconds when a level starts, then
 * removes itself. create replaces any earlier instance held in the static w, places it next to the
 * pause button when one exists, builds both labels and starts it at zero scale. Update drives
 * three timed phases from the elapsed time lt: grow, hold, fade.
 */
using UnityEngine;

[System.Serializable]
public class level_num : MonoBehaviour {
	public static level_num w;
	public float dt0_scale1,dt1_stay,dt2_hide0;
	public mlabel lv_l,lvt_l;
	public float lt;
	
	public static level_num create() {
		if(w) Destroy(w.gameObject);
		float xsc=world.g_xscl();
		float px=-13;
		if(menus.pause_gb)
			px=menus.pause_gb.transform.position.x+1.5f; 
		GameObject nb=new GameObject();
		nb.name="level_num";
		nb.transform.parent=entity.amb_onlevel.transform;
		nb.transform.position=new Vector3(px,(-15f/world.xscl)+1.9f,60);
		nb.layer=12;		
		
		w=nb.AddComponent(typeof(level_num)) as level_num;
		w.init_ln();
		nb.transform.localScale=new Vector3(0,0,1);
		return w;
	}	
	public virtual void init_ln() {
		int lv=1+world.w.level;
		// With freemium start in room 0 the shown number is four lower, so internal level index 4
		// shows as "1 - 1".
		if(world.w.room==0 && world.is_freem_st) lv-=4;
		lv_l=mlabel.create_label(new Vector2(0,0),string.Empty+(1+world.w.room)+" - "+lv,0.5f);
		lv_l.SetColor(new Color(1,1,1,1));
		lv_l.transform.parent=transform;
		lv_l.transform.localPosition=new Vector3(0,-0.6f,0);
		lv_l.gameObject.layer=gameObject.layer;
		lv_l.SetSize(0.35f);
		
		lvt_l=mlabel.create_label(new Vector2(0,0),world.string4key("lb_level"),0.5f);
		lvt_l.SetColor(new Color(1,1,1,1));
		lvt_l.transform.parent=transform;
		lvt_l.transform.localPosition=new Vector3(0,0.6f,0);
		lvt_l.gameObject.layer=gameObject.layer;
		lvt_l.SetSize(0.35f);
		
		dt0_scale1=0.7f;
		dt1_stay=2.8f;
		dt2_hide0=0.9f;
		lt=0;
	}
	public virtual void Update() {
		// Each phase subtracts its length in turn; at lt=1.0 the grow phase (0.7) is over, 0.3
		// remains and falls inside the hold.
		lt+=Time.deltaTime;
		float tmp=lt;
		bool reok=false; float xx;
		if(!reok) {
			if(tmp<dt0_scale1) { xx=tmp/dt0_scale1; 
				transform.localScale=new Vector3(xx,xx,1); reok=true;
			} else tmp-=dt0_scale1;
		}
		if(!reok) {
			if(tmp<dt1_stay) { 
				transform.localScale=new Vector3(1,1,1); reok=true;
			} else tmp-=dt1_stay;
		}
		if(!reok) {
			if(tmp<dt2_hide0) { xx=tmp/dt2_hide0;
				lv_l.SetColor(new Color(1,1,1, 1-xx));
				lvt_l.SetColor(new Color(1,1,1, 1-xx));
				reok=true;
			} else tmp-=dt2_hide0;
		}
		if(!reok) {
			// Clears the static handle before destroying so create does not try to destroy it
			// again.
			w=null;
			Destroy(gameObject);
		}
	}
}
