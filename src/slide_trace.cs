/*
 * Draws the trail of a sliding finger as a ribbon mesh. Points go into a ring buffer of dotcnt0
 * slots. c_dt is the newest slot and d_cnt counts live points going back from it. ins_dot adds a
 * point only when it lies more than 0.4 units from the newest one. Each Update rebuilds the mesh
 * from the live points, newest first, then ages them and drops those past dot_life0.
 */
using UnityEngine;

// след скольжения пальца
[System.Serializable]
public class slide_trace : MonoBehaviour {

/// <summary>
/// Seconds each trail point lives after it is inserted.
/// </summary>
[System.NonSerialized]
static public float dot_life0 = 0.2f;

  public int dotcnt0;
  public Mesh tmesh;
  public Vector2[] dots;
  public float[] dlfs; 
  public int d_cnt; 
  public int c_dt; 

  /// <summary>
  /// dcnt sets the ring capacity; the object is put on layer 12.
  /// </summary>
  static public slide_trace create(int dcnt) {
     var go = new GameObject();
     go.transform.parent = entity.amb_onlevel.transform;
     go.transform.position = new Vector3(0,0,0);
     go.name = "slide_trace";
	 go.layer = 12;
     var ec = go.AddComponent(typeof(slide_trace)) as slide_trace;
     ec.dotcnt0 = dcnt;
     ec.init();
     return ec;
  }

  public void init() {
    dots = new Vector2[dotcnt0];
    dlfs = new float[dotcnt0];
    d_cnt = 0;
    c_dt = 0;
    var shd = Shader.Find("Added/VertOnly");
    var mrnd = gameObject.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
    mrnd.castShadows = false;
    mrnd.receiveShadows = false;
    mrnd.material = new Material(shd);

    tmesh = new Mesh();
    var mfilt = gameObject.AddComponent(typeof(MeshFilter)) as MeshFilter;
    mfilt.mesh = tmesh;
  }

  /// <summary>
  /// Only the count is reset; c_dt and the stored points remain, so the next ins_dot measures
  /// distance from the old head point.
  /// </summary>
  public void clear() {
    d_cnt = 0;
  }

  public void ins_dot(Vector2 dot) {
    // On a fresh trace dots[0] is (0,0), so a first point within 0.4 of the origin is not added.
    var vv = dots[c_dt] - dot;
    if (vv.x*vv.x+vv.y*vv.y > 0.16f) {
      // Example: with 8 slots and c_dt 7, the new point goes into slot 0.
      c_dt = (c_dt + 1) % dotcnt0;
      dots[c_dt] = dot;
      dlfs[c_dt] = dot_life0;
      // Once the buffer is full, each new point overwrites the oldest and the count stays at
      // dotcnt0.
      if (d_cnt < dotcnt0) d_cnt++;
    }
  }
  
  public void Update() {
    var dt = Time.deltaTime;
    // Empty arrays are kept when fewer than two points live, so the mesh below is cleared to
    // nothing.
    var mvrts = new Vector3[0];
    var suvs = new Vector2[0];
    var swclrs = new Color[0];
    var restris = new int[0];
    
    if (d_cnt > 1) {
      mvrts = new Vector3[d_cnt*2];
      suvs = new Vector2[d_cnt*2];
      swclrs = new Color[d_cnt*2];
      // Each of the d_cnt-1 segments is one quad, drawn as two triangles of three indices.
      restris = new int[(d_cnt-1)*3*2];
      var la = new float[d_cnt];
      var na = new float[d_cnt];
      
      for (var en = 0; en < d_cnt-1; en++) {
        // Slot of the en-th newest point; example: capacity 8, c_dt 1, en 3 gives (1-3+8)%8 = 6.
        var enc = (c_dt-en+dotcnt0-0) % dotcnt0;
        var enn = (c_dt-en-1+dotcnt0) % dotcnt0;
        var df = dots[enn] - dots[enc];
        // la[en] is the direction from point en toward the next older point.
        la[en] = Mathf.Atan2(df.y, df.x);
      }
      la[d_cnt-1] = la[d_cnt-2];
      for (var en = 1; en < d_cnt; en++) {
        // Each inner point takes logic.a_ler of its two neighbouring segment angles at 0.5, turned
        // by 90 degrees to get the ribbon's cross direction.
        na[en] = logic.a_ler(la[en-1], la[en], 0.5f) + 0.5f*Mathf.PI;
      }
      na[0] = na[1];  

      // dfs is the fill fraction from 0 to 1, so the maximum half-width runs from 0.13 (nearly
      // empty) to 0.31 (full).
      var dfs = (0.0f + d_cnt)/(0.0f + dotcnt0);
      
      for (var en = 0; en < d_cnt; en++) {
        var enc = (c_dt-en+dotcnt0-0) % dotcnt0;
        var rmus = 0.0f;
        // The head point (en 0) has width 0. The next point gets the full width, and width shrinks
        // toward the oldest point. Example with 5 points: en 3 gives (1 − sin(π/3)) ≈ 0.13 of the
        // full width.
        if (en != 0) rmus = (1.0f - Mathf.Sin((-1.0f+en)/(-1.0f+d_cnt)*Mathf.PI*0.5f)) * (0.13f + 0.18f*dfs);
        
        var ewf = en*2;
        var enm = (Vector3) dots[enc];
        var rx = na[en];
        var en3 = new Vector3(Mathf.Cos(rx),Mathf.Sin(rx),0)*rmus;
        Debug.DrawLine(enm, enm - en3*2.0f, Color.red);
        mvrts[ewf + 0] = enm - en3;
        mvrts[ewf + 1] = enm + en3;
        // UVs reuse the world-space vertex positions.
        suvs[ewf + 0] = enm - en3;
        suvs[ewf + 1] = enm + en3;
        swclrs[ewf + 0] = new Color(1,1,1,0.8f);
        swclrs[ewf + 1] = new Color(1,1,1,0.8f);
      }

      for (var en = 0; en < d_cnt-1; en++) {
        var db = en*2;
        var fc = en*6;
        // Vertices 2en and 2en+1 are the two edges at point en, so each quad joins them to 2en+2
        // and 2en+3.
        restris[fc + 0] = db;
        restris[fc + 1] = db+1;
        restris[fc + 2] = db+3;
        restris[fc + 3] = db;
        restris[fc + 4] = db+3;
        restris[fc + 5] = db+2;
      }
    }

    tmesh.Clear();
    tmesh.vertices = mvrts;
    tmesh.uv = suvs;
    tmesh.colors = swclrs;
    tmesh.triangles = restris;
    
    // Runs from oldest to newest; each expired point lowers d_cnt, trimming the trail from its old
    // end.
    for (var en = d_cnt-1; en > -1; en--) {
      var enc = (c_dt-en+dotcnt0) % dotcnt0;
      dlfs[enc] -= dt;
      if (dlfs[enc] <= 0) d_cnt--;
    }
  } 

}
