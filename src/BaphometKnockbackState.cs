/*
 * Treats knockback like ordinary damage, reusing the damaged-state flow with the damage_001 clip.
 */
using UnityEngine;

public class BaphometKnockbackState : MonsterDamagedState
{
    public BaphometKnockbackState(MonsterRootBase owner) : base(owner)
    {

    }

    public override string GetAniClipName()
    {
        return EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.damage_001);
    }
}
