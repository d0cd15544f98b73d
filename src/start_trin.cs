/*
 * Drives a background jujube_body that, after a random wait, is launched from below under physics,
 * faces along its velocity, and is parked at (-555, -555) once it falls below y = -20.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class start_trin:MonoBehaviour {
	public jujube_body jbody;
	public Rigidbody rbody;
	public int anm_cnd;
	public float jmp_tm;
	public start_trin (){
	}
	
	public static  start_trin create(Transform _par) {
		GameObject go = new GameObject();
		go.name = "trintakle_start";
		go.transform.parent = _par;
		go.transform.position = new Vector3(- 555, - 555, 0);
		start_trin _st = go.AddComponent(typeof(start_trin)) as start_trin;
		_st.init();
		return _st;
	}
	
	public virtual void init() {
		rbody = gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
		rbody.isKinematic = true;
		rbody.mass = 1.3f;
		jbody = jujube_body.create(null);
		jbody.transform.parent = transform;
		jbody.transform.localPosition = new Vector3(0, 0, 0);
		jbody.SetLayer(12);
		jbody.c_pose = j_pose.p_free;
		jbody.prigid = rigidbody;
		// Negative jmp_tm is a wait, so the first launch comes after 1–3 s.
		jmp_tm = - 1 - UnityEngine.Random.value*2;
	}
	
	public virtual void Update() {
		float dt = Time.deltaTime;
		Vector2 v = new Vector2(0,0);
		Vector3 pos = transform.position;
		if(rbody.isKinematic) {
			jmp_tm += dt;
			if(jmp_tm > 0) {
				rbody.isKinematic = false;
				bool f = UnityEngine.Random.value < 0.5f;
				// Launch x in [-8, 8] at y = -18 and depth -8 or -20, with up to 4 sideways and
				// 7–24 upward speed.
				transform.position = new Vector3((1 - UnityEngine.Random.value*2)*8, - 18, !f ? -8 : -20);
				float sx = (1 - UnityEngine.Random.value*2)*4;
				float sy = 7 + UnityEngine.Random.value*17;
				rbody.velocity = new Vector3(sx, sy, 0);
				jbody.flightform = (int)(UnityEngine.Random.value*2);
			}
		} else {
			v = rbody.velocity;
			// Angle is measured from straight up, so the body's up axis follows its velocity.
			float a = Mathf.Atan2(-v.x, v.y)*180/3.141593f;
			jbody.transform.eulerAngles = new Vector3(0, 0, a);
			if(pos.y < - 20) {
				transform.position = new Vector3(- 555, - 555, 0);
				jmp_tm = - 0.5f - UnityEngine.Random.value*1.2f;
				rbody.isKinematic = true;
			}
		}
		float tr = v.magnitude;
		float sin_curr = 0;
		float sin_a = jbody.trtrace.time;
		// Trail target is (speed - 4)*0.36 clamped to [0, 1.3], so speed 7 gives 1.08;
		// trtrace.time grows toward it at 1 per second and shrinks at 2, with a 0.01 dead band.
		// While parked v stays zero, so the trail shrinks away.
		tr = (tr - 4)*0.36f;
		if(tr < 0) {
			tr = 0;
		} else if(tr > 1.3f) {
			tr = 1.3f;
		}
		if(sin_a < tr - 0.01f) {
			sin_curr = 1;
		} else if(sin_a > tr + 0.01f) {
			sin_curr = - 2;
		}
		jbody.trtrace.time = sin_a + sin_curr*dt;
		jbody.explore();
	}
	
}
