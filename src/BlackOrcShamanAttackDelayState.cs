/*
 * An attack-delay state for this monster that only switches its state type to Animation.
 */
using UnityEngine;

public class BlackOrcShamanAttackDelayState : MonsterAttackDelayState
{
    public BlackOrcShamanAttackDelayState(MonsterRootBase owner) :
        base(owner)
    {
        _stateType = StateType.Animation;
    }
}
