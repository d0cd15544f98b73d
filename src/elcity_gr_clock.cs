/*
 * Builds a clock-like graphic once, in init_graph, from the owner hnd's sz and elc_sh. Four sprite
 * pieces are laid end to end along cl_el so that together they span 2 * sz.x. A ring of small
 * quads is built as one semi-transparent mesh on cl_circle. After that, Update only keeps cl_hold
 * at zero world rotation.
 */
using UnityEngine;
using System;
[Serializable]
public class elcity_gr_clock : elcity_graph {
    public Transform cl_hold;
    public Transform cl_base;
    public atlas atl_arrow_a;
    public atlas atl_arrow_b;
    public atlas atl_arrow_c;
    public atlas atl_arrow_d;
    public GameObject cl_circle;
    public Texture cl_crcl_texture;
    public Mesh cl_mesh;
    public Transform cl_el;
    public cadring cadrer_el;
    public float el_animt;
    public float el_sin;
    public override void init_graph() {
        float sh       = hnd.elc_sh;
        Vector2 sz = hnd.sz;
        float wscl = world.g_wscl();
        float viscl = 1;
        cl_base.localScale = new Vector3(viscl, viscl, 1);
        atl_arrow_a = atlas.create_single(cl_el, texpack.tu_byname("mixer_barrier_2"),     new Vector2(1, 1), new Vector2(0.5f, 0.4893617f));
        atl_arrow_a.crop_atlesset(new Vector4(0, 0, 1, 0));
        atl_arrow_b = atlas.create_single(cl_el, texpack.tu_byname("mixer_barrier_4"),     new Vector2(1, 1), new Vector2(0, 0.4848485f));
        atl_arrow_b.crop_atlesset(new Vector4(1, 0, 1, 0));
        atl_arrow_c = atlas.create_single(cl_el, texpack.tu_byname("mixer_barrier_5"),     new Vector2(1, 1), new Vector2(0, 0.4848485f));
        atl_arrow_c.crop_atlesset(new Vector4(1, 0, 1, 0));
        atl_arrow_d = atlas.create_single(cl_el, texpack.tu_byname("mixer_barrier_3"),     new Vector2(1, 1), new Vector2(0, 0.4893617f)); 
        atl_arrow_d.crop_atlesset(new Vector4(1, 0, 0, 0));
        blessk.create(atl_arrow_d.transform, new Vector3(0.88f, -0.37f, -0.1f));
        // Only 48% of piece a's width and 182/188 of piece d's width count toward the span.
        float wa = atl_arrow_a.asize.x * 0.48f;
        float wc = atl_arrow_c.asize.x;
        float wd = atl_arrow_d.asize.x * 182 / 188;
        // Piece b absorbs whatever the span has left. For example, sz.x = 3, wa = 0.48, wc = 0.5
        // and wd = 0.97 give wb = 4.05, and b is stretched by wb over its own width.
        float wb = (sz.x * 2 - (wa + wc + wd));
        atl_arrow_b.transform.localScale  = new Vector3(wb / atl_arrow_b.asize.x, 1, 1);
        // Each piece starts where the counted widths before it end, and each gets its own z depth.
        atl_arrow_a.transform.localPosition = new Vector3(0, 0, -0.3f);
        atl_arrow_b.transform.localPosition = new Vector3(wa, 0, -0.1f);
        atl_arrow_c.transform.localPosition = new Vector3(wa + wb, 0, -0.2f);
        atl_arrow_d.transform.localPosition = new Vector3(wa + wb + wc, 0, -0.4f);
        MeshRenderer crend = cl_circle.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
        crend.castShadows    = false;
        crend.receiveShadows = false;
        crend.material          = new Material(Shader.Find("Added/SimpleAlpha"));
        crend.material.color    = new Color(0.9490196f, 0.74509805f, 0.4745098f, 0.7f);
        cl_mesh = new Mesh();
        MeshFilter mfil = cl_circle.AddComponent(typeof(MeshFilter)) as MeshFilter;
        mfil.mesh       = cl_mesh;
        // The ring radius shrinks as elc_sh grows: sh = 0 gives sz.x and sh = 1 gives zero.
        float rad = (1 - sh) * sz.x;
        float bb = 0.17f;
        // The dash count aims for spacing near 0.17. With rad = 1, π / 0.17 * 0.5 ≈ 9.24 rounds to
        // 9. A radius below about 0.054 rounds to zero, leaving the mesh without quads.
        int par = Mathf.RoundToInt(rad * Mathf.PI / bb * 0.5f);
        Vector3[] vcns = new Vector3[par * 4];
        Vector2[] uvcs = new Vector2[par * 4];
        int[] trns = new int[par * 6];
        // bb is reused as the unit size per dash, now rad / par (1 / 9 ≈ 0.111 in the example).
        bb = rad / par;
        for (int i = 0; i < par; i++) {
            // Dividing by 0.5 makes the angles cover a full turn, so dash i sits at i / par of 2π.
            float a0 = (0f + i) / (0f + par) * Mathf.PI / 0.5f;
            Vector2 ccr = new Vector2(Mathf.Cos(a0), Mathf.Sin(a0)) * rad;
            // Each quad is 0.8 bb deep along the radius and 3 bb long along the tangent, centred
            // on the circle point.
            Vector2 aw = new Vector2(Mathf.Cos(a0), Mathf.Sin(a0)) * bb * 0.4f;
            Vector2 ah = new Vector2(Mathf.Cos(a0 - Mathf.PI / 2), Mathf.Sin(a0 - Mathf.PI / 2)) * bb * 1.5f;
            vcns[i * 4 + 0] = ccr - aw - ah; //up-left
            vcns[i * 4 + 1] = ccr - aw + ah; //bo-left
            vcns[i * 4 + 2] = ccr + aw + ah; //up-right
            vcns[i * 4 + 3] = ccr + aw - ah; //bo-right
            trns[i * 6 + 0] = i * 4 + 0;
            trns[i * 6 + 1] = i * 4 + 2;
            trns[i * 6 + 2] = i * 4 + 1;
            trns[i * 6 + 3] = i * 4 + 0;
            trns[i * 6 + 4] = i * 4 + 3;
            trns[i * 6 + 5] = i * 4 + 2; 
            uvcs[i * 4 + 0] = new Vector2(0, 0);
            uvcs[i * 4 + 1] = new Vector2(0, 1);
            uvcs[i * 4 + 2] = new Vector2(1, 1);
            uvcs[i * 4 + 3] = new Vector2(1, 0);
        }
        cl_mesh.Clear();
        cl_mesh.vertices  = vcns;
        cl_mesh.uv        = uvcs;
        cl_mesh.triangles = trns;
        cl_mesh.RecalculateBounds();
        // A half turn makes the pieces, laid toward local +x, run toward -x in the parent.
        cl_el.localEulerAngles = new Vector3(0, 0, 180);
    }
    public virtual void Update() {
        float dlt = Time.deltaTime;
        // Zeroing the world rotation every frame cancels any rotation inherited from parents.
        cl_hold.eulerAngles = new Vector3(0, 0, 0);
    }
}
