/*
 * Gives the rank-reward slot prefab its path key and sets its local scale back to one.
 */
using UnityEngine;

public class UIStageRankRewardSlot : UIContainerRoot
{
	public static int GetPrefabPathKey()
	{
		return 351233;
	}

	public override void InitializeResoucre()
	{
		base.transform.localScale = Vector3.one;
	}
}
