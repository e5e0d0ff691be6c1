/*
 * Gives the VIP slot prefab its path key and sets its local scale back to one.
 */
using UnityEngine;

public class UIVipSlot : UIContainerRoot
{
	public static int GetPrefabPathKey()
	{
		return 351234;
	}

	public override void InitializeResoucre()
	{
		base.transform.localScale = Vector3.one;
	}
}
