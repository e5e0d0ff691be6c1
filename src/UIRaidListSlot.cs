/*
 * Pooled prefab component for a raid list entry; it resets scale when initialized.
 */
using UnityEngine;

public class UIRaidListSlot : UIContainerRoot {

	public static int GetPrefabPathKey() { 
        return 4318; 
    }

	public override void InitializeResoucre()
	{
		transform.localScale = Vector3.one;
	}
}
