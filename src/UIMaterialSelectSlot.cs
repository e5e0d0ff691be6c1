/*
 * Container root for a material selection slot prefab that reports its prefab path key and resets
 * its scale to one when resources are initialized.
 */
using UnityEngine;

public class UIMaterialSelectSlot : UIContainerRoot
{
    public static int GetPrefabPathKey()
    {
        return 351224;
    }

    public UIMaterialSelectSlot()
    {
    }

    public override void InitializeResoucre()
    {
        transform.localScale = Vector3.one;
    }
}
