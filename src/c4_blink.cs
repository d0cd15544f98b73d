/*
 * Spawns a short-lived sprite under a parent. Over its lifetime the sprite grows from nothing and
 * shrinks back while spinning, then the object destroys itself.
 */
using UnityEngine;
using System;
[Serializable]
public class c4_blink : MonoBehaviour {
    public atlas alb;
    public float lt;
    [NonSerialized]
    public static float lft0 = 0.9f;
    public static c4_blink create(Transform _par, Vector3 _lpos) {
        GameObject go = new GameObject();
        go.name = "c4_blink";
        go.transform.parent = _par;
        go.transform.localPosition = _lpos;
        c4_blink elb = go.AddComponent(typeof(c4_blink)) as c4_blink;
        elb.init();
        return elb;
    }
    public virtual void init() {
        lt = lft0;
        alb = atlas.create(transform, new Vector3(0, 0, 0), Resources.Load("tex/objects/binger", typeof(Texture2D)) as Texture2D, 1);
        alb.make_fullatlas();
        alb.transform.localScale = new Vector3(0, 0, 1);
        alb.transform.eulerAngles = new Vector3(0, 0, lt * 360);
    }
    public virtual void Update() {
        float dlt = Time.deltaTime;
        lt -= dlt;
        // Half a sine over the lifetime. Scale is 0 at lt = lft0 = 0.9, peaks at 0.24 when lt =
        // 0.45, and returns to 0 as lt reaches 0.
        float st = Mathf.Sin(lt / lft0 * Mathf.PI) * 0.24f;
        alb.transform.localScale = new Vector3(st, st, 1);
        alb.transform.eulerAngles = new Vector3(0, 0, lt * 360);
        if (lt < 0)  Destroy(gameObject);
    }
}
