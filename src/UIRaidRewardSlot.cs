/*
 * Pooled prefab component for a raid reward entry; it resets scale when initialized.
 */
using UnityEngine;

public class UIRaidRewardSlot : UIContainerRoot {

	public static int GetPrefabPathKey() { 
        return 4486; 
    }

	public override void InitializeResoucre()
	{
		transform.localScale = Vector3.one;
	}
}
