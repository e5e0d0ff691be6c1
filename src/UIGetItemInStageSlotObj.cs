/*
 * Pooled item slot prefab root: gives its path key and resets scale to one.
 */
using UnityEngine;

public class UIGetItemInStageSlotObj : UIContainerRoot
{
    public static int GetPrefabPathKey()
    {
        return 351223;
    }

    public override void InitializeResoucre()
    {
        base.transform.localScale = Vector3.one;
    }
}
