/*
 * Prefab root for one rank row; initialization resets its scale to one.
 */
using UnityEngine;
using UIConstants;

public class UIAsyncPvpRankSlot : UIContainerRoot
{
	public static int GetPrefabPathKey() { return 4675; }	

	public override void InitializeResoucre()
	{
		transform.localScale = Vector3.one;
	}
}
