/*
 * Animates a final body made in init. It falls with growing speed to a floor at y = -5.6, bounces
 * once and stops on the second contact. Meanwhile it turns toward a target angle and steers
 * trtrace.time from its speed. anm_cnd steps 0, 1, 2 at each floor contact.
 */
using System;
using UnityEngine;


[Serializable]
public class fin_trin : MonoBehaviour {
    public jujube_body jbody;
    public float ju_ovel;
    public int anm_cnd; // 0 - begin, 1 - stop, 2 - pg trs
    public static fin_trin create(Transform _par, Vector3 _spos)
    {
        GameObject go = new GameObject();
        go.name                = "trintakle_final";
        go.transform.parent    = _par;
        go.transform.position  = _spos;
        fin_trin ef = go.AddComponent(typeof(fin_trin)) as fin_trin;
        ef.init();
        return ef;
    }
    public virtual void init() 
    {
        jbody = jujube_body.create(null);
        jbody.transform.parent = transform;
        jbody.transform.localPosition = new Vector3(0, 0, 0);
        jbody.SetLayer(12);
        anm_cnd = 0;
    }
    public virtual void Update()
    {
        float dlt = Time.deltaTime;
        Vector3 p;
        if(anm_cnd == 0 || anm_cnd == 1) {
            p = jbody.transform.position;
            if(p.y > -10) {
                p.y -= ju_ovel * dlt;
                // ju_ovel is the downward speed, growing by 11.2 per second.
                ju_ovel += dlt * 11.2f;
                if(p.y <= -5.6f) {
                    p.y = -5.6f;
                    if(anm_cnd == 0) {
                        // The first contact sends the body back up at 30% of impact speed, so 8
                        // becomes -2.4. The second contact stops it.
                        ju_ovel = -ju_ovel * 0.3f;
                        afterlevel.is_active = true;
                        jbody.make_bubble(0.3f, 18, 1.1f);
                    } else {
                        ju_ovel = 0;
                        jbody.make_bubble(0.07f, 22, 0.7f);
                    }
                    ++anm_cnd;
                }
                jbody.transform.position = p;
            }
        }
        if(anm_cnd < 3) {
            float tdsp = 0;
            float lt      = jbody.trtrace.time;
            float ltt     = ju_ovel;
            // Speed 4 maps to 0, speed 6 to 0.72, and the value is capped at 1.3 from speed ≈ 7.6.
            ltt = (ltt - 4) * 0.36f;
            if(ltt < 0) ltt = 0;
            else if(ltt > 1.3f) ltt = 1.3f;
            // The value moves toward its target at 1 per second upward and 2 per second downward,
            // with a 0.01 dead band.
            if(lt < ltt - 0.01f) tdsp = 1; else if(lt > ltt + 0.01f) tdsp = -2;
            jbody.trtrace.time = lt + tdsp * dlt;
        }
        float rplan    = 360 * 1.5f;
        // The body faces 180° during the first fall, then turns to 0 at up to 540° per second.
        float rtar = anm_cnd != 0 ? 0 : 180;
        float r = jbody.transform.eulerAngles.z;
        // Brings r within 180° of the target so the body turns the short way.
        for(; r < rtar - 180; r += 360);
        for(; r > rtar + 180; r -= 360);
        if(r < rtar) {
            r += dlt * rplan;
            if(r > rtar) r = rtar;
        } else if(r > rtar) {
            r -= dlt * rplan;
            if(r < rtar) r = rtar;
        }
        jbody.transform.eulerAngles = new Vector3(0, 0, r);
        jbody.explore();
    }
}
