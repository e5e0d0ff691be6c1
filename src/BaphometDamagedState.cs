/*
 * Keeps the shared damaged-state flow but always names damage_001 as the clip to play when hit.
 */
using UnityEngine;

public class BaphometDamagedState : MonsterDamagedState
{
    public BaphometDamagedState(MonsterRootBase owner) : base(owner)
    {
    }

    public override string GetAniClipName()
    {
        return EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.damage_001);
    }
}
