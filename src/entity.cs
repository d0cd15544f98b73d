/*
 * Base class and static registry for the level objects. create instantiates a prefab by type name,
 * fills the shared fields ps, sz, is_danger and is_helpmode, calls the subclass's init and appends
 * the result to objs, which the static queries then scan. restart_clean resets a level for another
 * try: it keeps walls and hazards but removes the creature, coins, finish and traces. clean tears
 * everything down, including the ambience children. Subclasses override init, test_enter and the
 * other virtual hooks, whose base versions do nothing or return defaults.
 */
using System;
using UnityEngine;
using System.Xml;
[Serializable]
public class entity : MonoBehaviour
{
    public static GameObject ambience;
    /// <summary>
    /// clean destroys the children of this object.
    /// </summary>
    public static GameObject amb_onlevel;
    /// <summary>
    /// Parent for each created entity except the character, which goes under creatures.
    /// </summary>
    public static GameObject scene;
    public static GameObject creatures;
    /// <summary>
    /// Entities made by create, in creation order; restart_clean can leave null entries, so every
    /// scan tests each entry before use.
    /// </summary>
    public static UnityScript.Lang.Array objs;
    public static float gscl = 1.5f;
    public w_type tp;
    /// <summary>
    /// ps is the centre and sz is half the given size, as create sets them.
    /// </summary>
    public Vector2 ps;
    public Vector2 sz;
    public float rot;
    public bool is_wall;
    /// <summary>
    /// Read by find_neardanger and both find_danger4al overloads; create clears it before init, so
    /// a subclass has to set it in init to count as a hazard.
    /// </summary>
    public bool is_danger;
    public bool is_helpmode;
    /// <summary>
    /// Returns null for a type name the switch does not list.
    /// </summary>
    public static entity create(String tn, Vector2 pos, Vector2 siz, XmlAttributeCollection ac)
    {
        GameObject gam = null;
        entity nhd = null;
        Transform parent = scene.transform;
        switch (tn)
        {
            case ("character"):
                gam = (GameObject)Instantiate(Resources.Load("objs/_takles/trintakle"));
                parent = creatures.transform;
                nhd = gam.GetComponent(typeof(trintakle)) as trintakle;
                break;
            case ("wall"):
                gam = (GameObject)Instantiate(Resources.Load("objs/_entity/wall"));
                nhd = gam.GetComponent(typeof(wall)) as wall;
                break;
            case ("wall_circle"):
                gam = (GameObject)Instantiate(Resources.Load("objs/_entity/wall_circle"));
                nhd = gam.GetComponent(typeof(wall_circle)) as wall_circle;
                break;
            case ("spike"):
                gam = (GameObject)Instantiate(Resources.Load("objs/_entity/spike"));
                nhd = gam.GetComponent(typeof(spike)) as spike;
                break;
            case ("coin"):
                gam = (GameObject)Instantiate(Resources.Load("objs/_entity/coin"));
                nhd = gam.GetComponent(typeof(coin)) as coin;
                break;
            case ("finish"):
                gam = (GameObject)Instantiate(Resources.Load("objs/_entity/finish"));
                nhd = gam.GetComponent(typeof(finish)) as finish;
                break;
            case ("elcity"):
                gam = (GameObject)Instantiate(Resources.Load("objs/_entity/elcity"));
                nhd = gam.GetComponent(typeof(elcity)) as elcity;
                break;
            case ("teleport"):
                gam = (GameObject)Instantiate(Resources.Load("objs/_entity/teleport"));
                nhd = gam.GetComponent(typeof(teleport)) as teleport;
                break;
            case ("batut"):
                gam = (GameObject)Instantiate(Resources.Load("objs/_entity/batut"));
                nhd = gam.GetComponent(typeof(batut)) as batut;
                break;
        }
        if (nhd)
        {
            gam.transform.parent = parent;
            gam.name = "e_" + tn;
            nhd.ps = new Vector2(pos.x, pos.y);
            // Stored as half extents: a size of 4 by 2 gives sz (2, 1).
            nhd.sz = new Vector2(siz.x * 0.5f, siz.y * 0.5f);
            nhd.is_danger = false;
            nhd.is_helpmode = files.is_tryhelper;
            nhd.init(ac);
            objs.Add(nhd);
        }
        return nhd;
    }
    /// <summary>
    /// Comparison for sorting by w_type value; it is negative when e1's type orders first.
    /// </summary>
    public static int en_sort(entity e1, entity e2)
    {
        return(int)e1.tp-(int)e2.tp;
    }
    public static void restart_clean()
    {
        if (trintakle.w)
            for (int i = 0; i < trintakle.w.n_takles; i++)
            {
                jtakle jt = trintakle.w.takles[i];
                Destroy(jt.gameObject);
            }
        // Character, coin and finish objects are destroyed and their slots set to null rather than
        // removed, so indices stay stable; spikes and barriers only get is_ready set again.
        for (int i = 0; i < objs.Count; i++)
        {
            entity hd = (entity)objs[i];
            if (hd)
            {
                if (hd.tp == w_type.character || hd.tp == w_type.coin || hd.tp == w_type.finish)
                {
                    Destroy(hd.gameObject);
                    objs[i] = null;
                }
                if (hd.tp == w_type.spike)
                    (hd as spike).is_ready = true;
                if (hd.tp == w_type.elcity)
                    (hd as elcity).is_ready = true;
            }
        }
        for (int i = 0; i < wtrace.trcs.Count; i++)
        {
            wtrace hd = (wtrace)wtrace.trcs[i];
            if (hd)
                Destroy(hd.gameObject);
        }
        wtrace.trcs.Clear();
    }
    /// <summary>
    /// Unlike restart_clean, this destroys every registered entity, empties objs and resets
    /// coin.c_clr.
    /// </summary>
    public static void clean()
    {
        if (trintakle.w)
            for (int i = 0; i < trintakle.w.n_takles; i++)
            {
                jtakle jt = trintakle.w.takles[i];
                Destroy(jt.gameObject);
            }
        for (int i = 0; i < objs.Count; i++)
        {
            entity nhd = (entity)objs[i];
            if (nhd)
                Destroy(nhd.gameObject);
        }
        objs.Clear();
        coin.c_clr = 0;

        for (int i = 0; i < wtrace.trcs.Count; i++)
        {
            wtrace nhd = (wtrace)wtrace.trcs[i];
            if (nhd)
                Destroy(nhd.gameObject);
        }
        wtrace.trcs.Clear();
        // Destroy takes effect at the end of the frame, so childCount stays the same while the
        // loop runs and every child is reached.
        for (int i = 0; i < amb_onlevel.transform.childCount; i++)
            Destroy(amb_onlevel.transform.GetChild(i).gameObject);
    }
    /// <summary>
    /// Reset to zero at the start of each test_2connect call.
    /// </summary>
    public static Vector2 t2c_anch = new Vector2(0,0);
    /// <summary>
    /// Scans until test_enter accepts a block. Returns null if such a block exists; otherwise it
    /// returns the first accepting wall, or null if there is none.
    /// </summary>
    public static entity test_2connect(Vector2 vp, jtakle jt)
    {
        bool is_nomoar = true;
        entity hd = null;
        entity t_hd = null;
        t2c_anch = new Vector2(0,0);
        for (int i = 0; i < objs.Count && is_nomoar != false; i++)
        {
            t_hd = (entity)objs[i];
            if (t_hd && t_hd.test_enter(vp, jt))
            {
                if (t_hd.tp == w_type.block)
                    is_nomoar = false;
                else if (t_hd.is_wall && !hd)
                    hd = t_hd;
            }
        }
        if (!is_nomoar) hd = null;
        return hd;
    }
    /// <summary>
    /// Returns the nearest hazard closer than 999 units to __pos, measured between transform
    /// positions in 2D, or null.
    /// </summary>
    public static entity find_neardanger(Vector2 __pos)
    {
        Vector2 np = __pos;
        float mln = 999;
        entity rhd = null;
        entity _nhd = null;
        for (int i = 0; i < objs.Count; i++)
        {
            _nhd = (entity)objs[i];
            if (_nhd && _nhd.is_danger)
            {
                Vector2 epos = _nhd.transform.position;
                float min = (__pos - epos).magnitude;
                if (min < mln)
                {
                    mln = min;
                    np = epos;
                    rhd = _nhd;
                }
            }
        }
        return rhd;
    }
    /// <summary>
    /// Same nearest search as find_neardanger, restricted to coins.
    /// </summary>
    public static entity find_candy(Vector2 __pos)
    {
        Vector2 np = __pos;
        float mln = 999;
        entity rhd = null;
        entity _nhd = null;
        for (int i = 0; i < objs.Count; i++)
        {
            _nhd = (entity)objs[i];
            if (_nhd && _nhd.tp == w_type.coin)
            {
                Vector2 epos = _nhd.transform.position;
                float min = (__pos - epos).magnitude;
                if (min < mln)
                {
                    mln = min;
                    np = epos;
                    rhd = _nhd;
                }
            }
        }
        return rhd;
    }
    /// <summary>
    /// Returns the nearest hazard closer than _ln whose bearing from _tp lies within _dan radians
    /// of _an. Angles are divided by PI and the difference is wrapped into -1 to 1: with _an 3 and
    /// a bearing of -3, the difference -6/PI ≈ -1.91 wraps to 0.09, so any _dan above about 0.28
    /// accepts it. Because min shrinks on each hit, a later entity wins only if it is closer.
    /// </summary>
    public static entity find_danger4al(float _an, float _dan, float _ln, Vector2 _tp)
    {
        entity rhd = null;
        float min = _ln;
        _dan /= Mathf.PI;
        entity _nhd = null;
        for (int i = 0; i < objs.Count; i++)
        {
            _nhd = (entity)objs[i];
            if (_nhd && _nhd.is_danger)
            {
                Vector2 epos = _nhd.transform.position;
                Vector2 t0 = epos - _tp;
                float l0 = t0.magnitude;
                if (l0 < min)
                {
                    float a0 = (Mathf.Atan2(t0.y, t0.x)-_an) / Mathf.PI;
                    while (a0 < -1) a0 += 2;
                    while (a0 > 1) a0 -= 2;
                    if (Mathf.Abs(a0) < _dan)
                    {
                        min = l0;
                        rhd = _nhd;
                    }
                }
            }
        }
        return rhd;
    }
    /// <summary>
    /// Walks objs circularly from the entry after _prv and returns the first hazard within _ln of
    /// _tp, never _prv itself; with 5 entries and _prv at index 3 it checks 4, 0, 1 and 2. Returns
    /// null if _prv is not in objs.
    /// </summary>
    public static entity find_danger4al(entity _prv,  float _ln, Vector2 _tp)
    {
        entity rhd = null;
        int idx = -1;
        entity _nhd = null;
        for (int i = 0; i < objs.Count && idx < 0; i++)
        {
            _nhd = (entity)objs[i];
            if (_prv == _nhd) idx = i;
        }
        if (idx < 0) return null;
        for (int l = 1; l < objs.Count && !rhd; l++)
        {
            _nhd = (entity)objs[(idx + l)%objs.Count];
            if (_nhd && _nhd.is_danger)
            {
                Vector2 epos = _nhd.transform.position;
                Vector2 t0 = epos - _tp;
                float l0 = t0.magnitude;
                if (l0 < _ln) rhd = _nhd;
            }
        }
        return rhd; 
    }
    /// <summary>
    /// Hands the alpha value to each non-null entity's make_a.
    /// </summary>
    public static void make_global_a(float aa)
    {
        entity hd = null;
        for (int i = 0; i < objs.Count; i++)
        {
            hd = (entity)objs[i];
            if (hd)
                hd.make_a(aa);
        }
    }
    /// <summary>
    /// The default init places the object centred at z 0 with a depth scale of 0.2.
    /// </summary>
    public virtual entity init(XmlAttributeCollection ac)
    {
        print("entity init");
        make_pos_by_center(0f, 0.2f);
        return this;
    }
    /// <summary>
    /// Treats ps as the lower-left corner: since sz is half the size, ps + sz is the centre.
    /// </summary>
    public virtual void make_pos_by_corner(float nz, float dz)
    {
        transform.position = new Vector3(ps.x + sz.x, ps.y + sz.y, nz);
        transform.localScale = new Vector3(sz.x, sz.y, dz);
    }
    public virtual void make_pos_by_center(float nz, float dz)
    {
        transform.position = new Vector3(ps.x, ps.y, nz);
        transform.localScale = new Vector3(sz.x, sz.y, dz);
    }
    public virtual void touch_this()
    {
    }
    /// <summary>
    /// Hook that test_2connect calls; the default accepts nothing.
    /// </summary>
    public virtual bool test_enter(Vector2 mp, jtakle jt)
    {
        return false;
    }
    public virtual void make_connect(jtakle jc, Vector2 dp)
    {
    }
    public virtual void make_unconnect()
    {
    }
    public virtual void make_a(float aa)
    {
    }
    public virtual Vector2 conn_pos(jtakle jtk)
    {
        return new Vector2(0,0);
    }
    /// <summary>
    /// Removes this entity from objs before destroying its GameObject.
    /// </summary>
    public virtual void self_delete()
    {
        for (int i = 0; i < objs.Count; i++)
        {
            entity ihd = (entity)objs[i];
            if (ihd == this)
                objs.RemoveAt(i);
        }
        Destroy(gameObject);

    }
    public virtual void Main()
    {
    }
}
