/*
 * Electric barrier that endangers a level: init reads its placement, motion and timing from XML
 * attributes and attaches a graphic child. Update then moves it back and forth along m_vc, spins
 * it when elc_vel is set, and switches it on and off on a t_on/t_off cycle. While on, it cuts any
 * tentacle whose point chain crosses its bar and kills the creature if it stands inside the bar's
 * rectangle. With elc_once, touching it during an off phase calls make_off(true), which keeps it
 * off until make_off(false) restores the saved timings.
 */
using System;
using UnityEngine;
using System.Xml;
using System.Globalization;
[Serializable]
public class elcity : entity
{
    public bool is_ready = false;
    /// <summary>
    /// Phase clock of the on/off cycle; it runs from 0 to t_on + t_off, and the barrier is live
    /// while ltm is below t_on.
    /// </summary>
    public float ltm;
    /// <summary>
    /// 0 for a plain barrier, 3 for a spinning one; it picks the prefab, the sound loop, the cut
    /// effect and the death kind.
    /// </summary>
    public int kind;
    public elcity_graph gkind;
    /// <summary>
    /// Full travel offset from ps; Update adds m_vc scaled by a factor from 0 to 1.
    /// </summary>
    public Vector2 m_vc;
    public float m_t_mov;
    public float m_t_stp;
    public float m_t;
         /// <summary>
         /// Shifts the bar along its own axis: with elc_sh 0.5 and sz.x 2, the cutting segment
         /// reaches 3 units ahead of the centre and 1 behind.
         /// </summary>
         public float elc_sh;
    public float elc_vel;
    public float t_on;
    public float t_off;
    public bool elc_once = false;
	/// <summary>
	/// Timings as read from XML, kept so make_off(false) can restore them after make_off(true) has
	/// overwritten t_on and t_off.
	/// </summary>
	public float rt_on;
	public float rt_off;
	/// <summary>
	/// Cooldown that limits cut particles and sounds to one burst per 0.2 s while tentacles keep
	/// crossing.
	/// </summary>
	public float cutpar_tm;
    /// <summary>
    /// Whether the sound loop is counted in; it pairs inc_loop and dec_loop to one call per phase
    /// change.
    /// </summary>
    public bool is_on;
    public override entity init(XmlAttributeCollection ac)
    {
        is_danger = true;
        // The XML angle is mirrored as 180 minus its value, in degrees, the unit eulerAngles uses.
        if (ac["rot"] != null) rot = 180 - float.Parse(ac["rot"].Value, CultureInfo.InvariantCulture);
        // m_ang is given in degrees and converted to radians for Cos and Sin; with no m_ang or
        // m_len the barrier does not move.
        float an = ac["m_ang"] == null ? 0 : float.Parse(ac["m_ang"].Value, CultureInfo.InvariantCulture) * Mathf.PI / 180f;
        float ln = ac["m_len"] == null ? 0 : float.Parse(ac["m_len"].Value, CultureInfo.InvariantCulture);
        m_vc = new Vector2(Mathf.Cos(an), Mathf.Sin(an)) * ln;
        m_t_mov = ac["m_t_mov"] == null ? 1 : float.Parse(ac["m_t_mov"].Value, CultureInfo.InvariantCulture);
        m_t_stp = ac["m_t_stop"] == null ? 1 : float.Parse(ac["m_t_stop"].Value, CultureInfo.InvariantCulture);
                    if (ac["elc_sh"] != null) elc_sh = float.Parse(ac["elc_sh"].Value, CultureInfo.InvariantCulture);
        if (ac["elc_vel"] != null) elc_vel = float.Parse(ac["elc_vel"].Value, CultureInfo.InvariantCulture) / world.game_timescale;
        if (ac["t_on"] != null) t_on = float.Parse(ac["t_on"].Value, CultureInfo.InvariantCulture);
        if (ac["t_off"] != null) t_off = float.Parse(ac["t_off"].Value, CultureInfo.InvariantCulture);
        if (ac["elc_once"] != null) elc_once = int.Parse(ac["elc_once"].Value) == 1;
        // Speeds with magnitude up to 0.2 count as static: elc_vel 0.2 gives kind 0 and 0.3 gives
        // kind 3, so the switch below always sets gam.
        kind = (Mathf.Abs(elc_vel) <= 0.2f ? 0 : 3);
		rt_on =t_on;
		rt_off =t_off;
        ltm = 0;
        is_ready = true;
        GameObject gam = null;
        switch (kind)
        {
            case 0: gam = (GameObject)Resources.Load("objs/_entity/_elcity/elc_gr_elc"); break;
            case 3: gam = (GameObject)Resources.Load("objs/_entity/_elcity/elc_gr_clock"); break;
        }
        GameObject tgam = (GameObject)Instantiate(gam);
        tgam.transform.parent = transform;
        tgam.transform.localPosition = new Vector3(0, 0, 0);
        gkind = tgam.GetComponent(typeof(elcity_graph)) as elcity_graph;
        // The graphic gets its back reference before init_graph runs.
        gkind.hnd = this;
        gkind.init_graph();
        // z = 1 puts the barrier behind the creature layer. Update rebuilds its position from ps
        // each frame, at the same depth.
        transform.position = new Vector3(ps.x, ps.y, 1);
        transform.eulerAngles = new Vector3(0, 0, rot);
        // Starts off, so the first on phase in Update starts the sound loop.
        is_on = false;
        return this;
    }
    public virtual void Update()
    {
        float dt = Time.deltaTime;
        float tm = 0;
        // Motion cycle: ramp out over m_t_mov, hold for m_t_stp, ramp back, hold again. With both
        // at 1, m_t 0.5 gives tm 0.5, 1.5 gives 1, 2.5 gives 0.5 and 3.5 gives 0; at 4 the period
        // is subtracted and tm stays 0 for that frame.
        if (m_vc.x != 0 || m_vc.y != 0)
        {
            m_t += dt;
                 if (m_t < m_t_mov) tm = m_t / m_t_mov;
            else if (m_t < m_t_mov + m_t_stp) tm = 1;
            else if (m_t < m_t_mov*2 + m_t_stp) tm = 1f - (m_t - m_t_mov - m_t_stp) / m_t_mov;
            else if (m_t < m_t_mov*2 + m_t_stp*2) tm = 0;
            else m_t -= m_t_mov*2 + m_t_stp*2;
        }
        Vector2 twp = trintakle.w.transform.position;
        Vector2 cnp = new Vector3(ps.x, ps.y, 1) + (Vector3)(m_vc * tm);
        transform.position = new Vector3(cnp.x, cnp.y, 1);
        // The kill rectangle reaches 0.6 above and below the bar and sz.x + 0.05 to each side,
        // shifted by elc_sh like the cutting segment; it is tested around cnp at the current
        // rotation.
        Vector2 half_sz = new Vector2(sz.x + 0.05f, 0.6f);
        Rect rt = new Rect(cnp.x - (1f - elc_sh) * half_sz.x, cnp.y - half_sz.y, half_sz.x * 2, half_sz.y * 2);
        if (elc_vel != 0)
        {
            // rot is in degrees; each unit of elc_vel adds 10 degrees per second.
            rot += elc_vel * dt * 10f;
            transform.eulerAngles = new Vector3(0, 0, rot);
        }
        if (cutpar_tm > 0) cutpar_tm -= dt;
        ltm += dt;
        // Subtracting the period instead of resetting to 0 keeps the leftover time, so the cycle
        // does not drift.
        if (ltm > t_on + t_off) ltm -= (t_on + t_off);
        if (ltm < t_on)
        {
            if (!is_on)
            {
                switch (kind)
                {
                    case 0: sounds.inc_loop(l_snd.ls_elcity_work); break;
                    case 3: sounds.inc_loop(l_snd.ls_elcity_clock); break;
                }
                is_on = true;
            }
            if (trintakle.w.is_available)
            {
                // The cutting segment lies along the bar's rotation and reaches sz.x*(1+elc_sh)
                // forward and sz.x*(1-elc_sh) back from the centre.
                Vector2 vdir = new Vector2(Mathf.Cos(rot * Mathf.PI / 180), Mathf.Sin(rot * Mathf.PI / 180))*sz.x ;
                Vector2 ow1 = cnp + vdir * (1f + elc_sh);
                Vector2 ow2 = cnp - vdir * (1f - elc_sh);
                // The count comes from world.w while the tentacles come from trintakle.w;
                // tentacles with two or fewer points are skipped.
                for (int k = 0; k < world.w.n_takles; k++)
                {
                    jtakle jt = trintakle.w.takles[k];
                    if (jt.cnp.Length > 2)
                    {
                        bool is_inter = false;
                        int i;
                        Vector2 tp1 = new Vector2(0,0);
                        Vector2 tp2 = new Vector2(0,0);
                        // Stops at the first crossing segment, so tp1 and tp2 still hold it when
                        // the loop ends.
                        for (i = 0; i < jt.cnp.Length - 1 && !is_inter; i++)
                        {
                            tp1 = jt.cnp[i];
                            tp2 = jt.cnp[i + 1];
                            is_inter = logic.intersect(ow1, ow2, tp1, tp2);
                        }
                        if (is_inter)
                        {
							// The tentacle breaks on every frame that it crosses; only the effects
							// are throttled.
							jt.tj_break();
							if (cutpar_tm <= 0)
							{
					            Vector2 cut_pos = (logic.intersect_pos(ow1, ow2, tp1, tp2))+ (Vector2)new Vector3(0,0,-2);
					            switch (kind)
					            {
					                case 0:
					                    particler.create(cut_pos, 0, (int)(2 + UnityEngine.Random.value * 3), 5).prs.startColor = new Color(0,0,0,1);
					                    particler.create(cut_pos, 3, (int)(4 + UnityEngine.Random.value * 6), 5);
					                    cutpar_tm = 0.2f;
					                    sounds.play(snd.selcity_get);
					                    break;
					                default:
					                    particler.create(cut_pos, 0, (int)(2 + UnityEngine.Random.value * 3), 5);
					                    cutpar_tm = 0.2f;
					                    zoomshine zsh = zoomshine.create(2);
					                    zsh.SetScale(0.8f);
					                    zsh.SetLifetime(0.15f);
					                    break;
					            } 
							}
                            
                        }
                   }
                }
                // The creature dies only while is_ready holds; the spinning kind uses death kind 3
                // and the plain kind uses 2.
                if (is_ready && logic.is_dot_inarect(twp, rt, cnp, rot * Mathf.PI / 180))
                    trintakle.w.make_death(kind == 3 ? 3 : 2);

            }
        }
        else
        {
            if (is_on)
            {
                switch (kind)
                {
                    case 0: sounds.dec_loop(l_snd.ls_elcity_work); break;
                    case 3: sounds.dec_loop(l_snd.ls_elcity_clock); break;
                }
                is_on = false;
            }
            // One-shot barriers are disarmed when the creature stands in them during an off phase.
            if (elc_once && is_ready && logic.is_dot_inarect(twp, rt, cnp, rot * Mathf.PI / 180)) make_off(true);
        }
    }
    /// <summary>
    /// make_off(true) sets t_on to 0, so ltm &lt; t_on never holds and the barrier stays off, and
    /// it clears is_ready; make_off(false) restores the XML timings and sets is_ready again.
    /// </summary>
    public virtual void make_off(bool is_agada)
    {
        if (is_agada)
        {
			t_on=0;
			t_off=10;
            sounds.play(snd.selcity_fade);
        }
        else
        {
			t_on =rt_on;
			t_off=rt_off;
        }
		is_ready = !is_agada;
    }
}
