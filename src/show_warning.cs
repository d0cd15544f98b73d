/*
 * Shows a warning marker at a world point: a prefab with a skull that pulses and an arrow that
 * bobs outward along a given angle. The marker removes itself after lifetime0 seconds.
 */
using UnityEngine;

[System.Serializable]
public class show_warning : MonoBehaviour {
 [System.NonSerialized]
 static public float lifetime0 = 5.0f;
 [System.NonSerialized]
 static public float fadetime0 = 0.7f;

 public Transform al_scull;
 public Transform al_arrow;
 public float tm;
 public float rot;

  static public show_warning create(Vector2 tpn, float trt) {
    GameObject plr = (GameObject) Instantiate(Resources.Load("objs/show_warning"));
    plr.transform.parent = entity.amb_onlevel.transform;
    plr.transform.position = tpn;
    show_warning em = plr.GetComponent(typeof(show_warning)) as show_warning;
    // rot is kept in radians for the cos/sin offset in Update, while the arrow's z rotation uses
    // degrees minus 90.
    em.rot = trt * Mathf.PI/180;
    em.al_arrow.eulerAngles = new Vector3(0,0,trt-90);
    // Calling Update here sets scale and arrow position before the first frame renders; this also
    // adds one deltaTime to tm.
    em.Update();
    return em;
  }

  public void Update() { // логика состояния интерфейса 
    tm += Time.deltaTime;
    // The skull's scale swings between 0.93 and 1.07.
    float scl = 1.0f+Mathf.Sin(tm*7.5f)*0.07f;
    al_scull.localScale = new Vector3(scl,scl,1);
    
    // The arrow's distance from the centre swings between 1.8 and 2.2 units.
    float rpo = 1.8f + Mathf.Abs(Mathf.Sin(tm*4.2f))*0.4f;
    var po = new Vector2(Mathf.Cos(rot),Mathf.Sin(rot))*rpo;
    
    al_arrow.localPosition = po;
    
    if (tm > lifetime0) Destroy(gameObject);
  }

}
