using UnityEngine;
using System.Collections;

// The helper data from the level server: files.getFeed waits on getFeed before it applies a plain level
// in server mode; the text goes to files.lhstr, where the helper data is kept.
public class hlp_php
{
	public static hlp_php w = new hlp_php();
	
	public virtual IEnumerator getFeed(string URL) {
		WWW feed = new WWW(URL);
		yield return feed;
		if (feed.error != null) {
			Debug.Log("ERROR: " + URL + ": " + feed.error);
			feed.Dispose();
			yield break;
		}
		files.lhstr = feed.text;
		feed.Dispose();
	}
}
