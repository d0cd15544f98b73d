using UnityEngine;


[System.Serializable]
public class dbgr : MonoBehaviour
{
	[System.NonSerialized]
	public static dbgr w;
	
	// fps
	public bool is_make_fps_down;	// для автоматического уменьшения 30 fps
	public float v_;
	public float v_dt; // время для падения
	public Vector2 v_rrp,v_rrv; // rr получается

	public virtual void Awake ()
	{
		w = this;
		is_make_fps_down = false;
	}
	
	public virtual void Update ()
	{
		
	}// update
	
}
