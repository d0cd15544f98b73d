/*
 * Draws two holders 2 * sz.x apart, with two crossing electric bolts between their holes and glows
 * on the holes. init_graph places and sizes everything from hnd, then calls Update once. Update
 * shows the bolts and glows, flickers them and animates them while hnd.ltm is below hnd.t_on. It
 * greys the holders out while hnd is not ready. is_on stores the last applied state, so renderers
 * are toggled only on a change.
 */
using UnityEngine;
using System;
[Serializable]
public class elcity_gr_elc : elcity_graph {
    public Transform tr_hold_0;
    public atlas tr_hold_0gr;
    public Transform tr_glow_00;
    public Transform tr_glow_01;

    public Transform tr_hold_1;
    public atlas tr_hold_1gr;
    public Transform tr_glow_10;
    public Transform tr_glow_11;

    public Transform tr_elc_0;
    public Transform tr_elc_1;
    public atlas tr_elc_0atl;
    public atlas tr_elc_1atl;

    /// <summary>
    /// Offsets of the upper and lower holes from a holder's origin; the glows are placed there.
    /// </summary>
    public Vector2 hole_a_sh;
    public Vector2 hole_b_sh;

    public float h0x;
    public float h1x;
    public float line_h;

    public Vector4[] elp;
    public int elp_cnt;
    public Vector2[] m_vcn;
    public int[] m_trn;
    
    public Vector2[] f_vcn;
    public int[] f_trn;
    [NonSerialized]
    public static float fader_tm0 = 0.7f;
    public Vector2 gl_scl;
    public float el_sin;
    public float el_tm;
    public float fader_tm;
    public float ssv_y_t;
    public override void init_graph() {
        float sh       = hnd.elc_sh;
        Vector2 sz = hnd.sz;
        float wscl = world.g_wscl();
        float escl = entity.gscl;
        // The holders sit sz.x to either side of the centre sh * sz.x.
        h0x = sh * sz.x - sz.x;
        h1x = sh * sz.x + sz.x;
        tr_hold_0.localPosition = new Vector3(h0x, 0, 0.4f);
        tr_hold_1.localPosition = new Vector3(h1x, 0, 0.4f);
        tr_elc_0atl.transform.localPosition = new Vector3(sh * sz.x, 0.09f, 0.7f);
        tr_elc_1atl.transform.localPosition = new Vector3(sh * sz.x, 0.09f, 0.6f);
        // Together with the doubling below, the glows end at 0.5 * entity.gscl.
        Vector3 gscl = new Vector3(0.25f * escl, 0.25f * escl, 1);
        tr_hold_1gr.transform.eulerAngles = new Vector3(0, 0, 180);
        float mg = 2.0f;
        tr_glow_00.localScale = gscl * mg;
        tr_glow_01.localScale = gscl * mg;
        tr_glow_10.localScale = gscl * mg;
        tr_glow_11.localScale = gscl * mg;
        Vector2 hs = (tr_hold_1gr.gameObject.GetComponent(typeof(atlas)) as atlas).asize;
        float yh = 0.27586207f * hs.y;
        hole_a_sh = new Vector2(0, yh);
        hole_b_sh = new Vector2(0, -yh);
        // Only 496/512 of the bolt sprite's width counts as usable length.
        float win = (tr_elc_0.gameObject.GetComponent(typeof(atlas)) as atlas).asize.x * (512f - 16) / 512;
        float lw;
        // Each bolt spans from one holder's upper hole to the other's lower hole, 2 * sqrt(sz.x² +
        // yh²) long. With sz.x = 3 and yh = 0.4 that is about 6.05, tilted atan2(0.4, 3) ≈ 7.6°.
        lw = Mathf.Sqrt(sz.x * sz.x + yh * yh) * 2 / win;
        float ia = Mathf.Atan2(yh, sz.x) * 180 / Mathf.PI;
        tr_elc_0.localScale    = new Vector3(lw, 0.2f * escl, 1);
        tr_elc_1.localScale    = new Vector3(lw, 0.2f * escl, 1);
        tr_elc_0.eulerAngles = new Vector3(0, 0, ia);
        tr_elc_1.eulerAngles = new Vector3(0, 0, -ia);
        elp_cnt = 11;
        // With elp_cnt = 11, m_vcn gets 28 entries and m_trn 78. The f arrays get doubled counts,
        // 40 and 108.
        int m_vcn_cnt = 6 + elp_cnt * 2;
        int m_trn_cnt = (6 + (elp_cnt - 1) * 2) * 3;
        m_vcn = new Vector2[m_vcn_cnt];
        m_trn = new int[m_trn_cnt];
        int f_vcn_cnt = 2 + (4 + (elp_cnt - 4 - 2)) * 2;
        int f_trn_cnt = (f_vcn_cnt - 2) * 3;
        f_vcn = new Vector2[f_vcn_cnt * 2];
        f_trn = new int[f_trn_cnt * 2];
        tr_glow_00.localPosition = new Vector3(hole_a_sh.x, hole_a_sh.y, 999);
        tr_glow_01.localPosition = new Vector3(hole_b_sh.x, hole_b_sh.y, 999);
        tr_glow_10.localPosition = new Vector3(hole_a_sh.x, hole_a_sh.y, 999);
        tr_glow_11.localPosition = new Vector3(hole_b_sh.x, hole_b_sh.y, 999);
        // Destroy is deferred to the end of the frame, so gl_scl below can still read tr_glow_00.
        if (hnd.is_helpmode) {
            Destroy(tr_glow_00.gameObject);
            Destroy(tr_glow_01.gameObject);
            Destroy(tr_glow_10.gameObject);
            Destroy(tr_glow_11.gameObject);
        }
        gl_scl = tr_glow_00.localScale;
        fader_tm = fader_tm0;
        // Applies the state for the first frame at once, unless deltaTime is 0.
        Update();
    }
    public virtual void Update() {
        float dlt = Time.deltaTime;
        // A zero delta, as when paused, skips every change.
        if (dlt == 0)
            return;
        if (hnd.ltm < hnd.t_on) {
            if (!is_on) {
                if(!hnd.is_helpmode) {
                    (tr_glow_00.GetComponent(typeof(MeshRenderer)) as MeshRenderer).enabled = true;
                    (tr_glow_01.GetComponent(typeof(MeshRenderer)) as MeshRenderer).enabled = true;
                    (tr_glow_10.GetComponent(typeof(MeshRenderer)) as MeshRenderer).enabled = true;
                    (tr_glow_11.GetComponent(typeof(MeshRenderer)) as MeshRenderer).enabled = true;
                    tr_elc_0atl.SetVisible(true);
                    tr_elc_1atl.SetVisible(true);
                }
                is_on = true;
            }
            if(!hnd.is_helpmode) {
                // Each glow independently shows (z = -0.2) or is pushed away (z = 999) with even
                // odds every frame.
                tr_glow_00.localPosition = new Vector3(hole_a_sh.x, hole_a_sh.y, UnityEngine.Random.value >= 0.5f ? 999f : -0.2f);
                tr_glow_01.localPosition = new Vector3(hole_b_sh.x, hole_b_sh.y, UnityEngine.Random.value >= 0.5f ? 999f : -0.2f);
                tr_glow_10.localPosition = new Vector3(hole_a_sh.x, hole_a_sh.y, UnityEngine.Random.value >= 0.5f ? 999f : -0.2f);
                tr_glow_11.localPosition = new Vector3(hole_b_sh.x, hole_b_sh.y, UnityEngine.Random.value >= 0.5f ? 999f : -0.2f);
            }
            el_tm += dlt;
            // Subtracting keeps the remainder, so the bolt frames advance at most once per
            // rendered frame.
            if (el_tm > 0.05f) {
                el_tm -= 0.05f;
                // Adding 1 plus up to 9 and wrapping almost always picks another frame. For
                // example, frame 7 with value 0.5 gives (int)12.5 % 10 = 2. The second bolt
                // derives from the first bolt's new frame, so the two differ.
                tr_elc_0atl.SetCadr((int)(tr_elc_0atl.cadr_i + 1 + UnityEngine.Random.value * 9) % 10);
                tr_elc_1atl.SetCadr((int)(tr_elc_0atl.cadr_i + 1 + UnityEngine.Random.value * 9) % 10);
            }
        } else {
            if (is_on) {
                if(!hnd.is_helpmode) {
                    (tr_glow_00.GetComponent(typeof(MeshRenderer)) as MeshRenderer).enabled = false;
                    (tr_glow_01.GetComponent(typeof(MeshRenderer)) as MeshRenderer).enabled = false;
                    (tr_glow_10.GetComponent(typeof(MeshRenderer)) as MeshRenderer).enabled = false;
                    (tr_glow_11.GetComponent(typeof(MeshRenderer)) as MeshRenderer).enabled = false;
                    tr_elc_0atl.SetVisible(false);
                    tr_elc_1atl.SetVisible(false);
                }
                is_on = false;
            }
        }
        el_sin += 41.1f * dlt;
        Vector2 h0p = tr_hold_0.position;
        Vector2 h1p = tr_hold_1.position;
        Vector2 pc  = (h0p + h1p) * 0.5f;
        if(!hnd.is_ready && fader_tm > 0) {
            fader_tm -= dlt;
            if(fader_tm <= 0) fader_tm = 0;
            // The grey level runs from 1 to 0.2. At fader_tm = 0.35 it is 0.6. Once fader_tm
            // reaches 0, this branch stops and the grey stays.
            float cg = 0.2f + fader_tm / fader_tm0 * 0.8f;
            Color wc = new Color(cg, cg, cg, 1);
            tr_hold_0gr.SetColor(wc);
            tr_hold_1gr.SetColor(wc);
        } else if (hnd.is_ready && fader_tm < fader_tm0) {
            fader_tm = fader_tm0;
            tr_hold_0gr.SetColor(Color.white);
            tr_hold_1gr.SetColor(Color.white);
        }
    }
}
