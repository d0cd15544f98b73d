/// <summary>
/// Draws a dotted path along a 2D polyline by placing one small textured quad every dlen units of
/// length, up to ulen in total. Each quad is turned to follow its segment, and the dots fade out
/// over the second half of the drawn length. create_trace builds the game object, the colorized
/// material, with a mask when the texture unit has one, and an empty mesh, and adds the trace to
/// the static trcs list. apply_vls swaps in new points and rebuilds the mesh. hide clears the mesh,
/// and is_shown records whether the mesh holds any dots.
/// </summary>
[System.Serializable]
public class wtrace : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Shared across all traces; create_trace adds each new trace here.
    /// </summary>
    [System.NonSerialized]
    public static UnityScript.Lang.Array trcs = null;
    public UnityEngine.Vector2[] vls = null;
    /// <summary>
    /// Largest path length drawn; points beyond it get no dots.
    /// </summary>
    public float ulen = 0;
    /// <summary>
    /// Distance between the centers of neighboring dots.
    /// </summary>
    public float dlen = 0;
    public bool is_shown = false;
    public UnityEngine.MeshFilter msh_filter = null;
    public UnityEngine.MeshRenderer msh_renderer = null;
    public UnityEngine.Mesh msh_mesh = null;
    public UnityEngine.Color msh_color;
    public UnityEngine.Texture msh_texture = null;
    public texunit tu = null;
    
    public static wtrace create_trace(UnityEngine.Color col, string nm) {
        UnityEngine.GameObject _go = new UnityEngine.GameObject();
        _go.name = "trace_" + nm;
        _go.transform.parent = entity.amb_onlevel.transform;
        wtrace _me = (_go.AddComponent(typeof(wtrace)) as wtrace);
        _me.tu = texpack.tu_byname("fly_path");
        _me.msh_texture = _me.tu.texture();
        _me.msh_color = col;
        _me.ulen = 38;
        _me.dlen = 1.3f;
        _me.is_shown = false;
        _me.msh_renderer = (_go.AddComponent(typeof(UnityEngine.MeshRenderer)) as UnityEngine.MeshRenderer);
        _me.msh_renderer.castShadows = false;
        _me.msh_renderer.receiveShadows = false;
        UnityEngine.Texture2D _msh_mask = _me.tu.a_texture();
        _me.msh_renderer.material = new UnityEngine.Material(atlas.colorizedShader(_msh_mask != null));
        _me.msh_renderer.material.SetTexture("_MainTex", _me.msh_texture);
        if (_msh_mask != null) {
            _me.msh_renderer.material.SetTexture("_Mask", _msh_mask);
        }
        _me.msh_renderer.material.color = col;
        _me.msh_mesh = new UnityEngine.Mesh();
        _me.msh_filter = (_go.AddComponent(typeof(UnityEngine.MeshFilter)) as UnityEngine.MeshFilter);
        _me.msh_filter.mesh = _me.msh_mesh;
        trcs.Add(_me);
        return _me;
    }
    
    public virtual void apply_vls(UnityEngine.Vector2[] new_vls) {
        vls = new_vls;
        update_mesh();
    }
    
    public virtual void hide() {
        if (is_shown) {
            msh_mesh.Clear();
            is_shown = false;
        }
    }
    
    public virtual void update_mesh() {
        msh_mesh.Clear();
        int i;
        int _len = vls.Length;
        // With fewer than two points there is no segment, so the mesh stays cleared.
        if (_len < 2) {
            return;
        }
        is_shown = true;
        float _slen = 0;
        float[] _lens = new float[_len-1];
        for (i=0; i < _len-1; i++) {
            UnityEngine.Vector2 dv = (vls[i + 1] - vls[i]);
            _lens[i] = dv.magnitude;
            _slen = _slen + _lens[i];
        }
        if (_slen > ulen) {
            _slen = ulen;
        }
        // Example: a path 10 long with dlen 1.3 gives 7 dots; with the defaults from create_trace,
        // a long path is capped at 38, giving 29 dots.
        int _dot_cnt = (int)(_slen / dlen);
        UnityEngine.Vector2[] vcs = new UnityEngine.Vector2[_dot_cnt*4];
        UnityEngine.Color[] cls = new UnityEngine.Color[_dot_cnt*4];
        UnityEngine.Vector2[] uvs = new UnityEngine.Vector2[_dot_cnt*4];
        int[] trgs = new int[_dot_cnt*6];
        float _len2d = 0;
        float _fulllen = 0;
        int _len_num = 0;
        // Half-size of a dot from the texture unit's pixel rectangle: width / 64 * scl_k, so a
        // 32-pixel-wide rectangle gives 0.5 * scl_k.
        float _half_xs = ((this.tu.rct.z / 8f) * 0.125f) * texpack.scl_k;
        float _half_ys = ((this.tu.rct.w / 8f) * 0.125f) * texpack.scl_k;
        float _x_base = (this.tu.rct.x / msh_texture.width);
        // The rectangle's y is flipped against the texture height. Example for rct (0, 0, 32, 16)
        // on a 256x256 texture: x from 0 to 0.125, v from 1 to 0.9375.
        float _y_base = 1 - (this.tu.rct.y / msh_texture.height);
        float _x_right = _x_base + (this.tu.rct.z / msh_texture.width);
        float _y_top = _y_base - (this.tu.rct.w / msh_texture.height);
        for (i=0; i < _dot_cnt; i++) {
            UnityEngine.Vector2 vn;
            UnityEngine.Vector2 v0 = vls[_len_num];
            UnityEngine.Vector2 v1 = vls[_len_num+1];
            vn = v1 - v0;
            float l_2d = UnityEngine.Mathf.Atan2(vn.y, vn.x);
            // _len2d is the distance already covered along segment _len_num, so l_k is the
            // fraction along it. A zero-length segment gives 0 instead of dividing by zero.
            float l_k = _lens[_len_num] > 0 ? _len2d / _lens[_len_num] : 0;
            UnityEngine.Vector2 v_mid = v0 * (1 - l_k) + v1 * l_k;
            UnityEngine.Vector2 half_x = new UnityEngine.Vector2(UnityEngine.Mathf.Cos(l_2d), UnityEngine.Mathf.Sin(l_2d)) * _half_xs;
            // half_x points along the segment and half_y is turned a quarter-turn clockwise from
            // it, so each quad lines up with the path.
            UnityEngine.Vector2 half_y = new UnityEngine.Vector2(UnityEngine.Mathf.Cos(l_2d - 1.57079637f), UnityEngine.Mathf.Sin(l_2d - 1.57079637f)) * _half_ys;
            UnityEngine.Color cur_col = msh_color;
            if ((_fulllen / _slen) > 0.5f) {
                // Alpha replaces the color's own alpha: 1 over the first half, then falling
                // linearly. At 75% of the length it is 0.5.
                cur_col.a = 1 - (((_fulllen / _slen) - 0.5f) / 0.5f);
            }
            vcs[(i * 4) + 0] = v_mid - half_x - half_y;
            vcs[(i * 4) + 1] = v_mid - half_x + half_y;
            vcs[(i * 4) + 2] = v_mid + half_x - half_y;
            vcs[(i * 4) + 3] = v_mid + half_x + half_y;
            trgs[(i * 6) + 0] = (i * 4) + 0;
            trgs[(i * 6) + 1] = (i * 4) + 3;
            trgs[(i * 6) + 2] = (i * 4) + 1;
            trgs[(i * 6) + 3] = (i * 4) + 0;
            trgs[(i * 6) + 4] = (i * 4) + 2;
            trgs[(i * 6) + 5] = (i * 4) + 3;
            cls[(i * 4) + 0] = cur_col;
            cls[(i * 4) + 1] = cur_col;
            cls[(i * 4) + 2] = cur_col;
            cls[(i * 4) + 3] = cur_col;
            uvs[(i * 4) + 0] = new UnityEngine.Vector2(_x_right, _y_top);
            uvs[(i * 4) + 1] = new UnityEngine.Vector2(_x_base, _y_top);
            uvs[(i * 4) + 2] = new UnityEngine.Vector2(_x_right, _y_base);
            uvs[(i * 4) + 3] = new UnityEngine.Vector2(_x_base, _y_base);
            _len2d = _len2d + dlen;
            // Moves past every segment the next dot has already passed, keeping the leftover
            // distance, so short segments can be skipped whole.
            while (_len2d > _lens[_len_num]) {
                _len2d = _len2d - _lens[_len_num];
                _len_num++;
            }
            _fulllen = _fulllen + dlen;
        }
        msh_mesh.vertices = logic.vc22vc3(vcs);
        msh_mesh.triangles = trgs;
        msh_mesh.colors = cls;
        msh_mesh.uv = uvs;
        msh_mesh.RecalculateBounds();
    }
}
