/// <summary>
/// Turns its game object into a single textured quad that can show one cell of a texture laid out
/// as a grid of cadr_xs by cadr_ys cells. Awake adds the mesh components and builds the material,
/// the quad mesh and its UVs, then hands tex to SetTexture, so Awake must run before any other
/// method here. SetTexture can resize the transform to the texture's pixel size per cell, then
/// resets the cell to 0. SetCadr turns a cell index into a UV rectangle, and SetTexCoord stores it
/// in textCoord for UpdateTextureCoords to write into the mesh.
/// </summary>
[System.Serializable]
public class sprite : UnityEngine.MonoBehaviour
{
    public UnityEngine.MeshFilter thisMeshFilter = null;
    public UnityEngine.MeshRenderer thisMeshRenderer = null;
    public UnityEngine.Texture2D tex = null;
    /// <summary>
    /// UV rectangle packed as (left, bottom, right, top); Awake starts it at the whole texture.
    /// </summary>
    private UnityEngine.Vector4 textCoord;
    public float cadr_xs = 1;
    public float cadr_ys = 1;
    /// <summary>
    /// Highest cell index SetCadr accepts plus one; larger indices are clamped to c_num - 1.
    /// </summary>
    public int c_num = 1;
    public int cadr = 0;
    public UnityEngine.Shader use_shader = null;
    public bool use_real_size = true;
    public virtual void Awake() {
        textCoord = new UnityEngine.Vector4(0, 1, 1, 0);
        thisMeshFilter = (this.gameObject.AddComponent(typeof(UnityEngine.MeshFilter)) as UnityEngine.MeshFilter);
        thisMeshRenderer = (this.gameObject.AddComponent(typeof(UnityEngine.MeshRenderer)) as UnityEngine.MeshRenderer);
        thisMeshRenderer.castShadows = false;
        thisMeshRenderer.receiveShadows = false;
        if (!use_shader) {
            thisMeshRenderer.material = new UnityEngine.Material(UnityEngine.Shader.Find("Added/SimpleAlpha"));
        }
        else {
            thisMeshRenderer.material = new UnityEngine.Material(use_shader);
        }
        UnityEngine.Mesh _mesh = new UnityEngine.Mesh();
        // Corners run bottom-left, top-left, top-right, bottom-right around a 2x2 square centered
        // on the origin, matching the UV order in UpdateTextureCoords.
        _mesh.vertices = new UnityEngine.Vector3[] {new UnityEngine.Vector3(-1, -1, 0), new UnityEngine.Vector3(-1, 1, 0), new UnityEngine.Vector3(1, 1, 0), new UnityEngine.Vector3(1, -1, 0)};
        _mesh.normals = new UnityEngine.Vector3[] {new UnityEngine.Vector3(0, 0, 1), new UnityEngine.Vector3(0, 0, 1), new UnityEngine.Vector3(0, 0, 1), new UnityEngine.Vector3(0, 0, 1)};
        _mesh.triangles = new int[] {0, 1, 2, 0, 2, 3};
        _mesh.RecalculateBounds();
        thisMeshFilter.mesh = _mesh;
        // Writes UVs before the texture is set, so the quad has UVs even when tex is null and
        // SetTexture does nothing.
        UpdateTextureCoords();
        SetTexture(tex);
    }
    public virtual void SetTexture(UnityEngine.Texture2D tex) {
        if (tex != null && thisMeshRenderer.material != null) {
            thisMeshRenderer.material.mainTexture = tex;
            int ww = tex.width;
            int hh = tex.height;
            float k = world.g_xscl();
            if (use_real_size) {
                UnityEngine.Vector2 scl = this.transform.localScale;
                // Example with k = 1, localScale 1 and a 256x128 texture in a 4x2 grid: x = 256 /
                // 4 * 0.015625 = 1, y = 128 / 2 * 0.015625 = 1. The result multiplies the current
                // localScale rather than replacing it.
                float unit_k = 15f / 960f * k;
                this.transform.localScale = new UnityEngine.Vector3(ww / cadr_xs * scl.x * unit_k, hh / cadr_ys * scl.y * unit_k, 1);
            }
            // SetCadr skips work when the index is unchanged, so cadr is set to -1 to make
            // SetCadr(0) recompute the UVs for the new texture.
            cadr = -1;
            SetCadr(0);
        }
    }
    public virtual void SetCadr(int cd) {
        if (cadr != cd) {
            if (cd >= c_num) {
                cd = (c_num - 1);
            }
            cadr = cd;
            int x_num = (int)(cadr_xs);
            int y_num = (int)(cadr_ys);
            float x = (cd % x_num);
            // Rows are counted from the top of the texture, and cd / x_num is integer division.
            // Example in a 4x2 grid, cd = 5: x = 1, y = 2 - 1 - 1 = 0, giving UVs (0.25, 0, 0.5,
            // 0.5).
            float y = cadr_ys - (cd / x_num) - 1;
            float x_coord = 1f / cadr_xs;
            float y_coord = 1f / cadr_ys;
            SetTexCoord(x * x_coord, y * y_coord, (x + 1) * x_coord, (y + 1) * y_coord);
        }
    }
    public virtual void SetTexCoord(float left, float bottom, float right, float top) {
        textCoord = new UnityEngine.Vector4(left, bottom, right, top);
        UpdateTextureCoords();
    }
    public virtual void UpdateTextureCoords() {
        float left = 0;
        float right = 1.0f;
        float top = 1.0f;
        float bottom = 0;
        left = textCoord.x;
        bottom = textCoord.y;
        right = textCoord.z;
        top = textCoord.w;
        thisMeshFilter.mesh.uv = new UnityEngine.Vector2[] {new UnityEngine.Vector2(left, bottom), new UnityEngine.Vector2(left, top), new UnityEngine.Vector2(right, top), new UnityEngine.Vector2(right, bottom)};
    }
}
