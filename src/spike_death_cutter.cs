/*
 * Spawns a spinning barrier sprite that sweeps across the view along a half ellipse for ltm0
 * seconds, then destroys itself. Each position is an offset from the camera, scaled by
 * camcontrol.r_cscl so the sweep follows the camera. A nonzero hp mirrors the path through the
 * camera centre.
 */
using UnityEngine;

[System.Serializable]
public class spike_death_cutter : MonoBehaviour {

  public float ltm;
  public float ltm0;
  public int hps;
  
  public atlas atl;
  
  public static spike_death_cutter create(int hp, float lt0) {
    GameObject pwr = new GameObject();
    pwr.name = "spike_death_cutter";
    pwr.transform.parent = entity.amb_onlevel.transform;
    // Parked far away until the first Update places it.
    pwr.transform.position = new Vector3(-555,-555,0);
    var em = pwr.AddComponent(typeof(spike_death_cutter)) as spike_death_cutter;
    em.atl = atlas.create_single(pwr.transform, texpack.tu_byname("barrier"));
    em.hps = hp;
    em.ltm = 0;
    em.ltm0 = lt0;
    
    return em;
  }

  public void Update() { // анимация вращения
    var scm = (Vector2) camcontrol.gcam.transform.position;
    var cscl = camcontrol.r_cscl;
    var i1 = ltm / ltm0;
	var yp = -14.0f;
	var rx = 12.0f;
	var ry = 0.5f;
	// fy goes from 0 to π over the lifetime, one half of the ellipse.
	var fy = Mathf.PI*i1;
	// Example: i1 0 gives (12, −14), i1 0.5 gives (0, −8), i1 1 gives (−12, −14).
	var ov = new Vector2(Mathf.Cos(fy) * rx, (yp) + Mathf.Sin(fy)*ry*rx);
	// Mirroring turns the start point (12, −14) into (−12, 14), so the sweep runs over the top
	// instead.
	if (hps != 0) ov = new Vector2(-ov.x, -ov.y);
	transform.position = new Vector3(scm.x + ov.x*cscl, scm.y + ov.y*cscl, -4.2f);
	// Spins at 310 degrees per second of lifetime.
	transform.eulerAngles = new Vector3(0,0,ltm*310);

	ltm+=Time.deltaTime;
	if (ltm >= ltm0) Destroy(gameObject);

  }

}
