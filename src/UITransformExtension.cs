/*
 * Lets UI code call UIContainerRoot's child helpers as extension methods on a parent Transform;
 * each method passes its arguments through unchanged and returns UIContainerRoot's result, so the
 * rules for finding, creating and binding children are kept in UIContainerRoot alone.
 */
using UnityEngine;

/// <summary>
/// The UIContainerRoot child lookups written on the parent transform:
/// parent.FindChildComponent&lt;T&gt;("name"), parent.CreateChild&lt;T&gt;(key, "name", position),
/// parent.AddInputDelegate&lt;T&gt;("name", del).
/// </summary>
public static class UITransformExtension
{
	public static T FindChildComponent<T>(this Transform parentTransform, string childName)
		where T : Component
	{
		return UIContainerRoot.FindChildComponent<T>(parentTransform, childName);
	}

	public static T CreateChild<T>(this Transform parentTransform, int pathKey, string childName, Vector3 position)
		where T : Component
	{
		return UIContainerRoot.CreateChild<T>(parentTransform, pathKey, childName, position);
	}

	/// <summary>
	/// The constraint on T limits this to AutoSpriteControlBase controls, the only kind this
	/// extension binds an EZInputDelegate to.
	/// </summary>
	public static T AddInputDelegate<T>(this Transform parentTransform, string childName, EZInputDelegate del)
		where T : AutoSpriteControlBase
	{
		return UIContainerRoot.AddInputDelegate<T>(parentTransform, childName, del);
	}
}
