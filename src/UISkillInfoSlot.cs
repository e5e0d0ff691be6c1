/*
 * Root component of the skill info row prefab, loaded by its GetPrefabPathKey key;
 * InitializeResoucre resets its scale to one.
 */
using UnityEngine;
using ProtocolEnum;
using Constants;

public class UISkillInfoSlot : UIContainerRoot
{
    public static int GetPrefabPathKey()
    {
        return 351232;
    }

    public UISkillInfoSlot() : base()
    {
    }

    public override void InitializeResoucre()
    {
        transform.localScale = Vector3.one;
    }
}
