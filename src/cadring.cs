/*
 * Steps an existing mesh's UVs across a grid of equal frames. The first frame's rectangle is taken
 * from the UVs the mesh already has when Awake runs.
 */
using UnityEngine;

 public class cadring : MonoBehaviour {
	public Vector2 cadrs=new Vector2(1,1);
	Vector2 c_st=new Vector2(0,0);
	Vector2 c_sz=new Vector2(0,0);
	Vector2 tex_sz;
	public int cadr;
	
	public Mesh cmesh;
	
	//=============== методы
	//=========== delegates
	public void Awake(){
		cmesh=((MeshFilter)gameObject.GetComponent(typeof(MeshFilter))).mesh;
		var mv2m=cmesh.uv;
		texture_changer mchm=(texture_changer)gameObject.GetComponent(typeof(texture_changer));
		if(mchm)mchm.Start();
		var mtx=(Texture2D)renderer.material.mainTexture;
		tex_sz=new Vector2(mtx.width, mtx.height);
		int mcnt=mv2m.Length;
		// UV 2 is the frame origin and UV 1 minus UV 2 is one frame's size, so the mesh must start
		// out showing exactly the first frame.
		c_st=mv2m[2];
		c_sz=mv2m[1]-mv2m[2];
	}
	
	public Vector2 GetSize(){
		var mbnd=cmesh.bounds;
		return new Vector2(mbnd.size.x, mbnd.size.y);
	}
	
	public void SetTexture(Texture2D tx){
		renderer.material.mainTexture=tx;
		tex_sz=new Vector2(tx.width, tx.height);
	}
	
	public void SetCadr(int cn){
		int cxc=(int)cadrs.x, cxy=(int)cadrs.y;
		// Frame numbers wrap at columns times rows; grid (4,2) maps 9 to 1, which is column 1 of
		// row 0.
		cn=cn%(cxc*cxy);
		var mcadr=new Vector2(c_st.x+c_sz.x*(cn%cxc), c_st.y+c_sz.y*(cn/cxc));
		cmesh.uv = new Vector2[] { new Vector2(mcadr.x,mcadr.y+c_sz.y),new Vector2(mcadr.x+c_sz.x,mcadr.y+c_sz.y),new Vector2(mcadr.x,mcadr.y),  new Vector2(mcadr.x+c_sz.x,mcadr.y)};
		cadr=cn;
		}
}
