/*
 * Plays the lich's third skill as start, loop and end phases, each with a main and a shield effect
 * on the owner. The first StartSkillAnimation scans the stage's LichPoints children once, keeping
 * lightning positions and exception infos. After the base class's start delay, Update moves to the
 * loop when the start clip stops, places a lightning effect on every stored position, and ends the
 * loop after 3 seconds. During the loop the owner gets an Attack animation event every 0.1 s, and
 * OnMessage answers each one with AttackEnemy then AttackFog. Players and fogs for which
 * IsInthePlaneCenter matches an exception info are left out of the second buff pass and of fog
 * destruction.
 */
using UnityEngine;
using System.Collections.Generic;

public class LichSkillAction3State : MonsterSkillStateBase
{
    protected enum State
    {
        Start = 0,  // 시작
        Loop,       // 루프
        End,        // 끝
    }

    protected SimpleEffect _effect;
    protected SimpleEffect _shieldEffect;

    /// <summary>
    /// Created at loop entry, one per stored position. Deleted at the end of the loop, or in Leave
    /// if the state is left first.
    /// </summary>
    protected List<SimpleEffect> _lightningEffects;
    protected float _totalLoopTime;
    protected float _elapsedTime;
    /// <summary>
    /// Filled only once per state instance, together with _exceptinfos. Both null means the stage
    /// has not been scanned yet.
    /// </summary>
    protected List<Vector3> _waterPositions;

    protected LichLightningRadiusInfo _totalInfo;
    protected List<LichLightningRadiusInfo> _exceptinfos;

    protected float? _tickAtkTime;  // 타격 틱 시간
    protected float _elapsedAtkTime;

    protected State _state;

    public LichSkillAction3State(MonsterRootBase owner)
        : base(owner)
    {
    }

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(3);
    }

    public override void Enter()
    {
        base.Enter();
    }

    public override void StartSkillAnimation()
    {
        // CircleEffect 의 위치 잡아줄 정보 읽어오기, CircleEffect 의 Radius 얻기
        if (_lightningEffects == null)
        {
            _lightningEffects = new List<SimpleEffect>();
        }

        // If the stage has no controller or no LichPoints child, both lists stay empty: no
        // lightning is placed and nothing is exempted.
        if (_waterPositions == null && _exceptinfos == null)
        {
            _waterPositions = new List<Vector3>();
            _exceptinfos = new List<LichLightningRadiusInfo>();

            MapControllerBase mapController = MapControllerBase.GetStageController();
            if (mapController != null)
            {
                var pivot = mapController.transform.FindChild("LichPoints");
                if (pivot != null)
                {
                    // Children are sorted by name: point adds a world position, total sets
                    // _totalInfo, and any other name is taken as an exception info.
                    for (int i = 0; i < pivot.childCount; i++)
                    {
                        if (pivot.GetChild(i).name == "point")
                        {
                            _waterPositions.Add(pivot.GetChild(i).position);
                        }
                        else if (pivot.GetChild(i).name == "total")
                        {
                            _totalInfo = pivot.GetChild(i).GetComponent<LichLightningRadiusInfo>();
                        }
                        else
                        {
                            _exceptinfos.Add(pivot.GetChild(i).GetComponent<LichLightningRadiusInfo>());
                        }
                    }
                }
            }
        }

        _state = State.Start;

        _owner._AnimationController.Play(GameUtil.MakeString(GetSkillAnimationName(), "_start"), WrapMode.Once, false);
        _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("3_start"), "AssetBundleCacheAutoDelete", _owner.transform);
        _shieldEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("3_shield_start"), "AssetBundleCacheAutoDelete", _owner.transform);

        // 타격 시간
        if (_tickAtkTime.HasValue == false)
        {
            // Fixed tick of 0.1 s. Over the 3 s loop that gives at most about 30 hits, fewer when
            // frames do not land exactly on tick boundaries.
            _tickAtkTime = 0.1f;
        }
        _elapsedAtkTime = 0f;
    }

    public override void Update()
    {
        UpdateTargetDelay();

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

    private void UpdateStart()
    {
        // 끝났나
        if (_owner._AnimationController._IsPlaying == false)
        {
            ClearEffects();
            _state = State.Loop;
            _owner._AnimationController.Play(GameUtil.MakeString(GetSkillAnimationName(), "_loop"), WrapMode.Loop, false);
            _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("3_loop"), "AssetBundleCacheAutoDelete", _owner.transform);
            _shieldEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("3_shield_loop"), "AssetBundleCacheAutoDelete", _owner.transform);

            // Loop length is fixed at 3 s here rather than read from the data table.
            _totalLoopTime = 3f;
            _elapsedTime = 0f;

            // Each lightning effect is created at a stored world position instead of on the
            // owner's transform.
            for (int i = 0; i < _waterPositions.Count; i++)
            {
                _lightningEffects.Add(SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("3_lightning"), "AssetBundleCacheAutoDelete", _waterPositions[i]));
            }
        }
    }

    private void UpdateLoop()
    {
        _elapsedAtkTime += Time.deltaTime;

        if (_elapsedAtkTime >= _tickAtkTime)
        {
            _owner.OnMessage(_owner, new AnimationEvent(_owner._AnimationController._CurrentClipName, AnimationEventType.Attack, 0));
            _elapsedAtkTime = 0f;
        }

        _elapsedTime += Time.deltaTime;

        if (_elapsedTime >= _totalLoopTime)
        {
            ClearEffects();
            _state = State.End;
            _owner._AnimationController.Play(GameUtil.MakeString(GetSkillAnimationName(), "_end"), WrapMode.Once, false);
            _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("3_end"), "AssetBundleCacheAutoDelete", _owner.transform);
            _shieldEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("3_shield_end"), "AssetBundleCacheAutoDelete", _owner.transform);

            // 번개 Effect 들 모두 제거
            for (int i = _lightningEffects.Count - 1; i >= 0; i--)
            {
                // Deleted by hash code, then the list is cleared so the next cast starts empty.
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_lightningEffects[i].GetHashCode());
            }
            _lightningEffects.Clear();
        }
    }

    private void UpdateEnd()
    {
        if (_owner._AnimationController._IsPlaying == false)
        {
            ClearEffects();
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

        if (_shieldEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_shieldEffect.GetHashCode());
            _shieldEffect = null;
        }
    }

    /// <summary>
    /// Buffs players in two passes. AutoDistributionBuffs runs first. DistributionBuffEvents then
    /// covers the living players the first pass did not return, minus any exempted by an exception
    /// info.
    /// </summary>
    private void AttackEnemy()
    {
        // 적용시 비법인자들 판정 후 리스트에서 제거
        // 적용 후 비법인자가 남아있을때에만 실행
        List<ObjectBase> inTargets = new List<ObjectBase>();
        // 플레이어들 리스트 들고옴
        var playerList = SingletonGameObjectBase<ObjectManager>.Instance._PlayerList;
        // Only players that are not dead are candidates for the second pass.
        foreach (var item in playerList)
        {
            if (item.Value._IsDie == false)
            {
                inTargets.Add(item.Value);
            }
        }

        var cloneList = GameUtil.CloneBuffList(_BuffEvents);
        _owner.SetSendBuffEvents(cloneList);
        // The returned list is treated as the objects already hit, and they are removed from the
        // candidates below.
        var retList = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(cloneList);

        // Iterates backward so removing an entry does not shift an index not yet checked.
        for (int i = inTargets.Count - 1; i >= 0; i--)
        {
            if (retList.Contains(inTargets[i]) == true)
            {
                inTargets.Remove(inTargets[i]);
            }
        }


        if (inTargets.Count > 0)
        {
            for (int i = 0; i < _exceptinfos.Count; i++)
            {
                for (int j = inTargets.Count - 1; j >= 0; j--)
                {
                    // Each exception info passes its position, its forward and its _Radius scaled
                    // by 0.01 for both size arguments, e.g. a _Radius of 300 gives 3. Any match
                    // removes the player.
                    if (GameUtil.IsInthePlaneCenter(inTargets[j].transform.position, _exceptinfos[i].transform.position, _exceptinfos[i].transform.forward, _exceptinfos[i]._Radius * 0.01f,
                        _exceptinfos[i]._Radius * 0.01f) == true)
                    {
                        inTargets.Remove(inTargets[j]);
                    }
                }
            }
            // A fresh clone, separate from the one given to AutoDistributionBuffs, is registered
            // and sent to the remaining players.
            var cloneList2 = GameUtil.CloneBuffList(_BuffEvents);
            _owner.SetSendBuffEvents(cloneList2);
            SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvents(inTargets, cloneList2);
        }
    }

    private void AttackFog()
    {
        // In party play only the net master destroys fogs and other clients return at once. Solo
        // play always proceeds.
        if(SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay &&
            SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == false)
        {
            return;
        }
        List<LeechFog> inFogs = new List<LeechFog>();
        // Lich and ObdeniaLich are checked with two separate ifs using the same steps, since each
        // keeps its own _Fogs list.
        if (_owner is Lich)
        {
            var lich = _owner as Lich;
            if (lich != null)
            {
                inFogs.Clear();
                if (lich._Fogs.Count > 0)
                {
                    // Starts from every fog and removes those matching an exception info. The
                    // inner loop walks _Fogs, not the copy being shrunk, so removal does not
                    // disturb it.
                    inFogs.AddRange(lich._Fogs);
                    for (int i = 0; i < _exceptinfos.Count; i++)
                    {
                        for (int j = 0; j < lich._Fogs.Count; j++)
                        {
                            if (GameUtil.IsInthePlaneCenter(lich._Fogs[j].transform.position, _exceptinfos[i].transform.position, _exceptinfos[i].transform.forward, _exceptinfos[i]._Radius * 0.01f,
                                _exceptinfos[i]._Radius * 0.01f) == true)
                            {
                                inFogs.Remove(lich._Fogs[j]);
                            }
                        }
                    }
                    for (int i = 0; i < inFogs.Count; i++)
                    {
                        // Only fogs left in the copy are destroyed, e.g. with fogs A, B, C and B
                        // matching an exception, A and C go.
                        lich.DestroyFog(inFogs[i]);
                    }
                }
            }
        }
        if (_owner is ObdeniaLich)
        {
            var lich = _owner as ObdeniaLich;
            if (lich != null)
            {
                inFogs.Clear();
                if (lich._Fogs.Count > 0)
                {
                    inFogs.AddRange(lich._Fogs);
                    for (int i = 0; i < _exceptinfos.Count; i++)
                    {
                        for (int j = 0; j < lich._Fogs.Count; j++)
                        {
                            if (GameUtil.IsInthePlaneCenter(lich._Fogs[j].transform.position, _exceptinfos[i].transform.position, _exceptinfos[i].transform.forward, _exceptinfos[i]._Radius * 0.01f,
                                _exceptinfos[i]._Radius * 0.01f) == true)
                            {
                                inFogs.Remove(lich._Fogs[j]);
                            }
                        }
                    }
                    for (int i = 0; i < inFogs.Count; i++)
                    {
                        lich.DestroyFog(inFogs[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lightning is deleted here too, because a state left during the loop never reaches the
    /// cleanup at its end.
    /// </summary>
    public override void Leave()
    {
        base.Leave();
        ClearEffects();

        // 번개 Effect 들 모두 제거
        for (int i = _lightningEffects.Count - 1; i >= 0; i--)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_lightningEffects[i].GetHashCode());
        }
        _lightningEffects.Clear();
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
                    // isProcess stays false on this path, so base.OnMessage also receives the
                    // Attack event after both attacks.
                    AttackEnemy();
                    AttackFog();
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
