// The prefabs that the game loads from Resources (objs/...), as the editor would have saved them.
using UnityEngine;

public static class prefabs
{
	public static void register() { }
}
