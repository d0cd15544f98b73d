// Stand-in for the ex2D sprite-font plugin: the components keep what is set on them and draw nothing.
using UnityEngine;

public class exBitmapFont : Object {}

public class exPlane : MonoBehaviour
{
	public enum Anchor { MidRight }
	public Anchor anchor;
}

public class exSpriteFont : exPlane
{
	public exBitmapFont fontInfo;
	public string text;
}

public class exPixelPerfect : MonoBehaviour {}
