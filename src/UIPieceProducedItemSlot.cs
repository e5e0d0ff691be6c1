/*
 * Pooled row prefab component: GetPrefabPathKey supplies its resource key and InitializeResoucre
 * resets its scale to one.
 */
using UnityEngine;

public class UIPieceProducedItemSlot : UIContainerRoot
{
	//===============================================================
	static public int		GetPrefabPathKey()
	{
		return 568309;
	}
	//===============================================================
	public override void	InitializeResoucre()
	{
		base.transform.localScale = Vector3.one;
	}
}
