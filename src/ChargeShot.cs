/*
 * Runs a single charged archer shot driven by animation events. Enter resets per-use state and
 * turns on input steering, so Update keeps turning the archer and sending its direction to the
 * network. A SpawnEffect event creates the level's shooting effect. The first Attack event stops
 * steering and hits a rectangle of targets whose reach and origin depend on the event's key index.
 * Messages this class does not handle go to the base skill.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChargeShot : ArcherSkillBase
{
    public ChargeShot()
    {
        // The base class plays this clip when the skill runs.
        _AnimationFileName = "skill03_001";
    }

	/// <summary>
	/// Set on each SpawnEffect event; CleanEffect deletes it and clears the field.
	/// </summary>
	protected SimpleEffect _shootingEffect;
    /// <summary>
    /// Enter finishes any projectile still held here before a new use.
    /// </summary>
    protected Projectile _projectile;
    /// <summary>
    /// Starts with room for 30 entries and is emptied on every Enter.
    /// </summary>
    protected List<int> _actorSeqs = new List<int>(30);
    /// <summary>
    /// Attack events are handled only while this is false; Enter sets it back to false.
    /// </summary>
    private bool _isPVPSend;

    /// <summary>
    /// EffectManager identifies an effect by its hash code, so the same key deletes the effect that
    /// CreateEffect returned.
    /// </summary>
    protected override void CleanEffect()
    {
		if (_shootingEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_shootingEffect.GetHashCode());
			_shootingEffect = null;
        }
    }

    /// <summary>
    /// Registers one asset for _effectLevel 1 to 4 plus one shared asset; any other level registers
    /// only the shared asset.
    /// </summary>
    public override void PrepareAssets()
    {
        switch (_effectLevel)
        {
            case 1:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565213);
                break;
            case 2:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565306);
                break;
            case 3:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565406);
                break;
            case 4:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565426);
                break;
        }
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453818);
    }

    public override void PreLoadEffects()
    {
        SimpleEffect effect = null;
        // Creates the same effect key that the SpawnEffect handler uses (level 2 gives
        // "charge_shot_lv2") under the owner, then deletes it at once; a null result is skipped.
        effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ArcherRoot.GetEffectPathKey("charge_shot_lv" + _effectLevel), parent: _ownerRoot.transform);
        if (effect != null) SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode());        
    }

    public override void Enter()
    {
        // 공격력 n배
        GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode);

        // The critical check runs before base.Enter, so the base entry already sees its result.
        base.Enter();

        // A projectile left over from an earlier use is finished and dropped so two uses never
        // share it.
        if(_projectile != null)
        {
            _projectile.SetFinished(true);
            _projectile = null;
        }

        _actorSeqs.Clear();

        // Turns on steering in Update; the first Attack event turns it off again.
        _ArcherRoot.isAttackInputUpdate = true;

        _isPVPSend = false;

        SkillReady();
    }

    public override void Update()
    {
        base.Update();

        if (_ArcherRoot.isAttackInputUpdate)
        {
            // The callback sends the archer's new facing to the network each time movement input
            // is processed.
            _ArcherRoot.MoveInputProcess(delegate
            {
                NetProxy.ObjectProxy.Direction(_ownerRoot);
            });
        }
    }

    public override void Leave()
    {
        base.Leave();

        // Steering stops when the skill is left, even if no Attack event arrived.
        _ArcherRoot.isAttackInputUpdate = false;
    }

    // 메세지 받는 입구
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        // Stays false when the event is not handled here, so the event goes on to the base class.
        bool ret = false;

        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    {
                        AnimationEvent animationEvt = evt as AnimationEvent;
                        switch (animationEvt._AniEventType)
                        {
                            case AnimationEventType.Other:
                                {
                                    // 영보드 승월 스킬에 대한 예외 처리
                                    if (animationEvt._KeyName.Contains("detach"))
                                    {
                                        // A "detach" key moves the shooting effect under the
                                        // EffectManager, so it stops following the archer and
                                        // stays where it was.
                                        if (_shootingEffect != null)
                                        {
                                            _shootingEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
                                        }
                                    }

                                    ret = true;
                                }
                                break;
                            case AnimationEventType.SpawnEffect:
                                {
                                    // The effect plays at the archer's attack speed and removes
                                    // itself after one clip length.
                                    _shootingEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ArcherRoot.GetEffectPathKey("charge_shot_lv" + _effectLevel), parent: _ArcherRoot.transform);
                                    _shootingEffect.SetOwner(_ArcherRoot);
                                    _shootingEffect.SetAnimationSpeed(_ArcherRoot._AtkSpeed);
                                    _shootingEffect.SelfDestroy(_shootingEffect.GetClipLength());

                                    ret = true;
                                }
                                break;
                            case AnimationEventType.Attack:
                                {
                                    if (_isPVPSend == false)
                                    {
                                        // Fixes the shot's direction at the moment of the first
                                        // hit.
                                        _ArcherRoot.isAttackInputUpdate = false;

                                        // Works on a clone so the skill's own buff list keeps its
                                        // table values.
                                        List<BuffEvent> defaultBuffEvents = GameUtil.CloneBuffList(_BuffEvents);
                                        SetDamageValue(defaultBuffEvents);

                                        foreach (BuffEvent evtItem in defaultBuffEvents)
                                        {
                                            evtItem._BuffAreaType = BuffAreaType.Rectangle;
                                            // Reach by key index: 1 gives 0.07, 2 gives 0.08, 3
                                            // gives 0.04; any other index keeps the cloned reach.
                                            switch (animationEvt._KeyIndex)
                                            {
                                                case 1:
                                                    {
                                                        evtItem._BuffReach = 0.07f;
                                                    }
                                                    break;
                                                case 2:
                                                    {
                                                        evtItem._BuffReach = 0.08f;
                                                    }
                                                    break;
                                                case 3:
                                                    {
                                                        evtItem._BuffReach = 0.04f;
                                                    }
                                                    break;
                                            }
                                        }

                                        // Hit origin by key index: 1 is the archer's position, 2
                                        // is 0.07 forward, 3 is 0.15 forward. For example, an
                                        // archer at (1,0,1) facing +z with key 3 gives (1,0,1.15).
                                        // Any other index leaves the origin at the world zero
                                        // point.
                                        Vector3 newSortPostion = new Vector3(0, 0, 0);
                                        switch (animationEvt._KeyIndex)
                                        {
                                            case 1:
                                                {
                                                    newSortPostion = _ArcherRoot.transform.position;
                                                }
                                                break;
                                            case 2:
                                                {
                                                    newSortPostion = _ArcherRoot.transform.position + _ArcherRoot.transform.forward * 0.07f;
                                                }
                                                break;
                                            case 3:
                                                {
                                                    newSortPostion = _ArcherRoot.transform.position + _ArcherRoot.transform.forward * 0.15f;
                                                }
                                                break;
                                        }

                                        // The rectangle buffs are applied from the origin along
                                        // the archer's forward direction.
                                        List<ObjectBase> damageTargets = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(defaultBuffEvents, newSortPostion, _ArcherRoot.transform.forward);

                                        PlayHittingSense(true, false);
                                    }

                                    ret = true;
                                }
                                break;
                            case AnimationEventType.PlaySound:
                                break;
                        }
                    }
                    break;
            }
        }

        // Unhandled events, including PlaySound, go to the base class.
        if (ret == false)
            return base.OnMessage(senderObj, evt);

        return ret;
    }

}
