using UnityEngine;
using Constants;

// 기본 공격 디레이
// __2015_SEASON2__
public class SkeletonArcherAttackDelayState : MonsterAttackDelayState
{
    #region ********** Constructor **********
    public SkeletonArcherAttackDelayState( MonsterRootBase owner ) : base( owner )
    {
        // The delay ends with the animation, not with a timer.
        _stateType = StateType.Animation;// 기본 공격 디레이는 애니모션으로 체크함.
    }
    #endregion	// ********** Constructor **********
}
