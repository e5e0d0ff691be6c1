/*
 * Skill 2 of the colossus is a repeated swing. Each round plays the skill animation once, and two
 * keyed Attack events inside it drive a windup and a hit. Key 0 stops the boss turning, records a
 * target position and shows an indicator. Key 1 deals a short rectangular hit at the weapon bone
 * and launches a ground-shock projectile. EndAni calls CheckAttack, which starts another round
 * until the data-table tic count is reached and then switches to attack delay. The nested
 * ground-shock states run that projectile: they hit in a full circle on its own Attack events and
 * end once its animations stop.
 */
using OBTARIX;
using System;
using System.Collections.Generic;
using UnityEngine;
using Proj;

public class ColossusSkill2State : ColossusBaseSkillState
{
    /// <summary>
    /// Rounds allowed per entry, read from the skill's proj_tic value in the constructor; for
    /// example, 3 gives three swings.
    /// </summary>
    protected int _MaxAttackCount;
    /// <summary>
    /// Rounds started in the current entry; incremented in StartAttack before the animation plays.
    /// </summary>
    protected int _CurAttackCount;
    /// <summary>
    /// While true, Update turns the boss toward its target each frame; set by StartAttack and
    /// cleared at key 0 and in Leave.
    /// </summary>
    protected bool _IsLookAt;
    /// <summary>
    /// Filled by SetTargetPos at the key 0 windup.
    /// </summary>
    protected Vector3 _targetPos;

    protected SimpleEffect _indicatorEffect;
    protected SimpleEffect _swingEffect;
	/// <summary>
	/// Name of the bone searched under the owner for the swing hit; when it is null or empty,
	/// SwingAttack deals no hit.
	/// </summary>
	public string _weaponString;


    public ColossusSkill2State(MonsterRootBase owner)
        : base(owner)
    {
        _SkillType = 2;
        // The monster's skill2 entry gives the skill id, and that skill's proj_tic value is a
        // float. Convert.ToInt32 rounds it to the nearest integer, with halves going to the even
        // one, so 2.5 becomes 2 and 3.5 becomes 4.
        int skillID = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "skill2");
        _MaxAttackCount = Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skillID, "proj_tic"));
    }

	public void SetWeaponString(string weaponString){
		_weaponString = weaponString;
	}

    public override void Enter()
    {
        // Every entry targets the hero's actor root, whatever the previous target was.
        _owner.ChangeTarget(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot);
        // Resetting the count before the first CheckAttack lets each entry swing up to
        // _MaxAttackCount times.
        _CurAttackCount = 0;
        _IsLookAt = false;

        // If _MaxAttackCount is 0 or less, this switches straight to attack delay without a swing.
        CheckAttack();
    }

    public override void Update()
    {
        if (_IsLookAt)
        {
            TargetLookAt();
        }
    }

    public void CheckAttack()
    {
        // With a maximum of 3, entry starts round 1, the EndAni of rounds 1 and 2 starts rounds 2
        // and 3, and the EndAni of round 3 leaves for attack delay.
        if (_CurAttackCount < _MaxAttackCount)
        {
            StartAttack();
        }
        else
        {
            _owner.ChangeState(Constants.ObjectState.ActorAttackDelay, true);
        }
    }

    public void StartAttack()
    {
        // Any indicator left from the last windup is removed, and a fresh swing effect is spawned
        // for this round.
        DeleteIndicatorEffect();
        CreateSwingEffect();

        _IsLookAt = true;
        _CurAttackCount++;
        // Plays once at _AtkSpeed from time 0, so each round ends with its own EndAni event.
        _owner._AnimationController.Play(GetSkillAnimationName(), _owner._AtkSpeed, 0f, WrapMode.Once);
    }

    public void SetTargetPos()
    {
        // Fallback point 0.05 units ahead of the boss (5 × 0.01 along forward), replaced by the
        // target's position when a target exists.
        _targetPos = _owner.transform.position + _owner.transform.forward * 5 * 0.01f;

        if (_owner._TargetObject != null)
        {
            _targetPos = _owner._TargetObject.transform.position;
        }
    }

    public void CreateIndicatorEffect()
    {
        // Only one indicator exists at a time; an existing one is removed before a new one is
        // made.
        if (_indicatorEffect != null)
        {
            DeleteIndicatorEffect();
        }

        _indicatorEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("skill02_indicator"), "AssetBundleCacheAutoDelete", _owner.transform);
        // The indicator sits 0.1 units ahead on the owner's local z axis and destroys itself after
        // 0.7 seconds unless the next round removes it first.
        _indicatorEffect.transform.localPosition = new Vector3(0, 0, 0.1f);
        _indicatorEffect.SelfDestroy(0.7f);
    }

    public void DeleteIndicatorEffect()
    {
        if (_indicatorEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_indicatorEffect.GetHashCode());
            _indicatorEffect = null;
        }
    }

    public void CreateSwingEffect()
    {
        if (_swingEffect != null)
        {
            DeleteSwingEffect();
        }

        _swingEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("skill02"), "AssetBundleCacheAutoDelete", _owner.transform);
        // Lowered by 0.055 world units and played at attack speed, the same as the skill 1 effect.
        Vector3 temPos = _swingEffect.transform.position;
        temPos.y -= 0.055f;
        _swingEffect.transform.position = temPos;
        _swingEffect.SetAnimationSpeed(_owner._AtkSpeed);
    }

    public void DeleteSwingEffect()
    {
        if (_swingEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_swingEffect.GetHashCode());
            _swingEffect = null;
        }
    }

    public void SwingAttack()
    {
		// The hit is skipped entirely when no weapon bone name is set or the bone is not found
		// under the owner.
		if (!string.IsNullOrEmpty(_weaponString))
		{
			Transform createTransform = GameUtil.FindTransformByName(_owner.transform, _weaponString);
			if(createTransform != null) {
	
		        List<BuffEvent> tempBuffs = GameUtil.CloneBuffList(_BuffEvents);
		        for (int i = 0; i < tempBuffs.Count; i++)
		        {
		            // Each cloned buff is turned into a rectangle with reach 0.2 and scope 0.04,
		            // and the search is centred on the weapon bone's position rather than using
		            // the area from the buff data.
		            tempBuffs[i]._BuffAreaType = BuffAreaType.Rectangle;
		            tempBuffs[i]._BuffReach = 0.2f;
		            tempBuffs[i]._BuffScope = 0.04f;
		        }
	
		        List<ObjectBase> targetObjects = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(tempBuffs, createTransform.position);
		        // Every target found receives the same cloned list.
		        if (targetObjects != null && targetObjects.Count > 0)
		        {
		            for (int i = 0; i < targetObjects.Count; i++)
		            {
		                SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvents(targetObjects[i], tempBuffs);
		            }
		        }
			}
		}
    }
	
    //======================================================================
    // Event
    //======================================================================
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isAniEvent = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvent = evt as AnimationEvent;
                    switch (aniEvent._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            {
                                // The key index separates the two Attack events of a round: 0 is
                                // the windup and 1 is the hit.
                                switch (aniEvent._KeyIndex)
                                {
                                    case 0:
                                        {
                                            // 표기 준비
                                            _IsLookAt = false;
                                            // Turning stops first, so the boss keeps its facing
                                            // from the windup through to the hit.
                                            SetTargetPos();
                                            CreateIndicatorEffect();
                                        }
                                        break;
                                    case 1:
                                        {
                                            // 스윙 어택
                                            SwingAttack();

                                            // The ground shock's state machine runs the ready
                                            // state under CommonStart, GroundShockPlayState under
                                            // CommonMove and GroundShockFinishState under
                                            // CommonEnd.
                                            ProjectileInfo info = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
                                            StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
                                            stateMachine.AddState(Constants.ObjectState.CommonStart, new ProjectileReadyState());
                                            GroundShockPlayState playState = new GroundShockPlayState();
                                            stateMachine.AddState(Constants.ObjectState.CommonMove, playState);
                                            stateMachine.AddState(Constants.ObjectState.CommonEnd, new GroundShockFinishState());
                                            Projectile projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("skill02_ground"), "AssetBundleCacheAutoDelete", new Vector3(0f, 0f, 0.1f), info, stateMachine, _owner.transform);
                                            // Placed 0.1 units ahead under the owner and given the
                                            // owner's rotation, then reparented to ObjectManager
                                            // so it no longer follows the boss.
                                            projectile.transform.localPosition = new Vector3(0f, 0f, 0.1f);
                                            projectile.transform.rotation = _owner.transform.rotation;
                                            projectile.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.transform;
                                        }
                                        break;
                                }
                            }
                            // Attack events are not marked handled, so they still reach the base
                            // handler; only EndAni stops here.
                            break;
                        case AnimationEventType.EndAni:
                            {
                                CheckAttack();
                                isAniEvent = true;
                            }
                            break;
                    }
                }
                break;
        }

        if (isAniEvent)
        {
            return true;
        }

        //기본 이벤트 처리
        return base.OnMessage(senderObj, evt);
    }

    public override void Leave()
    {
        base.Leave();

        // Clears both effects and the round state so a later entry starts from zero.
        DeleteIndicatorEffect();
        DeleteSwingEffect();

        _IsLookAt = false;
        _CurAttackCount = 0;
    }

    public class GroundShockPlayState : BaseProjectileState
    {
        /// <summary>
        /// Every Animation component under the projectile, gathered on Enter.
        /// </summary>
        protected UnityEngine.Animation[] _animations;

        public GroundShockPlayState()
            : base()
        {
        }

        public GroundShockPlayState(Projectile owner)
            : base(owner)
        {
        }

        public override void Enter()
        {
            base.Enter();
            _animations = _owner.GetComponentsInChildren<UnityEngine.Animation>();
        }

        public override void Update()
        {
            // The shock is finished when none of its child animations is playing, or when none
            // were found; it then moves to CommonEnd.
            bool isFinish = true;

            if (_animations != null)
            {
                for (int i = 0; i < _animations.Length; i++)
                {
                    if (_animations[i].isPlaying)
                    {
                        isFinish = false;
                        break;
                    }
                }
            }

            if (isFinish)
            {
                _owner.ChangeState(Constants.ObjectState.CommonEnd, true);
            }
        }

        public override bool OnMessage(object sender, BaseEvent evt)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    {
                        AnimationEvent aniEvent = evt as AnimationEvent;
                        switch (aniEvent._AniEventType)
                        {
                            case AnimationEventType.Attack:
                                {
                                    // Hits are skipped once the projectile or its shooter is gone
                                    // or the shooter is dead, but the event is still reported as
                                    // handled.
                                    if (!CheckEnd())
                                    {
                                        // If the named child is missing, the event is consumed
                                        // with no hit.
                                        Transform effectPos = GameUtil.FindTransformByName(_owner.transform, "Particle_ground_shock02");
                                        if (effectPos == null)
                                        {
                                            return true;
                                        }
                                        Vector3 pos = effectPos.position;
                                        // Height is set to 0 so the search centre lies on the
                                        // ground plane.
                                        pos = new Vector3(pos.x, 0f, pos.z);

                                        List<BuffEvent> tempBuffs = GameUtil.CloneBuffList(_owner._Buffs);
                                        for (int i = 0; i < tempBuffs.Count; i++)
                                        {
                                            // Each shock hit covers a full 360 degrees with reach
                                            // and scope 0.035.
                                            tempBuffs[i]._BuffAngle = 360f;
                                            tempBuffs[i]._BuffReach = 0.035f;
                                            tempBuffs[i]._BuffScope = 0.035f;
                                        }

                                        List<ObjectBase> targetObjects = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(tempBuffs, pos);
                                        if (targetObjects != null && targetObjects.Count > 0)
                                        {
                                            for (int i = 0; i < targetObjects.Count; i++)
                                            {
                                                SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvents(targetObjects[i], tempBuffs);
                                            }
                                        }
                                    }
                                }
                                return true;
                            case AnimationEventType.EndAni:
                                {
                                    _owner.ChangeState(Constants.ObjectState.CommonEnd, true);
                                }
                                return true;
                        }
                    }
                    break;
            }

            // Any other event is reported as not handled.
            return false;
        }

        /// <summary>
        /// True when the projectile, its shooter, or the shooter's life is gone.
        /// </summary>
        protected bool CheckEnd()
        {
            if (_owner == null)
            {
                return true;
            }

            if (_owner._ShootingOwner == null)
            {
                return true;
            }

            if (_owner._ShootingOwner._IsDie)
            {
                return true;
            }

            return false;
        }
    }

    public class GroundShockFinishState : ProjectileFinishState
    {
        public GroundShockFinishState()
            : base()
        {
        }

        public GroundShockFinishState(Projectile owner)
            : base(owner)
        {
        }

        public override void Enter()
        {
            base.Enter();
            // Set after base Enter so that 0.05 replaces whatever delay the base assigned.
            _delayTime = 0.05f;
        }
    }
}
