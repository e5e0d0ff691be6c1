/*
 * Returns a fixed prefab path key and resets local scale to one.
 */
using UnityEngine;

public class UIChatGroundChannelListSlot : UIContainerRoot
{
	public static int GetPrefabPathKey()
	{
		return 1000007;
	}

	public override void InitializeResoucre()
	{
		this.transform.localScale = Vector3.one;
	}
}
