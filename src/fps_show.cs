using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class fps_show : MonoBehaviour
{
	[NonSerialized]
	public static fps_show w;
	public mlabel ml;
	private float updateInterval = 1f;
	private double lastInterval;
	private int frames;
	[NonSerialized]
	public static Vector3 fpsp = new Vector3((float)(-5), (float)14, (float)(-60));
	public static fps_show create()
	{
		fps_show result;
		if (w)
		{
			result = w;
		}
		else
		{
			GameObject gameObject = new GameObject();
			gameObject.name = "fps_show";
			gameObject.transform.parent = control.w.transform;
			gameObject.transform.position = fpsp;
			fps_show fps_show = (fps_show)gameObject.AddComponent(typeof(fps_show));
			fps_show.init();
			result = fps_show;
		}
		return result;
	}
	public static void delete()
	{
		if (w)
		{
			global::UnityEngine.Object.Destroy(w.gameObject);
			// Destroy takes effect at frame end, so w is cleared now to let create build a new
			// counter at once.
			w = null;
		}
	}
	public virtual void init()
	{
		fps_show.w = this;
		this.ml = mlabel.create_label(new Vector2((float)0, (float)0), "0", 0.5f);
		this.ml.SetColor(new Color(0.8039216f, 0.84313726f, (float)1, (float)1));
		this.ml.SetSize(0.3f);
		this.ml.transform.parent = base.transform;
		this.ml.transform.localPosition = new Vector3((float)0, (float)0, (float)0);
		this.lastInterval = (double)Time.realtimeSinceStartup;
	}
	public virtual void Update()
	{
		Vector2 vector = control.w.mcam.position;
		// The sum is a Vector2, so only x and y of fpsp are kept and z becomes 0.
		base.transform.position = (vector + (Vector2)fps_show.fpsp);
		this.frames++;
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		if (realtimeSinceStartup > this.lastInterval + this.updateInterval)
		{
			// Average over the interval, e.g. 61 frames in 1.02 s gives about 59.8, shown as "60
			// fps".
			float num = (float)(((float)0 + (float)this.frames) / (realtimeSinceStartup - this.lastInterval));
			this.ml.SetText(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, (object)Mathf.Round(num)), " fps"));
			this.frames = 0;
			this.lastInterval = (double)realtimeSinceStartup;
		}
	}
}
