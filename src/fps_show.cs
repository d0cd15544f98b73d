/*
 * Shows a frame-rate readout as a label that follows the camera and refreshes about once per
 * second. create returns the single instance held in w or builds one under control.w, and delete
 * destroys it.
 */
using System;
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
	public static Vector3 fpsp = new Vector3(-5, 14, -60);
	public static fps_show create()
	{
		fps_show result;
		if (w)
		{
			result = w;
		}
		else
		{
			GameObject go = new GameObject();
			go.name = "fps_show";
			go.transform.parent = control.w.transform;
			go.transform.position = fpsp;
			fps_show fs = (fps_show)go.AddComponent(typeof(fps_show));
			// init sets w and builds the label, which Update needs before it can set text.
			fs.init();
			result = fs;
		}
		return result;
	}
	public static void delete()
	{
		if (w)
		{
			global::UnityEngine.Object.Destroy(w.gameObject);
			w = null;
		}
	}
	public virtual void init()
	{
		fps_show.w = this;
		this.ml = mlabel.create_label(new Vector2(0, 0), "0", 0.5f);
		this.ml.SetColor(new Color(0.8039216f, 0.84313726f, 1, 1));
		this.ml.SetSize(0.3f);
		this.ml.transform.parent = base.transform;
		this.ml.transform.localPosition = new Vector3(0, 0, 0);
		this.lastInterval = Time.realtimeSinceStartup;
	}
	public virtual void Update()
	{
		Vector2 cam_pos = control.w.mcam.position;
		// The sum is a Vector2, so the assignment sets z to 0.
		base.transform.position = (cam_pos + (Vector2)fps_show.fpsp);
		this.frames++;
		float timeNow = Time.realtimeSinceStartup;
		// Real time is used, so the rate ignores time scaling.
		if (timeNow > this.lastInterval + this.updateInterval)
		{
			// For example, 45 frames over 1.5 seconds gives 30, shown as "30 fps".
			float fps = (float)((0 + (float)this.frames) / (timeNow - this.lastInterval));
			this.ml.SetText(Mathf.Round(fps) + " fps");
			this.frames = 0;
			this.lastInterval = timeNow;
		}
	}
}
