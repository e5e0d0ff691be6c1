/*
 * Quest slot prefab that sets its scale to one on resource initialization.
 */
using UnityEngine;
public class UIQuestSlot : UIContainerRoot
{
	public static int GetPrefabPathKey()
	{
		return 351229;
	}

	public override void InitializeResoucre()
	{
		base.transform.localScale = Vector3.one;
	}
}
