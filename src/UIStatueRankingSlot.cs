/*
 * Gives the statue ranking slot prefab its path key and sets its local scale back to one.
 */
using UnityEngine;

public class UIStatueRankingSlot : UIContainerRoot
{
	public static int GetPrefabPathKey()
	{
		return 964203;
	}

	public override void InitializeResoucre()
	{
		base.transform.localScale = Vector3.one;
	}
}
