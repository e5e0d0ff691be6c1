/*
 * Prefab component for recommended slots; supplies the path key and resets scale.
 */
using UnityEngine;

public class UIFriendRecommendedSlot : UIContainerRoot
{
	public static int GetPrefabPathKey()
	{
		return 4011;
	}

	public override void InitializeResoucre()
	{
		base.transform.localScale = Vector3.one;
	}
}
