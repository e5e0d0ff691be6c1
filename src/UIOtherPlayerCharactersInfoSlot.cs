/*
 * Supplies the character info row's prefab key and resets its scale to one.
 */
using UnityEngine;

public class UIOtherPlayerCharactersInfoSlot : UIContainerRoot {
	
	public static int GetPrefabPathKey()
	{
		return 351225;
	}
	
	public override void InitializeResoucre()
	{
		this.transform.localScale = Vector3.one;
	}
}
