/*
 * Three-phase guard skill. Start plays the _start clip once. Loop then plays the _loop clip until
 * a countdown taken from the skill's buff1_tictime runs out. End plays the _end clip and changes
 * to ActorAttackDelay once that clip and any outside force have finished. During Loop, a hostile
 * hit from a normal attack or from an unset source, arriving from the front, turns the monster
 * toward the attacker and pushes it backward, and that message is consumed. Any damage buff also
 * spawns a short-lived block effect. Leave deletes every effect this state holds.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

public class SkeletonMinionSkillAction2State : MonsterSkillStateBase
{
	/// <summary>
	/// Both values are computed once, on the first frontal hit, and are kept for the life of this
	/// state object, so later entries reuse them.
	/// </summary>
	protected float? _oustDisatance = null;
	protected float? _oustTime = null;

	protected enum State
	{
		/// <summary>
		/// Phases only move forward (Start, then Loop, then End) inside Update; StartSkillAnimation
		/// resets the phase to Start.
		/// </summary>
		Start = 0,
		Loop = 1,
		End = 2,
	}

	protected State _state = State.Start;

	/// <summary>
	/// _loopStateTime is the configured Loop duration; _curLoopStateTime is the countdown that Loop
	/// consumes.
	/// </summary>
	protected float? _loopStateTime = null;
	protected float _curLoopStateTime = 0.0f;

	protected SimpleEffect _startEffect = null;
	protected SimpleEffect _loopEffect = null;

	private Transform _weaponL = null;

	protected SimpleEffect _shieldEffect = null;
	protected SimpleEffect _blockEffect = null;

	public SkeletonMinionSkillAction2State(MonsterRootBase owner)
		: base(owner)
	{

	}


	static Dictionary<string, int> bez;

	public override void Enter()
	{
		base.Enter();
	}

	public override void StartSkillAnimation()
	{
		_state = State.Start;

		_owner._MoveController.Stop();
		// The weapon transform and the start effect are looked up or created only once and then
		// reused; the start effect is kept until Leave clears it.
		if (_weaponL == null)
			_weaponL = GameUtil.FindTransformByName(_owner.transform, "weapon_l");
		if (_startEffect == null)
			_startEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("atk02_start"), "AssetBundleCacheAutoDelete", _owner.transform, null);
		_owner._AnimationController.Play(GetSkillAnimationName() + "_start", WrapMode.Once);

		int skillCode = (int)DataTable.Instance.GetData(_owner._ObjectCode, "monster_skill2_code");
		_loopStateTime = (float)DataTable.Instance.GetData(skillCode, "buff1_tictime");
		// A tic time of 0 or below is replaced by 1 second. For example, 0 gives a one-second loop
		// and 2.5 gives 2.5 seconds.
		if (_loopStateTime != null && _loopStateTime <= 0f)
			_loopStateTime = 1f;

		// A fresh shield effect is created on each skill start with its scale reset to one; Leave
		// deletes it.
		_shieldEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("atk02_loop"), "AssetBundleCacheAutoDelete", _owner.transform, null);
		_shieldEffect.transform.localScale = Vector3.one;
		// The countdown is loaded here but only decreases during Loop, so the loop time starts
		// when the _start clip ends.
		_curLoopStateTime = _loopStateTime.Value;
	}

	protected void UpdateStart()
	{
		if (!_owner._AnimationController._IsPlaying)
		{
			_state = State.Loop;
			_owner._AnimationController.Play(GetSkillAnimationName() + "_loop", WrapMode.Loop);
		}
	}

	protected void UpdateLoop()
	{
		// With a 1-second tic at about 60 frames per second (deltaTime ≈ 0.0167), End is reached
		// after roughly 60 frames.
		if (_curLoopStateTime > 0)
			_curLoopStateTime -= Time.deltaTime;

		if (_curLoopStateTime <= 0)
			ChangeEndState();
	}

	protected void ChangeEndState()
	{
		_state = State.End;
		_owner._AnimationController.Play(GetSkillAnimationName() + "_end", WrapMode.Once);
	}

	protected void UpdateEnd()
	{
		// The state is left only when the clip has stopped and no outside force is active, so a
		// push still in progress delays the switch.
		if (!_owner._AnimationController._IsPlaying && !_owner._MoveController.HasOutsideForce(0))
			_owner.ChangeState(Constants.ObjectState.ActorAttackDelay);
	}

	public override void Update()
	{
		// The target delay updates every frame; while _checkStartDelay is set, the phase logic is
		// held back.
		UpdateTargetDelay();
		if (_checkStartDelay)
		{
			UpdateDelay();
		}
        else
        {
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
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(2);
	}

	public override void Leave()
	{
		base.Leave();
		_owner._NavAgentController.Stop(false);
		ClearStartEffect();
		ClearLoopEffect();
		if (_shieldEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_shieldEffect.GetHashCode(), 0f);
			_shieldEffect = null;
		}
	}

	private void ClearStartEffect()
	{
		if (_startEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode(),0f);
			_startEffect = null;
		}
	}

	private void ClearLoopEffect()
	{
		if (_loopEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_loopEffect.GetHashCode(),0f);
			_loopEffect = null;
		}
		if (_blockEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_blockEffect.GetHashCode(),0f);
			_blockEffect = null;
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isBreak = false;

		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				AnimationEvent ae = evt as AnimationEvent;
				if (ae != null)
				{
					AnimationEventType type = ae._AniEventType;
					switch (type)
					{
						case AnimationEventType.SpawnEffect:
							switch (ae._KeyName)
							{
								case "atk02": break;
							}
							break;
					}
				}
				break;
			case CommonEventType.BuffEvent:
                BuffEvent be = evt as BuffEvent;

                // Hits during Start never push. The push also needs Loop, and the attacker's force
                // group must overlap the owner's hostile mask.
                if(_state != State.Start)
                {
                    Constants.ForceGroupType isEnemy = _owner._HostileForceGroup & be._Owner._ForceGroup;
                    if (_state == State.Loop && isEnemy != Constants.ForceGroupType.None)
                    {
                        if (be._SourceType == BuffSourceType.None || be._SourceType == BuffSourceType.NormalAttack)
                        {
                            Vector3 targetPos = be._Owner.transform.position;
                            // When the buff carries a target position, the angle test uses that
                            // point instead of the attacker's own position.
                            if (be._TargetPos != null)
                            {
                                targetPos = (Vector3)be._TargetPos;
                            }
                            float targetAngle = GameUtil.ContAngle(_owner.transform.forward, ((targetPos - _owner.transform.position).normalized));
                            // These bounds treat ContAngle as a 0 to 360 range with the front half
                            // at 90 or below, or above 270. An attacker at 30 degrees pushes; one
                            // at 180, directly behind, does not.
                            if (targetAngle <= 90f || targetAngle > 270f)
                            {
                                _owner.transform.LookAt(be._Owner.transform);
                                if (_oustDisatance == null && _oustTime == null)
                                {
                                    int skillCode = (int)DataTable.Instance.GetData(_owner._ObjectCode, "monster_skill2_code");
                                    // Distance is the owner's default plus buff1_value × 0.01; for
                                    // example, a default of 1 and a value of 150 give 2.5. Time is
                                    // the default plus buff1_time.
                                    _oustDisatance = _owner._DefaultOustDistance + (float)DataTable.Instance.GetData(skillCode, "buff1_value") * 0.01f;
                                    _oustTime = _owner._DefaultOustTime + (float)DataTable.Instance.GetData(skillCode, "buff1_time");
                                }
                                // Any force under the owner's unique code is stopped before a new
                                // backward push along -forward is started.
                                _owner._MoveController.StopOutsideForce(_owner._UniqueCode);
                                _owner._MoveController.ReceiveOutsideForce(true, ((-_owner.transform.forward)), (float)_oustDisatance, (float)_oustTime, _owner._UniqueCode);
                                // Setting isBreak only skips the base handler at the end; the
                                // damage-buff block below still runs for this same message.
                                isBreak = true;
                            }
						}
                    }
                }

				// Runs in any phase, whether or not a push happened. A previous block effect is
				// deleted before a new one is made, and each new one removes itself after 1.7
				// seconds.
				if (Buff.IsDamageBuff(be._BuffCode))
				{
					if (_blockEffect != null)
					{
						SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_blockEffect.GetHashCode(), 0f);
						_blockEffect = null;
					}
					_blockEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("block"), "AssetBundleCacheAutoDelete", _owner.transform, null);
					_blockEffect.SelfDestroy(1.7f);
				}

				break;
		}

		if (isBreak)
			return true;

		return base.OnMessage(senderObj, evt);
	}
}
