/*
 * Attached to an existing object, it waits lt seconds, then shrinks the object's x and y scale
 * linearly to zero over st seconds and destroys it.
 */
using UnityEngine;
using System;
[Serializable]
public class fall_szero : MonoBehaviour {
    public float lt;
    public float st;
    public float st0;
    public Vector2 ssz;
    public static fall_szero create_at(GameObject _go, float _lt, float _st) {
        fall_szero fsz = _go.AddComponent(typeof(fall_szero)) as fall_szero;
        fsz.lt = _lt;
        fsz.st = _st;
        fsz.st0 = _st;
        fsz.ssz = _go.transform.localScale;
        return fsz;
    }
    public virtual void Update () {
        float dlt = Time.deltaTime;
        if (lt > 0)
            lt -= dlt;
        else {
            st -= dlt;
            if (st > 0) {
                // ss falls from 1 to 0. With st0 = 0.5, 0.25 s into the shrink the scale is half
                // of ssz.
                float ss = st / st0;
                transform.localScale = new Vector3(ssz.x * ss, ssz.y * ss, 1);
            } else Destroy(gameObject);
        }
    }
}
