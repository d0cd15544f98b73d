/*
 * A sparkle that spawns as an invisible atlas sprite and waits a random interval. It then grows
 * and shrinks over anm_t0 seconds while spinning, and repeats.
 */
using UnityEngine;

/// <summary>
/// Bless - движущиеся точки на фоне
/// </summary>
 public class blessk : MonoBehaviour {
	public float an_tm=0;
	[System.NonSerialized]public static float anm_t0=0.65f;

	public static blessk create(Transform _par, Vector3 _lpos){
		var mgo=atlas.create (_par, new Vector3(0,0,0), (Texture2D)Resources.Load("tex/objects/binger",typeof(Texture2D)), 1);
		mgo.make_fullatlas();
		mgo.SetScale(0.5f);
		var mbl=mgo.gameObject.AddComponent(typeof(blessk))as blessk;
		// A negative timer is the wait, here 4 to 6 s before the first flash.
		mbl.an_tm=-4-Random.value*2;
		
		mgo.transform.localPosition=_lpos;
		mgo.transform.localScale=new Vector3(0,0,0);
		
		return mbl;
	}
	
	public void Update () {
	var mdt=Time.deltaTime;
	if((an_tm+=mdt)>0){
		if(an_tm<anm_t0){
			var mtm=an_tm/anm_t0;
			// The sine of the phase peaks at mid-flash, so an_tm 0.325 gives scale 0.6, with 1.9
			// turns over the whole flash.
			var mscl=Mathf.Sin(mtm*Mathf.PI)*0.6f;
			transform.eulerAngles=new Vector3(0,0,mtm*360*1.9f);
			transform.localScale=new Vector3(mscl,mscl,mscl);
		}else{	//переназначить значение
			an_tm=-4-Random.value*5;
			transform.localScale=new Vector3(0,0,0);
		}
	}
	}
}
