/*
 * Runs the trap-laying skill. StartSkillAnimation resolves and caches the trap monster code, stops
 * movement and plays the skill animation once. Animation events then drive the skill. A
 * SpawnEffect event named "atk02" creates the trap effect on the owner. An Attack event spawns the
 * trap monster at a child transform of that effect and reports the spawn to the network proxy.
 * EndAni moves the effect under the EffectManager. Update waits out the start delay and then moves
 * the owner to RunAway once the animation stops, and Leave deletes any effect that is left.
 */
using UnityEngine;
using ClientCommon;
using OBTARIX;

/// <summary>
/// : [트랩 설치] Skill 상태<br/>
/// : MonsterAttack02State<br/>
/// </summary>
public class BlackOrcJavelinerSkillAction2State : MonsterSkillStateBase
{
    protected int _skillAbleCount = 1;
    /// <summary>
    /// This is nullable so the trap code is read from the data table only on the first cast. The
    /// code comes from skill 2's code and then from that skill's buff1_code column.
    /// </summary>
    protected int? _trapCode = null;

    /// <summary>
    /// This one effect is shared by the SpawnEffect, Attack and EndAni handlers and by Leave. It is
    /// cleared to null whenever it is deleted.
    /// </summary>
    protected SimpleEffect _atk02Effect;

    public BlackOrcJavelinerSkillAction2State(MonsterRootBase owner) : base(owner) { }

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(2);
    }

    /// <summary>
    /// : 다른 상태가 현재 상태로 변하려고 할때 강제 변화여부 체크(중복 상태 변경 체크용으로 사용)<br/>
    /// : 대개 항상 true임.
    /// </summary>
    public override bool IsAbleChange()
    {
        // This always returns true.
        bool isAbleChange = true;

        return isAbleChange;
    }
    
    public override void Enter()
    {
        base.Enter();
    }
    
    public override void StartSkillAnimation()
    {
        if (_trapCode == null)
        {
            int skillCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill2_code");
            _trapCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(skillCode, "buff1_code");
        }
        // Movement is stopped before the animation starts, so the owner does not slide while
        // casting.
        _owner._MoveController.Stop();

        // 스킬 애니메이션 재생
        _owner._AnimationController.Play(GetSkillAnimationName(), WrapMode.Once);
    }

    /// <summary>
    /// : 매 프레임마다 호출<br/>
    /// : 자식 클래스에서 override 후 필요시 상위 클래스에서 호출해서 사용.
    /// </summary>
    public override void Update()
    {
        // The target delay is updated every frame, including while the start delay is still
        // running.
        UpdateTargetDelay();

        // While the start delay is active, only the delay advances and the animation check is
        // skipped.
        if (_checkStartDelay)
        {
            UpdateDelay();
            return;
        }
        else
        {
            // The animation plays with WrapMode.Once, so when it stops playing the skill is over
            // and the owner runs away.
            if (_owner._AnimationController._IsPlaying == false)
            {
                _owner.ChangeState(Constants.ObjectState.ActorRunAway);
            }
        }
    }

    public override void Leave()
    {
        base.Leave();

        // Deleting the effect on Leave means no effect is left behind if the state is interrupted
        // before the Attack event.
        DeleteEffect();
    }

    protected void DeleteEffect()
    {
        if (_atk02Effect != null)
        {
            // The effect is deleted by its hash code and the field is then nulled, so a second
            // call does nothing.
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_atk02Effect.GetHashCode());
            _atk02Effect = null;
        }
    }

    #region [State member]
    /// <summary>
    /// : 구조문의 값에 해당하는 메시지(이벤트)를 받을때 호출<br/>
    /// : MonsterNormalStateBase
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool commonResult = false;

        switch (evt._commonEventType)
        {
            // 애니메이션 이벤트 처리
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent animationEvent = evt as AnimationEvent;
                    switch (animationEvent._AniEventType)
                    {
                        case AnimationEventType.EndAni:
                            // Moving the effect under the EffectManager's transform detaches it
                            // from the owner, so the effect no longer follows the monster.
                            if (_atk02Effect != null)
                                _atk02Effect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
                            break;
                        case AnimationEventType.SpawnEffect:
                            // The key name is lower-cased, so for example "ATK02" and "atk02" both
                            // match.
                            switch (animationEvent._KeyName.ToLower())
                            {
                                case "atk02":
                                    // The key comes from the owner's lookup. "atk02" resolves to
                                    // 551302 from the normal table or 551402 from the boss table.
                                    _atk02Effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(animationEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform, null);
                                    break;
                            }
                            break;
                        case AnimationEventType.Attack:
                            {
                                bool isMaster = true;
                                // 파티일 때만 동기화하자
                                if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party && !SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
                                    isMaster = false;

                                if (isMaster)
                                {
                                    // The trap is placed at the effect's "root_region001_trap01"
                                    // child and takes the rotation of the effect's root.
                                    Transform spawnTrap = GameUtil.FindTransformByName(_atk02Effect._RootObject.transform, "root_region001_trap01");

                                    ObjectBase generateSkeletonMage = SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster(0, _trapCode.Value, spawnTrap.position, _atk02Effect._RootObject.transform.rotation, true);

                                    //network
                                    NetProxy.MonsterProxy.Spawn(generateSkeletonMage as MonsterRootBase);

                                    // The effect is deleted as soon as the trap exists, so a later
                                    // EndAni finds the field null and does nothing.
                                    DeleteEffect();
                                }
                                // The event counts as handled even on a client that is not the
                                // master, so it is not passed on to the base handler.
                                commonResult = true;
                            }
                            break;
                    }
                }
                break;
        }

        if (commonResult)
            return true;

        // Events not handled above go to the base state's handler.
        return base.OnMessage(senderObj, evt);
    }
    #endregion
}
