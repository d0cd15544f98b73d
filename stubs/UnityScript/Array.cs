// Stand-in for the UnityScript runtime's UnityScript.Lang.Array: a growable list of objects with its length and a sort by a compare function.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : ArrayList
	{
		public int length { get { return Count; } }

		public void Sort(Delegate cmp) { Sort(Comparer<object>.Create((a, b) => (int)cmp.DynamicInvoke(a, b))); }
	}
}
