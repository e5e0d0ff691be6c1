/*
 * View component for a guild slot prefab that returns its path key and resets its scale to one.
 */
using UnityEngine;

// UIGuildSlot
public class UIGuildSlot : UIContainerRoot
{
    public static int GetPrefabPathKey()
    {
        return 4037;
    }

    public override void InitializeResoucre()
    {
        this.transform.localScale = Vector3.one;
    }
}
