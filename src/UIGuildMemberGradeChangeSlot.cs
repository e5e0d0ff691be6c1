/*
 * Pooled grade change prefab root: gives its path key and resets scale to one.
 */
using UnityEngine;

public class UIGuildMemberGradeChangeSlot : UIContainerRoot
{
    public static int GetPrefabPathKey()
    {
        return 4316;
    }

    public override void InitializeResoucre()
    {
        base.transform.localScale = Vector3.one;
    }
}
