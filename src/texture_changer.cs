/// <summary>
/// On Start, replaces the main texture of up to three of the renderer's materials with textures
/// loaded from Resources under "tex/" plus each name, skipping empty names, then removes itself.
/// </summary>
[System.Serializable]
public class texture_changer : UnityEngine.MonoBehaviour
{
    public string ntex0_name;
    public string ntex1_name;
    public string ntex2_name;
    public virtual void Start() {
        UnityEngine.Material[] _mtls = this.renderer.materials;
        if (!string.IsNullOrEmpty(ntex0_name)) {
            _mtls[0].mainTexture = (UnityEngine.Texture2D) UnityEngine.Resources.Load("tex/" + ntex0_name, typeof(UnityEngine.Texture2D));
        }
        if (!string.IsNullOrEmpty(ntex1_name)) {
            _mtls[1].mainTexture = (UnityEngine.Texture2D) UnityEngine.Resources.Load("tex/" + ntex1_name, typeof(UnityEngine.Texture2D));
        }
        if (!string.IsNullOrEmpty(ntex2_name)) {
            _mtls[2].mainTexture = (UnityEngine.Texture2D) UnityEngine.Resources.Load("tex/" + ntex2_name, typeof(UnityEngine.Texture2D));
        }
        // Removes only this component; the game object and its new textures stay.
        UnityEngine.Object.Destroy(this);
    }
}
