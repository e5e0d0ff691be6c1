/*
 * Cash shop slot container with a fixed prefab key, its scale reset to one on initialization.
 */
using UnityEngine;

public class UICashShopSlot : UIContainerRoot
{
	
	public static int GetPrefabPathKey()
	{
		return 351215;
	}
	public override void InitializeResoucre()
	{
		this.transform.localScale = Vector3.one;
	}
}
