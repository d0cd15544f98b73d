// Stand-in for the UnityScript runtime's Boo.Lang.Runtime.RuntimeServices: the members that the game's converted scripts call.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string a, object b) { return a + b; }

		public static object Coerce(object v, Type t) { return v == null || t.IsInstanceOfType(v) ? v : Convert.ChangeType(v, t); }

		public static bool ToBool(object v) { return v is bool b ? b : v != null; }
	}
}
