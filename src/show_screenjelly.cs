/*
 * Builds a full-screen GUI overlay under control.w.gui_place from four edge atlases and one bottom
 * atlas, and keeps the live instance in the static w. create makes the object and calls init,
 * which loads the textures and zeroes the timers and the static routing ids id_from and id_to, so
 * those ids must be set after create. Update runs a rise-and-fall timer of two tm_updown spans.
 * send_operation routes an operation code by id_to.
 */
using UnityEngine;

[System.Serializable]
public class show_screenjelly : MonoBehaviour {
[System.NonSerialized]
static public show_screenjelly w;
 [System.NonSerialized]
 static public int id_from = 0;
  [System.NonSerialized]
  static public int id_to = 0;

  public atlas[] al_top;
  public atlas al_bottom;
  public int c_cr;
  public float tm;
  public int c_phase;

  [System.NonSerialized]
  static public float tm_updown = 0.4f;

  /// <summary>
  /// Parents the object to the GUI root at local origin before init, so the atlases created in init
  /// end up under the GUI root.
  /// </summary>
  static public void create() 
  {
	var td = new GameObject();
    td.name = "show_screenjelly";
    td.transform.parent = control.w.gui_place; // от родительского объекта ставим привязку к родителю
    td.transform.localPosition = new Vector3(0,0,0);
    w = td.AddComponent(typeof(show_screenjelly)) as show_screenjelly;
    w.init();
  }


  static public void delete() 
  {
    // w is cleared even when no instance exists, so delete can be called repeatedly.
    if (w) Destroy(w.gameObject);
	w = null;
  }

  public void init() 
  {
    c_cr = 0;
    tm = 0;
    c_phase = 0;
    // Resets the static ids shared with send_operation, so any routing set before create is lost.
    id_from = 0;
    id_to = 0;
    var ec = 4;
    al_top = new atlas[ec];
    for (var en = 0; en < ec; en++) {
      // Loads edge_final_1 through edge_final_4 (en+1 for en 0..3).
      al_top[en] = atlas.create(transform, new Vector3(0,0,0), Resources.Load("tex/ambient/edge_final_" +(en+1),typeof(Texture2D)) as Texture2D, 1);
      al_top[en].make_fullatlas();
      // Anchor (0.5, 0) places each sprite by its bottom centre, as for al_bottom below.
      al_top[en].SetAnchor(new Vector2(0.5f,0));
    }
    al_bottom = atlas.create(transform, new Vector3(0,0,0), Resources.Load("tex/ambient/green_final",typeof(Texture2D)) as Texture2D, 1);
    al_bottom.make_fullatlas();
    al_bottom.SetAnchor(new Vector2(0.5f,0));
  }

  public void Update() { // логика состояния интерфейса
	// Dividing by world.game_timescale makes tm run faster when that scale is below 1: at 0.5,
	// each frame adds twice Time.deltaTime.
	float dt = Time.deltaTime / world.game_timescale;
      tm += dt;
    // After 2 × 0.4 = 0.8 s the cycle is over and Update returns at once every frame.
    bool isupdown = tm <= tm_updown * 2;
      if (!isupdown) return;
    bool ispeak = tm <= tm_updown;
      // c_phase goes from 0 to 1 once, as soon as tm passes the 0.4 s peak.
      if (!ispeak && c_phase == 0) c_phase = 1;
    // Example: tm 0 gives 1, tm 0.4 gives 0, tm 0.8 gives 1 again.
    float tscale = Mathf.Abs(1 - tm / tm_updown); // от 1 до 0 и опять до 1
  }


  public void  send_operation(int _op) { // выполнение операции с фонового ИФ
    switch (id_from) {
      case 0: break;
      case 1: break;
      case 2: break;
    }
    // id_to 0 drops the operation; 1 passes it to afterlevel.operate.
    switch (id_to) {
      case 0: return;
      case 1: afterlevel.operate(_op); break;
      case 2: break;
    }
  }
}
