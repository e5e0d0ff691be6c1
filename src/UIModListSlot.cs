/*
 * Supplies the mod list row's prefab key and resets its scale to one.
 */
using UnityEngine;

public class UIModListSlot : UIContainerRoot {
	
	public static int GetPrefabPathKey()
	{
		return 1000241;
	}
	
	public override void InitializeResoucre()
	{
		this.transform.localScale = Vector3.one;
	}
}
