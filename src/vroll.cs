/// <summary>
/// Makes val wander smoothly: each segment lasts a random time between v_mnt and v_mxt and eases
/// v_p toward v_p + v_k. The caller advances it with step(dt).
/// </summary>
[System.Serializable]
public class vroll
{
    public float v_dt = 0;
    public float v_t = 0;
    public float v_mnt;
    public float v_mxt;
    public float v_p = 0;
    public float v_k = 0;
    public float v_mdk = 0.2f;
    public float val;
    public vroll(float mnt, float mxt) {
        v_mnt = mnt;
        v_mxt = mxt;
        v_p = (1f - UnityEngine.Random.value * 2);
        v_k = 0;
        v_t = 0;
        v_dt = 0;
        // Because v_t is still 0, step(0) starts the first segment at once; the random v_dt then
        // offsets its phase.
        step(0);
        v_dt = UnityEngine.Random.value * v_t;
    }
    
    public virtual void step(float dt) {
        v_dt = v_dt + dt;
        if (v_dt >= v_t) {
            v_dt = 0;
            v_p = v_p + v_k;
            v_t = v_mnt + UnityEngine.Random.value * (v_mxt - v_mnt);
            v_k = (v_mdk + UnityEngine.Random.value * (1f - v_mdk)) * ((v_p <= 0) ? 1 : (-1));
        }
        // The sine term eases from 0 at the segment start to 1 at its end, so val glides from 0.5
        // + v_p / 2 to 0.5 + (v_p + v_k) / 2.
        this.val = 0.5f + (v_p + ((UnityEngine.Mathf.Sin(((v_dt / v_t - 0.5f) * UnityEngine.Mathf.PI)) * 0.5f) + 0.5f) * v_k) * 0.5f;
    }
}
