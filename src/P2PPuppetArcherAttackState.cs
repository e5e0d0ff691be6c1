/*
 * Replays an archer's basic attack on a networked puppet. Enter stops movement and plays the clip
 * for the archer's current combo count without advancing it. Update counts the clip down and calls
 * Leave once it runs out, while animation cues fire arrows and toggle the held arrow. Leave
 * re-enables attack input, stops movement, hides the held arrow and removes the shooting effect
 * unless the key-4 arrow fired, then runs the base leave. The nested projectile states swap the
 * base collision test for a buff-range check in PVP.
 */
using System.Collections.Generic;
using UnityEngine;

public class P2PPuppetArcherAttackState : P2PPuppetPlayerAttackState
{
    protected float _attackAniTime = 0.0f;
    protected bool _isSpasticity = false;
    /// <summary>
    /// Found as a component on the handler's owner; every method below uses it without a null
    /// check.
    /// </summary>
    protected P2PPuppetArcher _archerRoot = null;
    protected SimpleEffect _shootingEffect = null;
    protected Transform _leftHandTrans = null;
    protected bool _isShooting = false;
    protected bool _isResetCount = true;

    public P2PPuppetArcherAttackState(P2PPuppetStateHandler handler) : base(handler)
    {
        _archerRoot = handler._Owner.GetComponent<P2PPuppetArcher>();
    }

    /// <summary>
    /// Reads only the first argument and ignores it unless it is a bool; an empty argument array
    /// throws.
    /// </summary>
    public override void SetActionValue(params object[] args)
    {
        if (args[0] is bool)
            _isResetCount = (bool)args[0];
    }

    protected void ResetValue()
    {
        // Clears the archer's next-attack request along with the per-swing timer and flags.
        _archerRoot._isNextAttack = false;
        _attackAniTime = 0.0f;
        _isSpasticity = false;
        _isResetCount = true;
    }

    public override void Enter()
    {
        base.Enter();

        if (null == _leftHandTrans)
            _leftHandTrans = GameUtil.FindTransformByName(_archerRoot.transform, "weapon_l");

        _archerRoot._MoveController.Stop();        
        ResetValue();
        // The count, padded to three digits, names the clip, e.g. 3 plays attack_003; the returned
        // length is the countdown.
        _attackAniTime = _archerRoot._AnimationController.Play("attack_" + _archerRoot._CurAttackCount.ToString("000"), _archerRoot._AtkSpeed, WrapMode.Once, false);
        _isShooting = false;
    }

    public override void Update()
    {
        base.Update();

        // The timer counts down only while the animation is not frozen, so a frozen
        // animation keeps the state alive longer.
        if (0 < _attackAniTime)
        {
            if (0.0f < _archerRoot._AnimationController.GetAnimaionSpeed())
                _attackAniTime -= Time.deltaTime;
        }
        else
            Leave();
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        // A null event returns false; attack and end cues return true from their cases, and every
        // other cue, start included, returns false.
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
                        Proj.ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_handler._Owner, _handler._Owner.GetAttackDamage(aniEvt._KeyIndex));

                        Vector3 arrowSpawnPos = new Vector3(0.0f, 0.0f, 0.0f);
                        // The arrow starts at the left hand, or without it at 0.005 along the move
                        // direction and 0.01 above the owner.
                        if (null != _leftHandTrans)
                            arrowSpawnPos = _leftHandTrans.position;
                        else
                            arrowSpawnPos = _handler._Owner.transform.position + projInfo._MoveDirection * 0.5f * 0.01f + Vector3.up * 0.01f;
                        
                        List<BuffEvent> bufList = null;
                        // Key 1 gives 322999101 and key 2 gives 322999102; buffs go to the owner
                        // and the arrow only when the table has that code.
                        int buffCode = 322999001 + aniEvt._KeyIndex - 1 + 100;
                        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(buffCode))
                        {
                            bufList = GameUtil.GetBuffs(buffCode, _handler._Owner);
                            _handler._Owner.SetSendBuffEvents(bufList);
                        }

                        StateMachine<Constants.ObjectState, System.Object> arrowFSM = new StateMachine<Constants.ObjectState, System.Object>();
                        arrowFSM.AddState(Constants.ObjectState.CommonStart, new ArcherDefaultAttackReadyState(aniEvt._KeyIndex));
                        // The puppet's arrow passes 0 as its camera shake mode.
                        arrowFSM.AddState(Constants.ObjectState.CommonMove, new ArcherDefaultAttackMoveState(aniEvt._KeyIndex, 0, bufList));
                        arrowFSM.AddState(Constants.ObjectState.CommonEnd, new ArcherDefaultAttackFinishState(aniEvt._KeyIndex));

                        Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(200963, "AssetBundleCacheAutoDelete", arrowSpawnPos, projInfo, arrowFSM);
                        
                        // The same tail and effect objects are reparented to each new arrow model
                        // with zeroed local position and rotation.
                        GameObject resArrowTailObj = _archerRoot._ResArrowTailObj;
                        resArrowTailObj.transform.parent = proj._ModelObject.transform;
                        resArrowTailObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                        resArrowTailObj.transform.localRotation = Quaternion.identity;
                        GameObject resArrowEfObj = _archerRoot._ResArrowEfObj;
                        resArrowEfObj.transform.parent = proj._ModelObject.transform;
                        resArrowEfObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                        resArrowEfObj.transform.localRotation = Quaternion.identity;

                        proj.transform.LookAt(proj.transform.position + projInfo._MoveDirection);

                        // Marks that the key-4 arrow left, which keeps the shooting effect alive
                        // through Leave.
                        if (aniEvt._KeyIndex == 4)
                            _isShooting = true;

                        return true;

                    case AnimationEventType.EndAni:
                        _archerRoot._AttachedArrow.SetActive(false);
                        return true;

                    case AnimationEventType.StartAni:
                        _archerRoot._AttachedArrow.SetActive(true);
                        break;

                    case AnimationEventType.Spasticity:
                        if (_isSpasticity)
                            _archerRoot.SpasticityAnimation();
                        break;

                    case AnimationEventType.SpawnEffect:
                        // Matched case-insensitively; the effect is parented to the owner and
                        // plays at its attack speed.
                        if (aniEvt._KeyName.ToLower() == "shootingeffect")
                        {
                            _shootingEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
                                _archerRoot.GetEffectPathKey("atk_005"), 
                                "AssetBundleCacheAutoDelete",
                                _handler._Owner.transform);
                            _shootingEffect.SetOwner(_handler._Owner);
                            _shootingEffect.SetAnimationSpeed(_handler._Owner._AtkSpeed);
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

    public override void Leave()
    {
        // Re-enables attack input updates on the archer.
        _archerRoot.isAttackInputUpdate = true;
        _attackAniTime = 0.0f;
        _archerRoot._MoveController.Stop();
        _archerRoot._AttachedArrow.SetActive(false);

        // The shooting effect is removed only when the key-4 arrow never fired.
        if (false == _isShooting)
        {
            if (null != _shootingEffect)
            {
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_shootingEffect.GetHashCode());
                _shootingEffect = null;
            }
        }

        _isShooting = false;

        // The base leave runs last, after the archer-specific cleanup.
        base.Leave();
    }

    //-------------------------------------------------------------------------------------------------------
    //StateMachine

    public class P2PPuppetArcherAttackReadyState : ProjectileReadyState
    {
        /// <summary>
        /// Takes an attack index but keeps nothing from it.
        /// </summary>
        public P2PPuppetArcherAttackReadyState(int attackIdx)
        {
        }
    }

    public class P2PPuppetArcherAttackMoveState : ProjectileMoveState
    {
        public P2PPuppetArcherAttackMoveState(int attackCount)
        {
        }

        protected override bool CrashProcess()
        {
            // In PVP the owner's buffs decide the hit: each cloned buff searches for targets from
            // the owner's x and z at its spawn height, along the normalized move direction.
            if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP)
            {
                List<BuffEvent> pooledBuffs = GameUtil.CloneBuffList(_owner._Buffs);
                List<ObjectBase> buffTargets = null;
                for (int i = 0, maxi = pooledBuffs.Count; i < maxi; ++i)
                {
                    buffTargets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(pooledBuffs[i], new Vector3(_owner.transform.position.x, _owner._SpawnHeight, _owner.transform.position.z), _owner._MoveDirection.normalized);

                    if (0 < buffTargets.Count)
                    {
                        // The first target found is recorded once, and the first buff with any
                        // target ends the check as a hit; if no buff finds one, there is no hit.
                        if (false == _owner.IsExistAttackedActor(buffTargets[0]._UniqueCode))
                            _owner._AttackActorSeqs.Add(buffTargets[0]._UniqueCode);

                        return true;
                    }
                }
                return false;
            }
            else
                return base.CrashProcess();
        }
    }

    public class P2PPuppetArcherAttackFinishState : ProjectileFinishState
    {
        public P2PPuppetArcherAttackFinishState(int attackIdx)
        {
        }
    }
}
