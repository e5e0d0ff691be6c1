using UnityEngine;

/// <summary>
/// 몬스터 Harpy의 스킬 1번째 스킬 사용
/// </summary>
public class HarpySkillAction3State : MonsterSkillStateBase
{
    /// <summary> 공격 이펙트 </summary>
    protected SimpleEffect _attackEffect = null;

    /// <summary>
    /// Harpy area attack. It plays the base skill animation with an attached effect and applies its
    /// buffs on the Attack animation event.
    /// </summary>
    public HarpySkillAction3State(MonsterRootBase owner)
        : base(owner)
    {

    }

    /// <summary>
    /// 스킬 이펙트 이름 얻기
    /// </summary>    
    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(3);
    }

    public override void Enter()
    {
        base.Enter();        
    }

    /// <summary>
    /// 스킬 애니메이션 실행
    /// </summary>
    public override void StartSkillAnimation()
    {        
        // The effect is parented to the owner, so it follows the Harpy until Leave deletes it.
        base.StartSkillAnimation();

        //이펙트 생성
        _attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("atk03"), "AssetBundleCacheAutoDelete", _owner.transform);
    }

    public override void Update()
    {
        base.Update();
    }

    public override void Leave()
    {
        base.Leave();

        //이펙트 삭제
        if (_attackEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_attackEffect.GetHashCode());
            _attackEffect = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isFinish = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                AnimationEvent aniEvt = evt as AnimationEvent;
                switch (aniEvt._AniEventType)
                {                    
                    case AnimationEventType.Attack:
                        {
                            // Buffs are copied before sending so the stored list stays unchanged,
                            // and they are distributed to whatever targets the manager finds.
                            var buffs = GameUtil.CloneBuffList(_BuffEvents);
                            _owner.SetSendBuffEvents(buffs);

                            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);
                        }
                        // Attack is consumed here, so the base class never sees it; EndAni and
                        // other events fall through to the base.
                        isFinish = true;
                        break;
                }
                break;
        }

        //끝남 판정이면 리턴
        if (isFinish)
            return true;

        //상속 호출규칙에 따른 부모 함수 호출
        return base.OnMessage(senderObj, evt);
    }
}

/// <summary>
/// 몬스터 Harpy의 SkillAction0 상태
/// </summary>
public class HarpySkillAction0State : MonsterSkillAction5Base
{
    public HarpySkillAction0State(MonsterRootBase owner)
        : base(owner)
    {

    }
}

/// <summary>
/// 몬스터 Harpy의 공격 지연 상태
/// </summary>
public class HarpyAttackDelayState : MonsterAttackDelayState
{
    public HarpyAttackDelayState(MonsterRootBase owner)
        : base(owner)
    {

    }
}

/// <summary>
/// 몬스터 Harpy의 피격 상태
/// </summary>
public class HarpyDamagedState : MonsterDamagedState
{
    public HarpyDamagedState(MonsterRootBase owner)
        : base(owner)
    {

    }
}

/// <summary>
/// 몬스터 Harpy의 넉백 상태
/// </summary>
public class HarpyKnockBackState : MonsterKnockBackState
{
    public HarpyKnockBackState(MonsterRootBase owner)
        : base(owner)
    {

    }
}

/// <summary>
/// 몬스터 Harpy의 기절 상태
/// </summary>
public class HarpyStunState : MonsterStunState
{
    public HarpyStunState(MonsterRootBase owner)
        : base(owner)
    {

    }
}

/// <summary>
/// 몬스터 Harpy의 스폰위치 복귀 상태
/// </summary>
public class HarpyReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
    public HarpyReturnToSpawnPosState(MonsterRootBase owner)
        : base(owner)
    {

    }
}

/// <summary>
/// 몬스터 Harpy의 죽음 상태
/// </summary>
public class HarpyDieState : MonsterDieState
{
    public HarpyDieState(MonsterRootBase owner)
        : base(owner)
    {

    }
}
