/*
 * Container with a fixed prefab path key; resource setup resets its local scale to one.
 */
using UnityEngine;

public class UICommonModeSlot : UIContainerRoot
{
	public static int GetPrefabPathKey()
	{
		return 351219;
	}

    public override void InitializeResoucre()
    {
        transform.localScale = Vector3.one;
    }
}
