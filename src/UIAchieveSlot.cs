using UnityEngine;

/// <summary>
/// Prefab root for one achievement row of the achievement screen.
/// </summary>
public class UIAchieveSlot : UIContainerRoot
{
	public static int GetPrefabPathKey()
	{
		return 351213;
	}

	public override void InitializeResoucre()
	{
		this.transform.localScale = Vector3.one;
	}
}
