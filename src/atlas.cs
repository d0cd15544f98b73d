/*
 * Draws one rectangular frame of a texture sheet on a four-vertex quad that this component owns.
 * Per-entry tables hold each sprite set's pixel origin, cell size, cell grid and anchor. SetAtlas
 * converts the chosen entry to UV units, SetScale and UpdateTexscale size the quad and place it
 * around the anchor, and SetCadr writes the frame's UVs. Awake must run first, because it creates
 * the renderer, material and mesh that every setter uses; the static create methods rely on
 * AddComponent to run it. Material setters can switch to a two-texture mask shader or a
 * recolourable shader.
 */
using UnityEngine;
using System;

public class atlas : MonoBehaviour {
	/// <summary>
	/// Parallel tables indexed by entry. atl_st holds the left edge and the lower edge of the first
	/// row, in pixels counted down from the top of the texture. atl_csz is one cell's pixel size,
	/// atl_ssz is the grid as columns by rows, and atl_anc is the anchor in pixels inside a cell.
	/// </summary>
	public Vector2[] atl_st, atl_csz, atl_ssz, atl_anc;
	public Mesh amesh;
	public MeshRenderer arenderer;
	public String texture_name=null, texture_unit=null;
	public Texture texture;
	public Vector2 tex_sz=new Vector2(0,0); 
	public Vector2 scl=new Vector2(1,1);
	public Vector2 tile=new Vector2(1,1);
	/// <summary>
	/// Quarter turns applied to the quad in UpdateTexscale; values 0 to 3 each select a rotation.
	/// </summary>
	public int tx_rot=0;
	public bool is_awake=false;
	public bool is_2tex_alpha=false;
	
	public bool visible=true;
	/// <summary>
	/// atl_i is the current table entry; cadr_i is the current frame and stays -1 until SetCadr
	/// runs.
	/// </summary>
	public int atl_i=0,cadr_i=-1;
	public Vector2 asize=new Vector2(0,0);
	
	/// <summary>
	/// The current entry in UV units, filled by SetAtlas: the top-left corner with v counted up
	/// from the bottom, one cell's UV size, and the grid copied unchanged.
	/// </summary>
	Vector2 c_atl_st=new Vector2(0,0), c_atl_csz=new Vector2(0,0), c_atl_ssz=new Vector2(0,0);
	/// <summary>
	/// Anchor as a fraction of the cell; (0.5,0.5) centres the quad on the object's origin.
	/// </summary>
	public Vector2 anch=new Vector2(0.5f,0.5f);
	/// <summary>
	/// Frame count of the current entry, columns times rows.
	/// </summary>
	public int c_cnt=0;
	

	//======== create from input
	public static atlas create( Transform par, Vector3 lpos, Texture2D tex, int al_cnt){
		GameObject go=new GameObject(); go.name="atlas";
		go.transform.parent=par;
		go.layer=par.gameObject.layer;
		go.transform.localPosition=lpos;	
		
		// AddComponent runs Awake at once, so the renderer and mesh exist before SetTexture. With
		// no tables yet, the SetAtlas(0) at the end of Awake only records atl_i.
		var mp=go.AddComponent(typeof(atlas)) as atlas;
		
		mp.SetTexture (tex);
		
		// Leaves al_cnt zeroed entries, which callers fill with make_atlasset, make_unitset or
		// make_fullatlas.
		mp.resize_atlas(al_cnt);
		
		return mp;
	}

	//создать один кадр с текстурой, выделенной из набора текстур
	public static atlas create_single( Transform par, texunit _tu){
		atlas mp=atlas.create(par, new Vector3(0,0,0),null, 1);
		
		// One cell covering the whole unit, with a centred anchor.
		mp.make_unitset(0, _tu, new Vector2(1,1), new Vector2(0.5f,0.5f));
		return mp;
	}

	public static atlas create_single( Transform par, texunit _tu ,Vector2 _crs,Vector2 _anc){
		atlas mp=atlas.create(par, new Vector3(0,0,0),null, 1);
		
		mp.make_unitset(0, _tu, _crs,_anc);
		return mp;
	}
	
	//создать копию текстуры
	public static atlas copy_from( atlas pa){
		
		GameObject go=new GameObject(); 
		go.layer=pa.gameObject.layer;
		var mp=go.AddComponent(typeof(atlas)) as atlas;
		
		mp.transform.parent=pa.transform.parent;
		mp.transform.position=pa.transform.position;
		mp.transform.localRotation=pa.transform.localRotation;

		// Arrays are reference types, so the copy shares these tables with the source, and later
		// edits to either show in both.
		mp.atl_st=pa.atl_st;
		mp.atl_csz=pa.atl_csz;
		mp.atl_ssz=pa.atl_ssz;
		mp.atl_anc=pa.atl_anc;
		mp.scl=pa.scl;
		mp.tile=pa.tile;
		
		mp.SetShader (pa.arenderer.material.shader);
		mp.SetTexture ((Texture2D)pa.texture);
		if(pa.is_2tex_alpha){
			mp.is_2tex_alpha=true;
			// The mask shader reads _MainTex and _Mask, so both are copied from the source
			// material.
			mp.arenderer.material.SetTexture ("_MainTex", pa.arenderer.material.GetTexture("_MainTex"));
			mp.arenderer.material.SetTexture ("_Mask", pa.arenderer.material.GetTexture("_Mask"));
		}
		// Reapplying the entry and frame recomputes the quad size and UVs from the shared tables.
		mp.SetAtlas(pa.atl_i);
		mp.SetCadr (pa.cadr_i);
		
		return mp;
	}
	
	//delegates
	public void Awake () {
		if(is_awake)return;
		is_awake=true;
		arenderer=gameObject.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
		arenderer.castShadows = false;
		arenderer.receiveShadows = false;
		// Default material; texture_name is loaded from Resources under tex/.
		arenderer.material = new Material(Shader.Find("Added/SimpleAlpha0"));
		if(texture)SetTexture ((Texture2D)texture);
		else if(!String.IsNullOrEmpty(texture_name))SetTexture ((Texture2D)Resources.Load ("tex/"+texture_name, typeof(Texture2D)));
		
		amesh = new Mesh();	
		MeshFilter mf = gameObject.AddComponent(typeof(MeshFilter)) as MeshFilter;
		mf.mesh = amesh;

		// A 2 by 2 quad with vertices ordered bottom-left, top-left, top-right, bottom-right. The
		// two triangles and SetCadr's UVs follow this order, and SetScale later resizes it.
		amesh.vertices= new Vector3[]{new Vector3(-1, -1, 0),new Vector3(-1,1, 0),new Vector3(1, 1, 0),new Vector3(1, -1, 0)};
		amesh.normals= new Vector3[] {new Vector3(0,0,1),new Vector3(0,0,1),new Vector3(0,0,1),new Vector3(0,0,1)};

		amesh.triangles = new int[] { 0, 1, 2, 0, 2, 3};

		visible=true;

		//trying to load from texunit
		if(!String.IsNullOrEmpty(texture_unit)){
			// Serialized tables must already hold entry 0. Its grid is reused, and its pixel
			// anchor is turned back into a fraction, which make_unitset then multiplies by the new
			// cell size.
			make_unitset(0, texpack.tu_byname(texture_unit), atl_ssz[0],new Vector2(atl_anc[0].x/atl_csz[0].x, atl_anc[0].y/atl_csz[0].y));
		
		}
		SetAtlas(0);
	}
	
	//======== set up cadr table
	public void resize_atlas(int nsz){
		// Allocates fresh zeroed tables, dropping earlier entries and any tables shared with a
		// copy.
		atl_st=new Vector2[nsz];
		atl_csz=new Vector2[nsz];
		atl_ssz=new Vector2[nsz];
		atl_anc=new Vector2[nsz];
	}
	public void make_atlasset(int anm, Vector2 ast, Vector2 acsz, Vector2 assz, Vector2 aanc){
		atl_st[anm]=ast;
		atl_csz[anm]=acsz;
		atl_ssz[anm]=assz;
		atl_anc[anm]=aanc;
		
		// Only the entry on display is refreshed; other entries take effect when selected.
		if(atl_i==anm)SetAtlas (atl_i);	
	}
	
	/// <summary>
	/// создает набор в атласе <param name="_tu">из доступных клеток в наборе текстур</param>
	/// </summary>
	/// <param name="anm">индекс атласа</param>
	/// <param name="_tu">набор клеток</param>
		public void make_unitset(int anm, texunit _tu){
			
			make_unitset (anm, _tu, _tu.cdrs, _tu.anc);
		
		}
	/// <summary>
	/// создает набор в атласе <param name="_tu">из доступных клеток в наборе текстур</param>
	/// </summary>
	/// <param name="anm">индекс атласа</param>
	/// <param name="_tu">набор клеток</param>
	/// <param name="_crs">разрешение частей</param>
	/// <param name="_anc">якорь</param>
	public void make_unitset(int anm, texunit _tu, Vector2 _crs, Vector2 _anc){
			var mtx0=_tu.texture();
			var mtx1=_tu.a_texture();
			// Only entry 0 changes the texture, so other entries must come from the same sheet.
			if(anm==0)SetTexture(mtx0);

			// When the unit has a separate alpha texture, a mask material replaces the current
			// one, discarding any shader or colour set before.
			if(mtx1){
				is_2tex_alpha=true;
				arenderer.material = new Material(Shader.Find("Castom/AlfaMask"));
				arenderer.material.SetTexture ("_MainTex", mtx0);
				arenderer.material.SetTexture ("_Mask", mtx1);
			}
			texture_unit=_tu.name; name="atlas_"+texture_unit;
			
			// Cell size is the unit rectangle split by the grid. For example, a 256 by 128
			// rectangle at (0,0) with grid (4,2) gives 64 by 64 cells and stored origin (0,64),
			// the lower edge of the first row. The fractional anchor becomes rounded pixels, so
			// (0.5,0.5) gives (32,32).
			var mre=new Vector2(_tu.rct.z/_crs.x, _tu.rct.w/_crs.y);
			var mst=new Vector2(_tu.rct.x, _tu.rct.y+mre.y);
			atl_st[anm]=mst; atl_csz[anm]=mre; atl_ssz[anm]=_crs;
			atl_anc[anm]=new Vector2(Mathf.Round(_anc.x*mre.x), Mathf.Round(_anc.y*mre.y));
			
			// The scale comes from texpack, overwriting any earlier SetScale.
			float sclk=texpack.scl_k;
				SetScale(sclk);

			if(atl_i==anm)SetAtlas(atl_i);
		}
	
	/// <summary>
	/// создает единственный атлас и размещает на текстуре
	/// </summary>
	public void make_fullatlas(){
		// One cell spanning the whole texture, with a centred anchor.
		atl_st[0]=new Vector2(0,tex_sz.y);
		atl_csz[0]=new Vector2(tex_sz.x,tex_sz.y);;
		atl_ssz[0]=new Vector2(1,1);
		atl_anc[0]=new Vector2(tex_sz.x*0.5f,tex_sz.y*0.5f);
		SetAtlas (0);
	}	

	/// <summary>
	/// make_fullatlastile the atlas with tile parameters.
		/// </summary>
		public void make_fullatlastile(float _tlx, float _tly){
		// Cell and grid grow by the tile factors, so the first frame's UVs span _tlx by _tly
		// texture widths. With a repeating wrap mode the image repeats that many times, and the
		// quad grows to match.
		atl_st[0]=new Vector2(0,tex_sz.y);
		atl_csz[0]=new Vector2(tex_sz.x*_tlx,tex_sz.y*_tly);;
		atl_ssz[0]=new Vector2(_tlx,_tly);
		atl_anc[0]=new Vector2(tex_sz.x*0.5f*_tlx,tex_sz.y*0.5f*_tly);
		SetAtlas (0);
			}
		public void crop_atlesset(Vector4 _cr){
			// Trims only entry 0 by pixel margins: x from the left, y from the bottom, z from the
			// right, w from the top. For example, origin (0,64) and size (64,64) cropped by
			// (2,3,4,5) become origin (2,61) and size (58,56).
			int i=0;
			atl_st[i]=new Vector2(atl_st[i].x+_cr.x, atl_st[i].y-_cr.y);
			atl_csz[i]=new Vector2(atl_csz[i].x-(_cr.x+_cr.z), atl_csz[i].y-(_cr.y+_cr.w));
			SetScale(scl);
			if(atl_i==i)SetAtlas(atl_i);

		}
	
	//======== set vars and parameters
	public void SetTexture(Texture2D txr){
		if(texture!=txr){
			texture=txr; arenderer.material.mainTexture=texture;
			// A null texture leaves size (1,1), which keeps SetAtlas's divisions by tex_sz
			// non-zero.
			if(texture)tex_sz=new Vector2(texture.width,texture.height);
			else tex_sz=new Vector2(1,1);
		}
	}

	public void SetAtlas(int atl){
		atl_i=atl;
		// Records only the index until the tables exist. Example: a 512 px texture with origin
		// (0,64) and cell (64,64) gives c_atl_st (0,1) and a cell UV size of (0.125,0.125).
		if(atl_st!=null && atl_st.Length!=0){
			
			c_atl_st=new Vector2(atl_st[atl_i].x/tex_sz.x, 1-(atl_st[atl_i].y-atl_csz[atl_i].y)/tex_sz.y);
			c_atl_csz=new Vector2(atl_csz[atl_i].x/tex_sz.x, atl_csz[atl_i].y/tex_sz.y);
			c_atl_ssz=atl_ssz[atl_i];
			c_cnt=(int)(c_atl_ssz.x*c_atl_ssz.y);
			
			anch=new Vector2(atl_anc[atl_i].x/atl_csz[atl_i].x, atl_anc[atl_i].y/atl_csz[atl_i].y);
			
			SetScale(scl);
			// Every entry change restarts at frame 0.
			SetCadr(0);
		}
	}

	///	<summary>
	/// Sets the tx rot.
	/// установить поворот текстуры в 90град. аргумент задаёт кличество
	///</summary>
	public void SetTexRotation(int _ntr){
		if(tx_rot!=_ntr){
			tx_rot=_ntr;
			
			UpdateTexscale();
		}
	}
	
	public void SetScale(Vector2 nscl){
		scl=nscl;

		// 1/32, meaning 32 texture pixels per world unit at scale 1; a 64 px cell at scale 0.5 is
		// therefore 1 unit wide.
		float dmk=0.03125f;
		
		// asize mirrors the quad width and height that UpdateTexscale builds.
		asize=new Vector2(atl_csz[atl_i].x*dmk*scl.x*tile.x, atl_csz[atl_i].y*dmk*scl.y*tile.y);
		
		UpdateTexscale();	
	}
	public void SetScale(float nsclf){
		SetScale(new Vector2(nsclf,nsclf));
	}
	/// <summary>
	/// multipy Sprite scale.
	/// </summary>
	/// <param name="sclk">Scaling factor.</param>
	public void MulScale(float sclk){SetScale(scl*sclk);}
	
	public void SetTile(Vector2 _tl){
		// mainTextureScale repeats the image on the material, and the quad is enlarged by the same
		// factor.
		tile=_tl; arenderer.material.mainTextureScale=_tl;
		SetScale (scl);
	}
	
	/// <summary>
	/// Sets the texture on white mask plus colorized shader	/// </summary>
	/// <param name="tx_nm">Tex_nm.</param>
	public void Set2tex_alpha_col(String tx_nm){
			Set2tex_alpha(tx_nm);	
			SetColorizedShader();
	}
	
	/// <summary>
	/// Sets the texture on white mask
	/// </summary>
	/// <param name="tx_nm">Tex_nm.</param>
	public void Set2tex_alpha(String tx_nm){
		is_2tex_alpha=true;
		// Loads the main image from tex/<name> and the mask from tex/_alpha/<name>. tex_sz is kept
		// when the load fails, and UVs are not recomputed here.
		texture=(Texture2D)Resources.Load ("tex/"+tx_nm, typeof(Texture2D));
		if(texture)tex_sz=new Vector2(texture.width,texture.height);
		arenderer.material = new Material(Shader.Find("Castom/AlfaMask"));
		arenderer.material.SetTexture ("_MainTex", texture);
		arenderer.material.SetTexture ("_Mask", (Texture2D)Resources.Load ("tex/_alpha/"+tx_nm, typeof(Texture2D)));
	}
		
	/// <summary>
	/// Sets the texture on custom mask
	/// </summary>
	/// <param name="mask_tex">Mask tex.</param>
	public void Set2tex_alpha(Texture2D mask_tex){
			if(mask_tex){
				is_2tex_alpha=true;
				// Keeps the current main texture under the new mask material; a null mask changes
				// nothing.
				var oldtex=(Texture2D)arenderer.material.mainTexture;
				arenderer.material = new Material(Shader.Find("Castom/AlfaMask"));
				arenderer.material.SetTexture ("_MainTex", oldtex);
				arenderer.material.SetTexture ("_Mask", mask_tex);
			}
		}
	
	//ШЕЙДЕРЫ
	/// <summary>
	/// Устанавливает шейдер материала
	/// </summary>
	/// <param name="shd">устанавливаемый шейдер</param>
	public void SetShader(Shader shd){
		arenderer.material.shader=shd;
	}
		
	/// <summary>
	/// выставить шейдер с нетронутый изображением без Альфы
	/// </summary>
	public void SetOpaqueShader(){SetShader(Shader.Find("Added/TextureOnly"));}

	/// <summary>
	/// выставить шейдер с возможностью перекрашивания
	/// </summary>
	public void SetColorizedShader() {
		// The shader choice follows is_2tex_alpha, so a masked sprite keeps its mask.
		SetShader (colorizedShader (is_2tex_alpha));
	}
	
	public static Shader colorizedShader(bool is_2tex){
			Shader _sr=null;
			if(!is_2tex)_sr=Shader.Find("Added/SimpleAlpha");
			else _sr=Shader.Find("Castom/AlfaMask_col");
			return _sr;
	}
		
	public void SetColor(Color col){arenderer.material.color=col;}
	/// <summary>
	/// Only alpha changes; the colour channels are kept.
	/// </summary>
	public void SetAlpha(float _alp){var mcol=arenderer.material.color;mcol.a=_alp; arenderer.material.color=mcol;}
	public void SetAnchor(Vector2 nanc){anch=nanc; UpdateTexscale();}
	
	public void SetVisible(bool vs){
		if(visible!=vs){visible=vs;
			// Hiding empties the triangle list while vertices and UVs stay, so showing again
			// restores the same frame.
			if(visible){amesh.triangles = new int[] { 0, 1, 2, 0, 2, 3};}
				else {amesh.triangles = new int[] {};}
		}
	}
	
	//======== mesh methodsd
	public void UpdateTexscale(){
		float dmk=0.03125f;
		
		float dxm=atl_csz[atl_i].x*scl.x*tile.x*dmk;
		float dym=atl_csz[atl_i].y*scl.y*tile.y*dmk;
		
		// amn is -anch.x and amp is -anch.y, so the quad spans from -anch to 1-anch of its size
		// around the origin. For example, anch (0.25,0.5) on a 2 unit wide quad gives x from -0.5
		// to 1.5.
		float amx=1-anch.x;
		float amn=amx-1;
		float amy=1-anch.y;
		float amp=amy-1;
		
		if(tx_rot==0){
			amesh.vertices= new Vector3[]{new Vector3(dxm*amn, dym*amp, 0),new Vector3(dxm*amn, dym*amy, 0),new Vector3(dxm*amx, dym*amy, 0),new Vector3(dxm*amx, dym*amp, 0)};}
			else if(tx_rot==1){
				// Each turn maps (x,y) to (-y,x), a quarter turn anticlockwise; 2 negates both
				// coordinates and 3 maps to (y,-x).
				amesh.vertices= new Vector3[]{new Vector3(-dym*amp, dxm*amn, 0),new Vector3(-dym*amy, dxm*amn, 0),new Vector3(-dym*amy, dxm*amx, 0),new Vector3(-dym*amp, dxm*amx, 0)};}
			else if(tx_rot==2){
				amesh.vertices= new Vector3[]{new Vector3(-dxm*amn, -dym*amp, 0),new Vector3(-dxm*amn, -dym*amy, 0),new Vector3(-dxm*amx, -dym*amy, 0),new Vector3(-dxm*amx, -dym*amp, 0)};}
			else if(tx_rot==3){
				amesh.vertices= new Vector3[]{new Vector3(dym*amp, -dxm*amn, 0),new Vector3(dym*amy, -dxm*amn, 0),new Vector3(dym*amy, -dxm*amx, 0),new Vector3(dym*amp, -dxm*amx, 0)};}
		
		// Vertices changed, so the bounds are recomputed.
		amesh.RecalculateBounds();
		
	}
	/// <summary>
	/// Sets the cadr.
	/// выставить кадр из набора, заданного в атласе
	/// </summary>
	/// <param name="cdr">Cdr.</param>
	public void SetCadr(int cdr){
		cadr_i=cdr;
		// Frames run left to right, then top to bottom, and rows past the last are clamped to it.
		// With grid (4,2) and the SetAtlas example, frame 5 is column 1, row 1, with u from 0.125
		// to 0.25 and v from 0.875 down to 0.75.
		int mtx=(int)(cadr_i%c_atl_ssz.x);
		int mty=(int)(cadr_i/c_atl_ssz.x);
		if(mty>=c_atl_ssz.y)mty=(int)c_atl_ssz.y-1;
		
		var cst=new Vector2(c_atl_st.x+mtx*c_atl_csz.x, c_atl_st.y-mty*c_atl_csz.y);
		var cen=new Vector2(cst.x+c_atl_csz.x, cst.y-c_atl_csz.y);
		// UV order matches the vertex order set in Awake: bottom-left, top-left, top-right,
		// bottom-right.
		amesh.uv = new Vector2[] { new Vector2(cst.x,cen.y),new Vector2(cst.x,cst.y),new Vector2(cen.x,cst.y),  new Vector2(cen.x,cen.y)};
	}
}
