/*
 * Base for elcity graphics: owner hnd, on flag, empty init_graph hook.
 */
using UnityEngine;
using System;
[Serializable]
public class elcity_graph : MonoBehaviour {
    public elcity hnd;
    public bool is_on;
    public virtual void init_graph() {}
}
