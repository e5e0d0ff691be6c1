/*
 * Gives the instant-complete slot prefab its path key and sets its local scale back to one.
 */
using UnityEngine;

public class UIStageInstantCompleteItemSlot : UIContainerRoot
{
	public static int GetPrefabPathKey()
	{
		return 4671;
	}

	public override void InitializeResoucre()
	{
		base.transform.localScale = Vector3.one;
	}
}
