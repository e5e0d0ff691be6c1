/*
 * Runs the stone golem's first skill on the base skill flow. It adds an attack effect on the owner
 * when the animation starts and deletes that effect when the state is left, after the base leave
 * and a nav agent stop.
 */
using UnityEngine;
using Constants;

public class StonegolemSkillActionState : MonsterSkillStateBase
{
    // 성능개선
    protected SimpleEffect _attackEffect;

    // Constructor
    public StonegolemSkillActionState(MonsterRootBase owner)
        : base(owner)
    {
    }

    // 애니메이션 이름 얻기.
    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(Constants.ActorSkillSlot.Skill1);
    }

    // 시작
    public override void Enter()
    {
        base.Enter();
    }

    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();
        _attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_01"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform);
    }

    // 종료
    public override void Leave()
    {
        base.Leave();
        _owner._NavAgentController.Stop(false);

        if (_attackEffect != null)
        {
            // The field is nulled, so running Leave again deletes nothing twice.
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_attackEffect.GetHashCode());
            _attackEffect = null;
        }
    }
}
