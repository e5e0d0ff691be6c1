/*
 * Supplies the party invite row's prefab key and resets its scale to one.
 */
using UnityEngine;

public class UIPartyInviteSlot : UIContainerRoot {
	
	public static int GetPrefabPathKey()
	{
		return 351226;
	}
	
	public override void InitializeResoucre()
	{
		this.transform.localScale = Vector3.one;
	}
}
