/*
 * Root component of the rune scroll row prefab, found by its path key; InitializeResoucre resets
 * its scale to one.
 */
using UnityEngine;

public class UIRuneScrollSlot : UIContainerRoot
{
    public static int GetPrefabPathKey()
    {
        return 351271;
    }

    public UIRuneScrollSlot() : base()
    {
    }

    public override void InitializeResoucre()
    {
        transform.localScale = Vector3.one;
    }
}
