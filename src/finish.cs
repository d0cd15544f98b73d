/*
 * Goal house: when the creature comes within 2.2 units, take hands the house to the creature,
 * plays the final sound and switches the sprite frame. In normal mode it then fades the creature
 * and schedules the level end; in help mode it notifies the helper.
 */
using System;
using UnityEngine;
using System.Xml;
[Serializable]
public class finish : entity
{
    /// <summary>
    /// The finish most recently initialized; init sets it.
    /// </summary>
    public static finish w;
    public bool is_ready;
    public bool is_topct;
    public bool is_shft;
    public float d_sin;
    public atlas atl;
    public Vector2 sp_top_dir;
    public float fading_tm;
    public float t_flyoff;
    public override entity init(XmlAttributeCollection ac)
    {
        transform.position = world.v3accurate(new Vector3(ps.x, ps.y, 1));
        if (!is_helpmode)
        {
            // Normal mode shows the house with three blessk children; help mode shows a training
            // sprite with the colorized shader.
            atl = atlas.create_single(transform, texpack.tu_byname("house"), 	new Vector2(1, 2), new Vector2(0.545f, 0.385f));
            blessk.create(atl.transform, new Vector3(-2.15f, 1.23f, -0.1f));
            blessk.create(atl.transform, new Vector3(-0.89f, 2.72f, -0.1f));
            blessk.create(atl.transform, new Vector3(1.59f, 1.4f, -0.1f));
        }
        else
        {
            atl = atlas.create_single(transform, texpack.tu_byname("house_training"), new Vector2(2, 1), new Vector2(0.5f, 0.5f));
            atl.SetColorizedShader();
        }
        fading_tm = 0;
        is_ready = true;
        is_topct = true;
        d_sin = 0;
        w = this;
        return this;
    }
    public virtual void Update()
    {
        float dt = Time.deltaTime;
        // Counts down 0.5 s after take and fades the creature at twice the remaining time, down
        // to 0.
        if (fading_tm > 0)
        {
            fading_tm -= dt;
            if (fading_tm < 0) fading_tm = 0;
            trintakle.w.make_fading(fading_tm * 2);
        }
        // take sets is_ready to false, so the take happens once.
        if (is_ready && trintakle.w.is_available)
        {
            Vector2 tpos = trintakle.w.transform.position;
            Vector2 fpos = transform.position;
            if ((tpos - fpos).magnitude <= 2.2f)
            {
                take();
            }
        }
    }
    public virtual void take()
    {
        print("finish take");
        trintakle.w.make_take(this);
        if (!world.w.is_helpmode)
        {
            fading_tm = 0.5f;
            // The level end is scheduled after the same 0.5 s that the fade takes.
            world.w.make_final_after(fading_tm);
        }
        else help_sym.finish();
        is_ready = false;
        atl.SetCadr(1);
        sounds.play(snd.sfinal);
    }
    /// <summary>
    /// Changes only the alpha; the tint stays white.
    /// </summary>
    public override void make_a(float aa)
    {
        atl.renderer.material.color = new Color(1, 1, 1, aa);
    }
}
