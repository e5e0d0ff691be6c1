/*
 * Gives its container a fixed prefab path key and resets local scale to one.
 */
using UnityEngine;

public class UIResultBuyRuneSlot : UIContainerRoot
{
    public static int GetPrefabPathKey()
    {
        return 351230;
    }

    public override void InitializeResoucre()
    {
        transform.localScale = Vector3.one;
    }
}
