/*
 * Returns the prefab path key its slot container loads by, and resets scale to one on
 * initialization.
 */
using UnityEngine;

public class UIAsyncPvpChallengeSlot : UIContainerRoot
{
    public static new int GetPrefabPathKey()
    {
        return 4674;
    }

    public override void InitializeResoucre()
    {
        transform.localScale = Vector3.one;
    }
}
