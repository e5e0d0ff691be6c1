/*
 * Gives its container a fixed prefab path key and resets local scale to one.
 */
using UnityEngine;

public class UIResultBuyItemSlot : UIContainerRoot
{
    public static int GetPrefabPathKey()
    {
        return 351375;
    }

    public override void InitializeResoucre()
    {
        transform.localScale = Vector3.one;
    }
}
