/*
 * Gives the friend list slot's prefab key and resets its scale to one when its resource is set up.
 */
using UnityEngine;

public class UIFriendListSlot : UIContainerRoot
{
	public static int GetPrefabPathKey ()
	{
		return 351222;
	}
	
	public override void InitializeResoucre ()
	{
		base.transform.localScale = Vector3.one;
	}
}
