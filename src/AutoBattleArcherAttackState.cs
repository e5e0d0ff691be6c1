/*
 * Runs one auto-battle archer combo swing. Enter picks and plays the next attack clip, advances
 * the combo counter stored on the archer, and opens a combo input window for heroes. Update turns
 * the archer toward its target and counts the clip down, then moves to after-idle on the final
 * combo or to attack delay otherwise. Animation cues do the rest: an attack cue fires an arrow
 * with its own small state machine, start and end cues show and hide the held arrow, and a spawn
 * cue creates the shooting effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class AutoBattleArcherAttackState : AutoBattlePlayerStateBase
{
    /// <summary>
    /// The owner cast to ArcherBase; the methods below use it without a null check, so the owner
    /// must be an archer.
    /// </summary>
    protected ArcherBase _archerRoot = null;
    protected float _attackAniTime = 0.0f;
    protected bool _isLastCombo = false;
    protected bool _isSpasticity = false;
    protected GameObject _curArrowObj = null;
    protected SimpleEffect _shootingEffect = null;
    protected Transform _leftHandTrans = null;
    /// <summary>
    /// Set once the key-4 arrow has fired; Leave then keeps the shooting effect instead of deleting
    /// it.
    /// </summary>
    protected bool _isShooting = false;

    public AutoBattleArcherAttackState(Player owner) : base(owner)
    {
        _archerRoot = owner as ArcherBase;
    }

    /// <summary>
    /// Clears the per-swing timer and flags but leaves the combo counter on the archer alone.
    /// </summary>
    protected void ReSetValue()
    {
        _attackAniTime = 0.0f;
        _isSpasticity = false;
        _isLastCombo = false;
    }

    public override void Enter()
    {
        base.Enter();

        if (null == _leftHandTrans)
            _leftHandTrans = GameUtil.FindTransformByName(_archerRoot.transform, "weapon_l");

        // With no combo time left the chain has lapsed, so it restarts from attack 1.
        if (_owner._AllowComboTime <= 0.0f)
        {
            _archerRoot._CurAttackCount = 1;
            _isLastCombo = false;
        }

        ReSetValue();

        // Reaching the maximum marks this swing as the final one, which decides where Update goes
        // next.
        if (_archerRoot._CurAttackCount == _archerRoot._MaxAttackCount)
            _isLastCombo = true;

        // The count, padded to three digits, names the clip, e.g. count 2 plays attack_002; the
        // returned length becomes the countdown that Update reduces by frame time.
        _attackAniTime = _archerRoot._AnimationController.Play("attack_" + _archerRoot._CurAttackCount.ToString("000"), _archerRoot._AtkSpeed, WrapMode.Once, false);

        if (_owner.IsHero() || _owner.IsAIHero())
        {
            // Only player or AI heroes get an input window, from the before-allowance ahead of the
            // clip end to the after-allowance past it.
            SingletonGameObjectBase<InputController>.Instance.StartInputAllowCheck(_attackAniTime - _owner._beforeComboAllowTime, _attackAniTime + _owner._afterComboAllowTime);
            _owner.SetNextComboTime(_attackAniTime + _owner._afterComboAllowTime);
        }

        // The counter advances for the next swing and wraps past the maximum, e.g. with min 1 and
        // max 3 it goes 3, then 4, then back to 1.
        _archerRoot._CurAttackCount++;

        if (_archerRoot._CurAttackCount > _archerRoot._MaxAttackCount)
            _archerRoot._CurAttackCount = _archerRoot._MinAttackCount;

        _isShooting = false;
    }

    public override void Update()
    {
        base.Update();

        if (null != _owner._TargetObject)
        {
            Vector3 direction = _owner._TargetObject.transform.position - _archerRoot.transform.position;
            direction.y = 0.0f;
            direction.Normalize();

            float result = GameUtil.ContAngle(_archerRoot.transform.forward, direction);

            // An angle in [180, 360) becomes the same heading as a negative turn, e.g. 270 becomes
            // -90.
            if (180.0 <= result && 360.0 > result)
                result = -(360.0f - result);

            _archerRoot.transform.Rotate(0.0f, result, 0.0f);
        }

        if (0 < _attackAniTime)
        {
            // The countdown pauses while the animation speed is zero, so a frozen clip holds the
            // state.
            if (0.0f < _archerRoot._AnimationController.GetAnimaionSpeed())
                _attackAniTime -= Time.deltaTime;
        }
        else
        {
            if (_isLastCombo)
                _archerRoot.ChangeState(Constants.ObjectState.AutoPlayerAttackAfterIdle);
            else
                _archerRoot.ChangeState(Constants.ObjectState.AutoPlayerAttackDelay);
        }
    }

    public override void Leave()
    {
        _attackAniTime = 0.0f;
        // Each leave sets the combo allowance to 0.5; Enter restarts the chain only when
        // _AllowComboTime is zero or less.
        _archerRoot.SetAllowComboTime(0.5f);
        _archerRoot._NavAgentController.Stop(false);

        if (null != _curArrowObj)
        {
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_curArrowObj);
            _curArrowObj = null;
        }

        // The shooting effect is deleted only if the key-4 arrow never fired.
        if (false == _isShooting)
        {
            if (null != _shootingEffect)
            {
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_shootingEffect.GetHashCode());
                _shootingEffect = null;
            }
        }

        _isShooting = false;
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        // Returns true only for the attack, start and end cues; a null event or any other cue
        // gives false.
        if (evt == null)
            return false;

        bool isDelegatedHandle = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:

                AnimationEvent aniEvt = evt as AnimationEvent;

                switch (aniEvt._AniEventType)
                {
                    case AnimationEventType.Attack:
                        Proj.ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_owner, _owner.GetAttackDamage(aniEvt._KeyIndex));

                        Vector3 arrowSpawnPos = new Vector3(0.0f, 0.0f, 0.0f);
                        // The arrow starts at the left hand, or without that bone at 0.005 along
                        // the move direction and 0.01 above the owner.
                        if (null != _leftHandTrans)
                            arrowSpawnPos = _leftHandTrans.position;
                        else
                            arrowSpawnPos = _owner.transform.position + projInfo._MoveDirection * 0.5f * 0.01f + Vector3.up * 0.01f;

                        List<BuffEvent> bufList = null;
                        // The code rises by one per key, e.g. key 1 gives 322999101 and key 4
                        // gives 322999104; buffs attach only when the data table has the code.
                        int buffCode = 322999001 + aniEvt._KeyIndex - 1 + 100;
                        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(buffCode))
                        {
                            bufList = GameUtil.GetBuffs(buffCode, _owner);
                            _owner.SetSendBuffEvents(bufList);

                        }

                        // Each arrow gets a fresh ready, move and finish machine keyed by the
                        // attack key, and the move state also gets the shake mode and any buffs.
                        StateMachine<Constants.ObjectState, System.Object> arrowFSM = new StateMachine<Constants.ObjectState, System.Object>();
                        arrowFSM.AddState(Constants.ObjectState.CommonStart, new ArcherDefaultAttackReadyState(aniEvt._KeyIndex));
                        arrowFSM.AddState(Constants.ObjectState.CommonMove, new ArcherDefaultAttackMoveState(aniEvt._KeyIndex, (int)_shakeCameraMode,bufList));
                        arrowFSM.AddState(Constants.ObjectState.CommonEnd, new ArcherDefaultAttackFinishState(aniEvt._KeyIndex));
                        

                        Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(200963, "AssetBundleCacheAutoDelete", arrowSpawnPos, projInfo, arrowFSM);

                        // The archer's single tail and effect objects move onto each new arrow
                        // model, so a later arrow takes them from the earlier one.
                        GameObject resArrowTailObj = _archerRoot._ResArrowTailObj;
                        resArrowTailObj.transform.parent = proj._ModelObject.transform;
                        resArrowTailObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                        resArrowTailObj.transform.localRotation = Quaternion.identity;
                        GameObject resArrowEfObj = _archerRoot._ResArrowEfObj;
                        resArrowEfObj.transform.parent = proj._ModelObject.transform;
                        resArrowEfObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                        resArrowEfObj.transform.localRotation = Quaternion.identity;

                        proj.transform.LookAt(proj.transform.position + projInfo._MoveDirection);

                        if (aniEvt._KeyIndex == 4)
                            _isShooting = true;

                        isDelegatedHandle = true;
                        break;

                    case AnimationEventType.EndAni:
                        _archerRoot._AttachedArrow.SetActive(false);
                        isDelegatedHandle = true;
                        break;

                    case AnimationEventType.StartAni:
                        _archerRoot._AttachedArrow.SetActive(true);
                        isDelegatedHandle = true;
                        break;

                    case AnimationEventType.Spasticity:
                        if (_isSpasticity)
                            _archerRoot.SpasticityAnimation();
                        break;

                    case AnimationEventType.SpawnEffect:
                        // Matched case-insensitively; the effect plays at the owner's attack
                        // speed.
                        if (aniEvt._KeyName.ToLower() == "shootingeffect")
                        {
                            _shootingEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("atk_005"), "AssetBundleCacheAutoDelete", _owner.transform);
                            _shootingEffect.SetOwner(_owner);
                            _shootingEffect.SetAnimationSpeed(_owner._AtkSpeed);
                        }
                        break;

                    case AnimationEventType.MovingStart:
                        break;

                    case AnimationEventType.MovingEnd:
                        break;
                }

                break;
        }

        return isDelegatedHandle;
    }
}
