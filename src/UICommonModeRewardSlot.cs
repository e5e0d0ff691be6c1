/*
 * Returns a fixed prefab path key and resets local scale to one.
 */
using UnityEngine;

public class UICommonModeRewardSlot : UIContainerRoot
{
	public static int GetPrefabPathKey()
	{
		return 351218;
	}

	public override void InitializeResoucre()
	{
		this.transform.localScale = Vector3.one;
	}
}
