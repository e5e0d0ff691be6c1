/*
 * Attack-delay state for the colossus that turns trace movement off and marks itself an animation
 * state.
 */
using OBTARIX;
using UnityEngine;

public class ColossusBaseAttackDelayState : MonsterAttackDelayState
{
    public ColossusBaseAttackDelayState(MonsterRootBase owner)
        : base(owner)
    {
        _isTraceMove = false;
        _stateType = StateType.Animation;
    }
}
