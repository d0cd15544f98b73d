/// <summary>
/// Shows an effect quad from the "objs/zoomshine_round" prefab that follows the camera each frame,
/// sitting at z = -4. Its scale is l_sm times camcontrol.r_cscl, plus an extra pulse while a
/// lifetime is set. When is_kolbasa is set, the quad gets a random rotation every frame. create
/// parents the object to the level, picks a texture by type and starts at the largest scale.
/// </summary>
[System.Serializable]
public class zoomshine : UnityEngine.MonoBehaviour
{
    [System.NonSerialized]
    public static zoomshine w = null;
    [System.NonSerialized]
    public static float mn_scl = 0.84f;
    [System.NonSerialized]
    public static float mx_scl = 2.7f;
    public int type = 0;
    public float l_sm;
    public float l_dh = 0;
    public float lt = 0;
    public float lt0 = 0;
    public bool is_kolbasa = false;
    
    public static zoomshine create(int tpe) {
        UnityEngine.GameObject _go = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("objs/zoomshine_round"));
        _go.transform.parent = entity.amb_onlevel.transform;
        zoomshine _me = (zoomshine) _go.GetComponent(typeof(zoomshine));
        _me.l_dh = 0;
        _me.type = tpe;
        _me.SetScale(0);
        // Called directly so that position and scale are right before the first frame.
        _me.Update();
        if (tpe == 1) {
            _me.renderer.material.mainTexture = (UnityEngine.Texture2D) UnityEngine.Resources.Load("tex/ambient/gum_effect_zoom_cut", typeof(UnityEngine.Texture2D));
        }
        else if (tpe == 2) {
            _me.renderer.material.mainTexture = (UnityEngine.Texture2D) UnityEngine.Resources.Load("tex/ambient/gum_effect_zoom_el", typeof(UnityEngine.Texture2D));
        }
        _me.is_kolbasa = true;
        return _me;
    }
    
    public virtual void SetScale(float sh) {
        if (sh > 1) {
            sh = 1;
        }
        if (sh < 0) {
            sh = 0;
        }
        // Maps sh from 0..1 down from mx_scl to mn_scl. Example: sh = 0.5 gives 0.84 + 1.86 * 0.5
        // = 1.77.
        l_sm = mn_scl + (((mx_scl - mn_scl)) * (1f - sh));
    }
    
    public virtual void SetRotation(float rt) {
        this.transform.eulerAngles = new UnityEngine.Vector3(180, 0, rt);
    }
    
    public virtual void SetColor(UnityEngine.Color clr) {
        this.renderer.material.color = clr;
    }
    
    public virtual void SetLifetime(float tm) {
        lt = 0;
        // With lt0 left at 0, Update never destroys the object and adds no pulse.
        lt0 = tm;
    }
    
    public virtual void Update() {
        UnityEngine.Vector2 _cp = camcontrol.gcam.transform.position;
        this.transform.position = new UnityEngine.Vector3(_cp.x, _cp.y, -4);
        if (is_kolbasa) {
            SetRotation(UnityEngine.Random.value * 360.0f);
        }
        float off_scl = 0;
        if (lt0 > 0) {
            lt = lt + UnityEngine.Time.deltaTime;
            if (lt > lt0) {
                // Destruction takes effect after this frame, so the rest of Update still runs.
                UnityEngine.Object.Destroy(this.gameObject);
            }
            // Offset falls from l_sm - mn_scl at the start to 0 halfway through the lifetime, then
            // grows back to the same value at the end.
            off_scl = (l_sm - mn_scl) * (UnityEngine.Mathf.Abs(lt0 - lt * 2f) / lt0);
        }
        float cur_scl = ((l_sm + off_scl)) * camcontrol.r_cscl;
        this.transform.localScale = new UnityEngine.Vector3(cur_scl, cur_scl, 1);
    }
}
