using UnityEngine;

/// <summary>
/// Prefab root for one reward row of the activity screen.
/// </summary>
public class UIActivitySlot : UIContainerRoot
{
	public static int GetPrefabPathKey()
	{
		return 1000003;
	}

	public override void InitializeResoucre()
	{
		this.transform.localScale = Vector3.one;
	}
}
