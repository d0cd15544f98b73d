/*
 * Text label component that wraps a TextMesh and its renderer, with an optional switch to a bitmap
 * sprite font. create_label places a new label on layer 12 under the control object when one
 * exists, then sets size and text. Size, text and color are stored in fields so they can be set
 * before or after the mesh exists; each setter updates whichever renderer is present. After
 * MakeBMFont succeeds, only text still reaches the display, through the sprite font.
 */
using UnityEngine;

[System.Serializable]
public class mlabel : MonoBehaviour {
	public string stext=string.Empty;
	public Font sfont;
	public Color scolor=new Color(0,0,0,1);
	public float scsize=0.5f;
	public TextMesh lb_mesh; public MeshRenderer lb_rend;
	public exSpriteFont lb_exbf; public exPixelPerfect lb_expp;
	public static mlabel create_label(Vector2 pt,string str,float sz) {
		GameObject nb=new GameObject();
		nb.layer=12; if(control.w) nb.transform.parent=control.w.transform;
		nb.transform.position=new Vector3(pt.x,pt.y,-20);
		mlabel ll=nb.AddComponent(typeof(mlabel)) as mlabel;
		// AddComponent runs Awake straight away, so Awake has already built the TextMesh by this
		// line; the font is assigned again here and SetSize and SetText then reach the live mesh.
		ll.sfont=Resources.Load("Font/"+world.font_str+"_"+world.l_str) as Font;
		ll.SetSize(sz);
		ll.SetText(str);
		return ll;
	}

	public virtual void Awake() {
		if(sfont==null) sfont=Resources.Load("Font/"+world.font_str+"_"+world.l_str) as Font;
		lb_mesh=gameObject.AddComponent(typeof(TextMesh)) as TextMesh;
		lb_mesh.font=sfont;
		lb_mesh.text=stext;
		lb_mesh.anchor=TextAnchor.MiddleCenter;
		// The displayed character size is always 0.64 times the stored size, so 0.5 renders as
		// 0.32.
		lb_mesh.characterSize=scsize*0.64f;
		
		lb_rend=gameObject.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
		lb_rend.material=lb_mesh.font.material;
		lb_rend.material.color=scolor;
	}
	public virtual void Update() {
		// Adds the pixel-perfect helper once, on the first frame after a sprite font exists.
		if(lb_exbf && !lb_expp) { lb_expp=gameObject.AddComponent(typeof(exPixelPerfect)) as exPixelPerfect;
			Vector3 pos=transform.position; transform.position=pos;
		}
	}
	
	public virtual void MakeBMFont() {
		string fnm="tex/_fpack/"+texpack.dv_path+"/bfont/arial_"+world.l_str+"_f";
		Object bfnt=(Object)Resources.Load(fnm);
		exBitmapFont bf=bfnt as exBitmapFont;
		// The TextMesh is destroyed only when the bitmap font loads; afterwards SetColor, SetSize
		// and the fonts leave it alone.
		if(bf) { Destroy(lb_mesh);
			lb_exbf=gameObject.AddComponent(typeof(exSpriteFont)) as exSpriteFont;
			lb_exbf.fontInfo=bf; lb_exbf.text=stext;
		}
	}
	
	public virtual void SetFont(string _fnm) {
		sfont=Resources.Load("Font/"+_fnm) as Font;
		if(!lb_mesh) return;
		lb_mesh.font=sfont;
		lb_rend.material=lb_mesh.font.material;
	}
	public virtual void SetFontBold() {
		Font bfont=Resources.Load("Font/"+world.font_bold_str+"_"+world.l_str) as Font;
		if(!lb_mesh) return;
		// The material changes with the font, so the old color is saved and applied again.
		Color clr=lb_mesh.renderer.material.color;
		// When the bold font is missing the current font stays in use.
		if(bfont) sfont=bfont;
		lb_mesh.font=sfont;
		lb_rend.material=lb_mesh.font.material;	
		lb_mesh.renderer.material.color=clr;
	}
	public virtual void SetSize(float _nsz) {
		scsize=_nsz;
		if(lb_mesh) lb_mesh.characterSize=scsize*0.64f;
	}
	public virtual void SetText(string str) {
		stext=str;
		if(lb_mesh) lb_mesh.text=stext;
		if(lb_exbf) lb_exbf.text=stext;
	}
	public virtual void SetColor(Color clr) {
		if(lb_mesh) lb_mesh.renderer.material.color=clr;
	}
}
