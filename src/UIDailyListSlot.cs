/*
 * Gives the daily list slot prefab's path key and resets its scale to one.
 */
using UnityEngine;

public class UIDailyListSlot : UIContainerRoot
{
	public static int GetPrefabPathKey() {
		return 980003;
	}
	
	public override void InitializeResoucre ()
	{
		this.transform.localScale = Vector3.one;
	}
}
