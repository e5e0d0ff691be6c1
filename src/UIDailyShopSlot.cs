/*
 * Container for the daily shop slot prefab. It supplies the pool path key and resets scale on
 * initialization.
 */
using UnityEngine;

public class UIDailyShopSlot : UIContainerRoot
{
	#region Constructor
	public UIDailyShopSlot()
	{
		
	}
	#endregion

	#region Method
	public static int GetPrefabPathKey()
	{
		return 568320;
	}

	public override void InitializeResoucre()
	{
		transform.localScale = Vector3.one;
	}
	#endregion
}
