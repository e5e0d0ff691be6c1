using UnityEngine;

/// <summary>
/// Wrap modes by name for the animation controller's Play calls of the Drake states.
/// </summary>
public static class XWrapMode
{
	public const WrapMode Once = WrapMode.Once;
	public const WrapMode Loop = WrapMode.Loop;
}
