/*
 * Prefab component for a pet slot that reports its pool path key and resets its scale to one.
 */
using UnityEngine;

public class UIPetInfoSlot : UIContainerRoot
{
    #region

    public UIPetInfoSlot()
    {
        
    }

    public static int GetPrefabPathKey()
    {
        return 351227;
    }

    public override void InitializeResoucre()
    {
        transform.localScale = Vector3.one;
    }

    #endregion
}
