/*
 * Boss global state for the purple worm. The constructor stops the worm turning toward attackers
 * and sends received buffs through the boss handler, and fury adds attack, attack-speed and
 * move-speed buffs on top of the base fury change.
 */
using UnityEngine;

public class PurpleWormGlobalState : MonsterGlobalState {
    public PurpleWormGlobalState(MonsterRootBase owner)
        : base(owner) {
        _owner._IsLookAttacker = false;
        _afterTakeBuff = AfterTakeBuffBoss;
    }

    /// <summary>
    /// Next-action requests go straight to ActorNextActionThink.
    /// </summary>
    protected override void ChangeNextActionState() {
        _owner._AbsoluteStatKey = Constants.ObjectState.ActorNextActionThink;
    }

    protected override void ChangeFuryState() {
        base.ChangeFuryState();
        float increasedValue = SingletonBase<GameDefines>.Instance.monsterFuryAddAtk;
        float attackSpeed = SingletonBase<GameDefines>.Instance.monsterFuryAddAttackSpeed;
        float moveSpeed = SingletonBase<GameDefines>.Instance.monsterFuryAddMoveSpeed;
        _owner.AddStatusBuffValue(ObjectStatusType.Buff_Per_Atk, increasedValue);
        _owner.AddStatusBuffValue(ObjectStatusType.Buff_AttackSpeed, attackSpeed);
        _owner.AddStatusBuffValue(ObjectStatusType.Buff_MoveSpeed, moveSpeed);
    }
}
