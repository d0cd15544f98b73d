using UnityEngine;

// The final clip: on the results of a room's last level (the free sequence's last for room -1) stars
// shower over the results screen for clip_final.tm0 seconds.
[System.Serializable]
public class clip_final : MonoBehaviour
{
	[System.NonSerialized] public static clip_final w;
	[System.NonSerialized] public static float tm0 = 3;
	public float tm, st_tm;
	
	public static void create() {
		int lst = (world.w.room==-1? world.max_freelevel : world.max_level)-1;
		if(w || world.w.level!=lst) return;
		GameObject go = new GameObject();
		go.name = "clip_final";
		go.transform.parent = control.w.gui_place;
		go.transform.localPosition = new Vector3(0,0,0);
		w = go.AddComponent(typeof(clip_final)) as clip_final;
		w.tm = tm0;
		print("start clip_final");
	}
	
	public static void clear() {
		if(w) Destroy(w.gameObject);
		w = null;
	}
	
	public virtual void Update() {
		float dt = Time.deltaTime/world.game_timescale;
		tm -= dt;
		st_tm -= dt;
		if(st_tm<=0) {	// новая вспышка звезд
			st_tm = 0.25f;
			particl_mstars.create(new Vector2((Random.value-0.5f)*16*world.y2xk, (Random.value-0.5f)*20/world.xscl));
		}
		if(tm<=0) {
			print("finish clip_final");
			clear();
		}
	}
}
