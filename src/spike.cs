/*
 * Rotating hazard: each frame it spins its sprite and breaks any tentacle whose points pass within
 * 0.3 of its centre. It kills the creature with death kind 1 once the creature comes within 1.5
 * units, after which is_ready stays false until restart_clean sets it again.
 */
using System;
using UnityEngine;
using System.Xml;
[Serializable]
public class spike : entity
{
    public atlas atl;
    public bool is_ready;
    public float cutpar_tm;
    public override entity init(XmlAttributeCollection ac)
    {
        transform.position = world.v3accurate(new Vector3(ps.x, ps.y, 1));
        is_danger = true;
        atl = atlas.create_single(transform, texpack.tu_byname("barrier"));
        cutpar_tm = 0;
        is_ready = true;

        sounds.inc_loop(l_snd.ls_spike_rotation);
        return this;
    }
    public virtual void Update()
    {
        float dt = Time.deltaTime;
        float hm = 0.3f;
        Vector3 vp = transform.position;
        float ag = atl.transform.eulerAngles.z;
        // Spins at 368 to 408 degrees per second, with the speed drawn anew every frame.
        ag += (368f + UnityEngine.Random.value * 40) * dt;
        atl.transform.eulerAngles = new Vector3(0, 0, ag);
        if (cutpar_tm > 0) cutpar_tm -= dt;

        for (int k=0;k< world.w.n_takles;k++)
            {
                jtakle jt = trintakle.w.takles[k];
                if (jt.cnp.Length > 2)
                {
                    if (logic.is_dot_inlines(vp, jt.cnp, hm))
                    {
						jt.tj_break();
						// Effects are throttled to one burst per 0.2 s; the tentacle breaks on
						// every frame regardless.
						if (cutpar_tm<=0)
						{
							particler.create(vp, 0, (int)(2 + UnityEngine.Random.value * 3), 5);
							cutpar_tm = 0.2f;
							zoomshine zsh = zoomshine.create(1);
							zsh.SetScale(0.8f);
							zsh.SetLifetime(0.15f);
						}
                    }
                }
            }
        if (is_ready && trintakle.w.is_available)
        {
            Vector2 rp0 = trintakle.w.transform.position;
            Vector2 rp1 = vp;
            Vector2 rp2 = rp0 - rp1;
            if (rp2.magnitude <= 1.5f) take();
        }
    }
    public virtual void take()
    {
        trintakle.w.make_death(1);
        is_ready = false;
    }
}
