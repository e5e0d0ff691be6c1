/*
 * Runs one archer skill in which an effect-borne arrow hits along its own path. PrepareAssets and
 * PreLoadEffects register and warm up the level-specific effects. A "skill_006_e" spawn event
 * replaces the front and back effects. Each later Attack event from an effect sweeps a rectangle
 * from the previous sweep point to the arrow's current ground position and applies buffs to
 * targets not yet hit in this shot. _prevPosition, _attackedTargets, _atkCount and _arrowTrans are
 * shared across those events and are reset on EndAni and Leave.
 */
using UnityEngine;
using System.Collections.Generic;

public class AimShot : ArcherSkillBase
{
    /// <summary>
    /// Front effect, created under the archer and then moved under the EffectManager object;
    /// deleted by DeleteSkillEffects.
    /// </summary>
    protected SimpleEffect _skillEffect01;
    /// <summary>
    /// Back effect; it destroys itself after its clip length, is moved under the EffectManager
    /// object on a "detach" event, and is also deleted by DeleteSkillEffects if still referenced.
    /// </summary>
    protected SimpleEffect _skillEffect02;
    /// <summary>
    /// Child named "arrow_001" of the effect that sends Attack events; its position is the end
    /// point of each hit sweep.
    /// </summary>
    protected Transform _arrowTrans;
    /// <summary>
    /// Buffs for sub hits (Attack key index 1), loaded in SetTableData from the skill code plus
    /// 100.
    /// </summary>
    protected List<BuffEvent> _subBuffEvents = new List<BuffEvent>();
    /// <summary>
    /// Targets already damaged in the current shot, so a target caught by several sweeps is hit
    /// only once until EndAni or Leave clears the list.
    /// </summary>
    protected List<ObjectBase> _attackedTargets;
    /// <summary>
    /// Start of the next sweep segment; null means no segment has started, and the first Attack
    /// event then fills it with the owner's position.
    /// </summary>
    protected Vector3? _prevPosition;
    /// <summary>
    /// Attack events handled in this shot, counting main and sub hits together; reaching 4 on a
    /// main hit or 5 on a sub hit lengthens that sweep slightly.
    /// </summary>
    protected int _atkCount;

    public AimShot()
    {
        _AnimationFileName = "skill06_001";
        _attackedTargets = new List<ObjectBase>();
        // Passed as the count argument to GameUtil.CheckUserSKillCritical in Enter.
        _SkillCodeCount = 2;
    }

    /// <summary>
    /// Registers the two trail assets for effect levels 1 to 4; any other level registers only the
    /// hit asset at the end.
    /// </summary>
    public override void PrepareAssets()
    {
        // 화살 궤도 이펙트
        switch (_effectLevel)
        {
            case 1:
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565218);
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565219);
                break;
            case 2:
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565311);
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565312);
                break;
            case 3:
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565411);
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565412);
                break;
            case 4:
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565432);
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565433);
                break;
        }

        // 화살 적중 이펙트
        OBTARIX.Assets.Instance.AddSharingCombatAsset(453824);
    }

    /// <summary>
    /// 이펙트 프리로드
    /// </summary>
    public override void PreLoadEffects()
    {
        // Each level-specific effect is created under the owner and deleted at once, to load it
        // before the skill spawns it; a null result is skipped.
        SimpleEffect se = null;
        se = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill_006_e01_lv" + _effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform);
        if (null != se)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(se.GetHashCode());
        }

        se = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill_006_e02_lv" + _effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform);
        if (null != se)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(se.GetHashCode());
        }
    }

    public override void SetTableData()
    {
        base.SetTableData();

        // Sub-hit buffs come from a second code 100 above this skill's code; a skill code of 1000
        // reads them from 1100.
        _subBuffEvents = GameUtil.GetBuffs(_MyCode + 100, _ownerRoot);
    }

    /// <summary>
    /// 버프 정보를 셋팅한다.
    /// </summary>
    protected override void SetBuffInfo()
    {
        base.SetBuffInfo();

        // The base call handles the main buffs; this applies the same source type to the sub-hit
        // buffs.
        SetSourceType(_subBuffEvents);
    }

    public override void Enter()
    {
        // The critical check runs before base.Enter, ahead of anything the base entry does.
        GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, _SkillCodeCount);
        base.Enter();

        // Turns on steering during the skill; Update reads the flag, StartAni sets it again, and
        // EndAni and Leave clear it.
        _ArcherRoot.isAttackInputUpdate = true;

        // Starts the shot's hit count at zero so the reach bonus lands on the 4th main or 5th sub
        // hit of this shot.
        _atkCount = 0;

        SkillReady();
    }

    public override void Update()
    {
        base.Update();

        if (_ArcherRoot.isAttackInputUpdate)
        {
            // While steering is on, each frame runs the archer's movement input, with a callback
            // that sends the facing direction over the network.
            _ArcherRoot.MoveInputProcess(() =>
            {
                NetProxy.ObjectProxy.Direction(_ArcherRoot);
            });
        }
    }

    public override void Leave()
    {
        base.Leave();

        _ArcherRoot.isAttackInputUpdate = false;

        // Removes any effects still alive and forgets the arrow, so a later cast starts from new
        // effects.
        DeleteSkillEffects();

        _attackedTargets.Clear();
        // Clearing the start point makes the next shot's first sweep begin at the owner again.
        _prevPosition = null;
    }

    /// <summary>
    /// Deletes the shot's front and back effects and forgets the arrow found in them.
    /// </summary>
    void DeleteSkillEffects()
    {
        // Effects are deleted through the EffectManager by hash code; each reference is nulled so
        // a second call does nothing.
        if (null != _skillEffect01)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_skillEffect01.GetHashCode());
            _skillEffect01 = null;
        }


        if (null != _skillEffect02)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_skillEffect02.GetHashCode());
            _skillEffect02 = null;
        }

        // The cached arrow belonged to the deleted effect, so it is dropped and looked up again
        // from the next effect that sends an Attack event.
        _arrowTrans = null;
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isMsgProcessed = false;

        if (null != evt)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    {
                        AnimationEvent animationEvent = evt as AnimationEvent;
                        switch (animationEvent._AniEventType)
                        {
                            case AnimationEventType.SpawnEffect:
                                {
                                    switch (animationEvent._KeyName.ToLower())
                                    {
                                        case "skill_006_e":
                                            {
                                                // Old effects are removed first, so a repeated spawn
                                                // event replaces rather than stacks them and the
                                                // arrow lookup starts over.
                                                DeleteSkillEffects();

                                                // Front
                                                _skillEffect01 = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ArcherRoot.GetEffectPathKey("skill_006_e01_lv" + _effectLevel), "AssetBundleCacheNoDelete", _ArcherRoot.transform);
                                                // Owner 설정 전에 이펙트의 애니메이션이 최초 재생되기 때문에 생성과 동시에 설정
                                                _skillEffect02 = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ArcherRoot.GetEffectPathKey("skill_006_e02_lv" + _effectLevel), "AssetBundleCacheNoDelete", _ArcherRoot.transform);
                                                _skillEffect01.SetOwner(_ArcherRoot);
                                                _skillEffect02.SetOwner(_ArcherRoot);

                                                // Only the front effect is moved under the
                                                // EffectManager object; the back effect stays under
                                                // the archer until a "detach" event.
                                                _skillEffect01.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);

                                                // Both effects play at the archer's attack speed, so
                                                // they keep pace with the skill animation played at
                                                // that speed.
                                                _skillEffect01.SetAnimationSpeed(_ArcherRoot._AtkSpeed);
                                                _skillEffect02.SetAnimationSpeed(_ArcherRoot._AtkSpeed);

                                                // The back effect is set to remove itself when its
                                                // clip ends.
                                                _skillEffect02.SelfDestroy(_skillEffect02.GetClipLength());

                                                isMsgProcessed = true;
                                            }
                                            break;
                                    }
                                }
                                break;

                            case AnimationEventType.Attack:
                                {
                                    if (senderObj != null)
                                    {
                                        // Only Attack events sent by a SimpleEffect are handled;
                                        // other senders still count as processed and do no damage.
                                        SimpleEffect effect = senderObj as SimpleEffect;
                                        if (null != effect)
                                        {
                                            // The arrow transform is looked up under the sending
                                            // effect; if none is found, the event does nothing.
                                            if (_arrowTrans == null)
                                            {
                                                // The arrow transform is looked up once per shot and
                                                // cached until new effects spawn or Leave.
                                                _arrowTrans = GameUtil.FindTransformByName(effect.transform, "arrow_001");
                                            }

                                            // On the shot's first handled hit the sweep starts at
                                            // the owner's position.
                                            if (!_prevPosition.HasValue)
                                            {
                                                _prevPosition = _ownerRoot.transform.position;
                                            }

                                            if (null != _arrowTrans)
                                            {
                                                // Takes the arrow's x and z but the owner's y, so
                                                // each sweep runs level at the owner's height.
                                                Vector3 currPos = new Vector3(_arrowTrans.position.x, _ownerRoot.transform.position.y, _arrowTrans.transform.position.z);
                                                List<BuffEvent> buffEvents = null;

                                                bool isIncreaseReach = false;

                                                // Key index 1 is a sub hit with the sub-hit buffs;
                                                // any other index is a main hit with the skill's
                                                // main buffs. Both add to the same counter, so with
                                                // four main hits in a row the fourth gets the bonus.
                                                switch (animationEvent._KeyIndex)
                                                {
                                                    case 1: // sub
                                                        {
                                                            _atkCount++;
                                                            if (_atkCount == 5)
                                                            {
                                                                isIncreaseReach = true;
                                                            }

                                                            // Buffs are cloned so the damage, reach and area set
                                                            // below change only this hit's copies.
                                                            buffEvents = GameUtil.CloneBuffList(_subBuffEvents);
                                                        }
                                                        break;
                                                    default://main
                                                        {
                                                            _atkCount++;
                                                            if (_atkCount == 4)
                                                            {
                                                                isIncreaseReach = true;
                                                            }

                                                            buffEvents = GameUtil.CloneBuffList(_BuffEvents);
                                                        }
                                                        break;
                                                }

                                                this.SetDamageValue(buffEvents);
                                                // Each buff's reach is the segment length: from
                                                // (0,0,0) to (0,0,3) gives 3, or 3.025 with the
                                                // bonus; the area becomes a rectangle spanning that
                                                // segment.
                                                for (int i = 0, icount = buffEvents.Count; i < icount; ++i)
                                                {
                                                    //거리를 너무 멀리 타죽는 판정을 위해 길이 제한
                                                    float distance = Vector3.Distance(currPos, _prevPosition.Value);
                                                    buffEvents[i]._BuffReach = distance;

                                                    if (isIncreaseReach)
                                                    {
                                                        buffEvents[i]._BuffReach += 0.025f;
                                                    }

                                                    buffEvents[i]._BuffAreaType = BuffAreaType.Rectangle;
                                                }

                                                // Targets are searched from the segment start toward
                                                // the arrow's current point.
                                                List<ObjectBase> validTargets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(buffEvents, _prevPosition, (currPos - _prevPosition.Value).normalized);

                                                // Walks backward so RemoveAt does not shift entries
                                                // that have not been checked yet.
                                                for (int i = validTargets.Count - 1; i >= 0; i--)
                                                {
                                                    if (_attackedTargets.Contains(validTargets[i]))
                                                    {
                                                        validTargets.RemoveAt(i);
                                                    }
                                                }

                                                // Buffs go only to targets that are new in this
                                                // shot, and these are then recorded in
                                                // _attackedTargets.
                                                SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvents(validTargets, buffEvents);

                                                for (int i = 0; i < validTargets.Count; i++)
                                                {
                                                    _attackedTargets.Add(validTargets[i]);
                                                }

                                                // The next segment starts where this one ended, so
                                                // consecutive sweeps cover the arrow's path without
                                                // gaps.
                                                _prevPosition = currPos;

                                                if (validTargets.Count > 0)
                                                {
                                                    // Hit feedback plays only when the sweep found at
                                                    // least one new target.
                                                    PlayHittingSense();
                                                }
                                            }
                                        }
                                    }
                                    isMsgProcessed = true;
                                }
                                break;

                            case AnimationEventType.StartAni:
                                {
                                    // A new animation loop turns steering back on.
                                    _ArcherRoot.isAttackInputUpdate = true;

                                    isMsgProcessed = true;
                                }
                                break;

                            // End of the animation: resets the counter, hit list and sweep start
                            // so the next loop hits targets afresh, and stops steering.
                            case AnimationEventType.EndAni:
                                {
                                    // 마무리
                                    _atkCount = 0;
                                    _attackedTargets.Clear();
                                    _prevPosition = null;
                                    _ArcherRoot.isAttackInputUpdate = false;

                                    isMsgProcessed = true;
                                }
                                break;

                            case AnimationEventType.Other:
                                {
                                    switch (animationEvent._KeyName)
                                    {
                                        // "on" refreshes the target and shows the arrow attached
                                        // to the archer; "off" hides it again.
                                        case "on"://타겟이 생기고 나서 Holding
                                            {
                                                UpdateTargetObject();

                                                _ArcherRoot._AttachedArrow.SetActive(true);
                                            }
                                            break;
                                        case "off":
                                            {
                                                _ArcherRoot._AttachedArrow.SetActive(false);
                                            }
                                            break;
                                        case "detach":
                                            {
                                                // On "detach" the back effect, if present, is moved
                                                // under the EffectManager so it stops following the
                                                // archer.
                                                if (_skillEffect02 != null)
                                                {
                                                    _skillEffect02.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
                                                }
                                            }
                                            break;
                                    }
                                }
                                break;
                        }
                    }
                    break;
            }
        }

        // Events not handled here go to the base skill.
        if (false == isMsgProcessed)
        {
            return base.OnMessage(senderObj, evt);
        }

        return isMsgProcessed;
    }
}
