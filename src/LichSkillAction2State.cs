/*
 * Plays the lich's second skill as three phases, start, loop and end, each with its own clip and a
 * pair of effects on the owner. StartSkillAnimation begins the start phase and loads the tick
 * interval and turn speed from the data table. After the base class's start delay, Update advances
 * one phase at a time. During the loop the owner gets an Attack animation event every tick and
 * turns toward its target until a table-driven duration runs out. OnMessage turns each Attack
 * event into buffs sent along the line between two child transforms.
 */
using UnityEngine;

public class LichSkillAction2State : MonsterSkillStateBase
{
    protected enum State
    {
        Start = 0,  // 시작
        Loop,       // 루프
        End,        // 끝
    }

    /// <summary>
    /// Each phase replaces this pair. ClearEffects deletes them by hash code and nulls them before
    /// the next pair is created.
    /// </summary>
    protected SimpleEffect _effect;
    protected SimpleEffect _beamEffect;
    protected float _totalLoopTime;
    protected float _elapsedTime;
    /// <summary>
    /// Null means not yet loaded. Once read, it is kept for every later cast of this state
    /// instance.
    /// </summary>
    protected float? _tickAtkTime;
    protected float _elapsedAtkTime;

    protected State _state;

    protected Transform _from;
    protected Transform _to;
    /// <summary>
    /// Zero means not yet loaded, so a table value of zero would be read again on each cast.
    /// </summary>
    protected float _angSpeed;

    public LichSkillAction2State(MonsterRootBase owner)
        : base(owner)
    {
    }

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(2);
    }

    public override void Enter()
    {
        base.Enter();
    }

    public override void StartSkillAnimation()
    {
        _state = State.Start;

        _owner._AnimationController.Play(GameUtil.MakeString(GetSkillAnimationName(), "_start"), WrapMode.Once, false);
        _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("2_start"), "AssetBundleCacheAutoDelete", _owner.transform);
        _beamEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("2_start_beam"), "AssetBundleCacheAutoDelete", _owner.transform);

        // 타격 시간
        if (_tickAtkTime.HasValue == false)
        {
            // Two-step lookup: the owner's object code gives the monster_skill2_code row, whose
            // proj_tic column is the tick in seconds, compared directly against summed
            // Time.deltaTime.
            _tickAtkTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill2_code"), "proj_tic");
        }
        _elapsedAtkTime = 0f;

        // 회전 속도
        if (_angSpeed == 0f)
        {
            _angSpeed = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill2_code"), "proj_spd");
        }
    }

    public override void Update()
    {
        UpdateTargetDelay();

        // While the base class's start delay is active, only UpdateDelay runs and no phase
        // advances. UpdateTargetDelay above runs either way.
        if (_checkStartDelay == true)
        {
            UpdateDelay();
            return;
        }

        switch (_state)
        {
            case State.Start:
                    UpdateStart();
                break;

            case State.Loop:
                    UpdateLoop();
                break;

            case State.End:
                    UpdateEnd();
                break;
        }
    }

    /// <summary>
    /// Polls the one-shot start clip each frame. On the first frame it has stopped, the loop phase
    /// starts and its duration timer restarts.
    /// </summary>
    private void UpdateStart()
    {
        // 끝났나
        if (_owner._AnimationController._IsPlaying == false)
        {
            ClearEffects();
            _state = State.Loop;
            _owner._AnimationController.Play(GameUtil.MakeString(GetSkillAnimationName(), "_loop"), WrapMode.Loop, false);
            _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("2_loop"), "AssetBundleCacheAutoDelete", _owner.transform);
            _beamEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("2_loop_beam"), "AssetBundleCacheAutoDelete", _owner.transform);

            // Loop length in seconds from the same skill row, read anew on each cast. With 3, the
            // loop ends on the first frame _elapsedTime reaches 3.
            _totalLoopTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill2_code"), "proj_lifevalue");
            _elapsedTime = 0f;
        }
    }

    private void UpdateLoop()
    {
        // Leftover time past a tick is dropped by the reset below: with a 0.5 tick and 0.2 s
        // frames the sum goes 0.2, 0.4, 0.6, fires, then restarts at 0.
        _elapsedAtkTime += Time.deltaTime;

        if (_elapsedAtkTime >= _tickAtkTime)
        {
            _owner.OnMessage(_owner, new AnimationEvent(_owner._AnimationController._CurrentClipName, AnimationEventType.Attack, 0));
            _elapsedAtkTime = 0f;
        }

        // 회전 시키자
        _owner.RotationTrace(_owner._TargetObject, _angSpeed);

        _elapsedTime += Time.deltaTime;

        if (_elapsedTime >= _totalLoopTime)
        {
            ClearEffects();
            _state = State.End;
            _owner._AnimationController.Play(GameUtil.MakeString(GetSkillAnimationName(), "_end"), WrapMode.Once, false);
            _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("2_end"), "AssetBundleCacheAutoDelete", _owner.transform);
            _beamEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("2_end_beam"), "AssetBundleCacheAutoDelete", _owner.transform);
        }
    }

    private void UpdateEnd()
    {
        if (_owner._AnimationController._IsPlaying == false)
        {
            ClearEffects();
            // ChangeState leaves this state. Leave then calls ClearEffects again, which finds both
            // fields already null.
            _owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
        }
    }

    private void ClearEffects()
    {
        if (_effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
            _effect = null;
        }

        if (_beamEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_beamEffect.GetHashCode());
            _beamEffect = null;
        }
    }

    /// <summary>
    /// Clears whatever pair is alive, so leaving mid-phase does not leave effects on the owner.
    /// </summary>
    public override void Leave()
    {
        base.Leave();
        ClearEffects();
    }

    public override bool OnMessage(object sender, BaseEvent evt)
    {
        bool isProcess = false;

        // Animation Event 왔음
        if (evt._commonEventType == CommonEventType.AnimationEvent)
        {
            // Animation Event 타입만큼 해당 Animation Event 로 다시 형변환해서 사용해보자.
            AnimationEvent aniEvent = evt as AnimationEvent;

            switch (aniEvent._AniEventType)
            {
                // 공격시
                case AnimationEventType.Attack:
                    {
                        if (_from == null)
                        {
                            _from = GameUtil.FindTransformByName(_owner.transform, "from");
                        }
                        if (_to == null)
                        {
                            _to = GameUtil.FindTransformByName(_owner.transform, "to");
                        }

                        // If either transform is missing, the event is not marked handled and
                        // falls through to base.OnMessage.
                        if (_from != null && _to != null)
                        {
                            for (int i = 0, count = _BuffEvents.Count; i < count; ++i)
                            {
                                // Every buff event's reach becomes the from-to distance, e.g. from
                                // at (0,0,0) and to at (0,0,8) gives 8.
                                _BuffEvents[i]._BuffReach = Vector3.Distance(_from.position, _to.position);
                            }

                            var cloneList = GameUtil.CloneBuffList(_BuffEvents);
                            _owner.SetSendBuffEvents(cloneList);
                            // Origin is from's x and z at the owner's height, and direction is
                            // from toward to, normalized. The list sent is the clone registered
                            // with SetSendBuffEvents, not _BuffEvents.
                            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(cloneList, new Vector3(_from.position.x, _owner.transform.position.y, _from.position.z), (_to.position - _from.position).normalized);

                            isProcess = true;
                        }
                    }
                    break;
            }
        }

        if (isProcess == true)
        {
            return isProcess;
        }

        return base.OnMessage(sender, evt);
    }
}
