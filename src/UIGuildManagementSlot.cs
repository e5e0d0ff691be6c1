/*
 * Pooled guild row prefab root: gives its path key and resets scale to one.
 */
using UnityEngine;

public class UIGuildManagementSlot : UIContainerRoot
{
    public static int GetPrefabPathKey()
    {
        return 4284;
    }

    public override void InitializeResoucre()
    {
        base.transform.localScale = Vector3.one;
    }
}
