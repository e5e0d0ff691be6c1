/*
 * Pooled post box row prefab component: GetPrefabPathKey gives its resource key and
 * InitializeResoucre resets its scale to one.
 */
using UnityEngine;

public class UIPostBoxSlot : UIContainerRoot
{
	//===============================================================
	static public int		GetPrefabPathKey()
	{
		return 351228;
	}
	//===============================================================
	public override void	InitializeResoucre()
	{
		base.transform.localScale = Vector3.one;
	}
}
