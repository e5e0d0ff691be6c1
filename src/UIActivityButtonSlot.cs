using UnityEngine;

/// <summary>
/// Prefab root for one tab button of the activity screen.
/// </summary>
public class UIActivityButtonSlot : UIContainerRoot
{
	public static int GetPrefabPathKey()
	{
		return 1000002;
	}

	public override void InitializeResoucre()
	{
		this.transform.localScale = Vector3.one;
	}
}
