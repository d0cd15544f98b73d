/*
 * Spins an object about z at rvel degrees per second and pulses its scale around the size it had
 * at Start, by up to shei of that size; a zero speed turns either effect off.
 */
using UnityEngine;

[System.Serializable]
public class rotator : MonoBehaviour {
	public float rvel=1;
	public float svel,shei;
	public Vector3 osz;
	public float sz_tm;

	public virtual void Start() { osz=transform.localScale; }
	public virtual void Update() {
		float dt=Time.deltaTime;
		if(dt==0) dt=world.stat_dt*0.3f;
		if(rvel!=0) {
			float rot=transform.eulerAngles.z;
			rot+=dt*rvel;
			transform.eulerAngles=new Vector3(0,0,rot);
		}
		if(svel!=0) {
			sz_tm+=dt*svel;
			float tm=1+Mathf.Sin(sz_tm)*shei;
			transform.localScale=osz*tm;
		}
	}
}
