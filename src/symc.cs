/*
 * Bundles a time tm, integers fo and ml, and position fp, all set together.
 */
using UnityEngine;
using System;

// исходные параметры функции
[System.Serializable]
public class symc {
	public float tm;
	public int fo;
	public Vector2 fp;
	public int ml;
	public symc(float tm0,int fo0, Vector2 fp0, int ml0) {
		tm = tm0; fo = fo0; fp = fp0; ml = ml0;
	}
}//clss
