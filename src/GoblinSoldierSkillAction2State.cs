/*
 * Runs the goblin soldier's second skill as a three-phase stance: a start clip, a timed loop with
 * a shield effect, then an end clip before the move to attack delay. During the loop, non-skill
 * buffs from hostile sources in front of the actor push it backwards and are not passed to the
 * base handler. Damage buffs spawn a short block effect and sound in any phase. The phase, the
 * timers and the effect handles live in fields that Update, OnMessage and Leave share.
 */
using UnityEngine;
using OBTARIX;

public class GoblinSoldierSkillAction2State : MonsterSkillStateBase
{
	protected enum State
	{
		Start,
		Loop,
		End,
	}
	/// <summary>
	/// Push distance and duration are computed from the data table on the first frontal hit.
	/// Nothing resets them, so they are kept for later hits and later uses of this state.
	/// </summary>
	protected float? _oustDisatance;
	protected float? _oustTime;

	protected GoblinSoldierSkillAction2State.State _state;
	/// <summary>
	/// Loop length comes from the skill's buff1_tictime; _curLoopStateTime counts down from it on
	/// each activation.
	/// </summary>
	protected float? _loopStateTime;
	protected float _curLoopStateTime;

	protected SimpleEffect _effect;
	protected SimpleEffect _shieldEffect;
	protected SimpleEffect _blockEffect;
    public GoblinSoldierSkillAction2State(MonsterRootBase owner)
        : base(owner)
    {
    }
	public override void Enter() 
	{
		base.Enter();
	}

	public override void StartSkillAnimation()
	{
		_state = GoblinSoldierSkillAction2State.State.Start;
		_owner._MoveController.Stop();
		_owner._AnimationController.Play(GetSkillAnimationName() + "_start", WrapMode.Once);

		int skillCode	= (int)DataTable.Instance.GetData(_owner._ObjectCode, "monster_skill2_code");
		_loopStateTime	= (float)DataTable.Instance.GetData(skillCode, "buff1_tictime");
		// A value of 0 or below becomes 1 second, so a tictime of 3 gives about three seconds of
		// loop and a tictime of 0 gives one.
		if (_loopStateTime != null && _loopStateTime <= 0f)
				_loopStateTime	= 1f;

		// The shield effect is created in the start phase and stays until Leave deletes it.
		_shieldEffect					= EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("attack_02_loop"), "AssetBundleCacheAutoDelete", _owner.transform);
		_shieldEffect.transform.localScale = Vector3.one;

		_curLoopStateTime = (float)_loopStateTime;
	}
	protected void UpdateStart()
	{
		// Moves on only after the start clip has finished, then switches to the looping clip.
		if (!_owner._AnimationController._IsPlaying)
		{
			_state = GoblinSoldierSkillAction2State.State.Loop;
			_owner._AnimationController.Play(GetSkillAnimationName() + "_loop", WrapMode.Loop);
		}
	}
	protected void UpdateLoop()
	{
		// Counts down by frame time. With 1 second left and a 0.4 s frame it drops to 0.6, and the
		// End phase begins once it reaches 0 or below.
		if (_curLoopStateTime > 0f)
			_curLoopStateTime -= Time.deltaTime;

		if (_curLoopStateTime <= 0f)
			ChangeEndState();
	}
	protected void ChangeEndState()
	{
		_state = GoblinSoldierSkillAction2State.State.End;
		_owner._AnimationController.Play(GetSkillAnimationName() + "_end", WrapMode.Once);
	}
	protected void UpdateEnd()
	{
		// Waits for both the end clip and any push from a blocked hit to finish before handing
		// over to ActorAttackDelay.
		if (!_owner._AnimationController._IsPlaying && !_owner._MoveController.HasOutsideForce())
			_owner.ChangeState(Constants.ObjectState.ActorAttackDelay, true);
	}

    public override void Update()
    {
		UpdateTargetDelay();

		// While the base start delay is pending, the phases do not advance.
		if (_checkStartDelay)
		{
			UpdateDelay();
			return;
		}

		switch (_state)
		{
			case GoblinSoldierSkillAction2State.State.Start:
				UpdateStart();
				break;
			case GoblinSoldierSkillAction2State.State.Loop:
				UpdateLoop();
				break;
			case GoblinSoldierSkillAction2State.State.End:
				UpdateEnd();
				break;
		}
    }
	public override string GetSkillAnimationName()
	{
		// For GoblinSoldier, slot 2 is always _atk02, so the clips are that name plus _start,
		// _loop and _end.
		return _owner.GetSkillAnimationName( 2 );
	}

    public override void Leave()
    {
        base.Leave();

		_owner._NavAgentController.Stop(false);

		// Each effect is deleted at once and its field cleared, so the next activation starts with
		// no stale handles.
		if (_effect != null)
		{
			EffectManager.Instance.DeleteEffect(_effect.GetHashCode(), 0f);
			_effect = null;
		}

		if (_shieldEffect != null)
		{
			EffectManager.Instance.DeleteEffect(_shieldEffect.GetHashCode(), 0f);
			_shieldEffect = null;
		}

		if (_blockEffect != null)
		{
			EffectManager.Instance.DeleteEffect(_blockEffect.GetHashCode(), 0f);
			_blockEffect = null;
		}
    }

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool ret = false;
		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				{
					AnimationEvent animEvent = evt as AnimationEvent;
					if (animEvent != null)
					{
						switch (animEvent._AniEventType)
						{
							case AnimationEventType.SpawnEffect:
								{
									switch (animEvent._KeyName)
									{
										// Only the attack_02 spawn event creates an effect here;
										// the message still goes on to the base handler
										// afterwards.
										case "attack_02":
											_effect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey(animEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform);
											break;
									}
								}
								break;
						}
					}
				}
				break;
			case CommonEventType.BuffEvent:
				{
					BuffEvent buffEvent = evt as BuffEvent;

					if (_state != GoblinSoldierSkillAction2State.State.Start)
					{
						// A nonzero AND of this actor's hostile groups with the buff owner's force
						// group marks the source as hostile; push-back needs that and the Loop
						// phase.
						Constants.ForceGroupType hostileForce = _owner._HostileForceGroup & buffEvent._Owner._ForceGroup;
						if(_state == GoblinSoldierSkillAction2State.State.Loop && hostileForce != (Constants.ForceGroupType)0)
						{
							// Buffs whose source type is Skill are left to the base handler.
							if (buffEvent._SourceType != BuffSourceType.Skill)
							{
								Vector3 sourcePos = buffEvent._Owner.transform.position;
								// When the event has a target position, it replaces the owner's
								// position as the origin of the hit.
								if (buffEvent._TargetPos != null)
									sourcePos = (Vector3)buffEvent._TargetPos;

								float angle = GameUtil.ContAngle(_owner.transform.forward, (sourcePos - _owner.transform.position).normalized);
								// Only hits from the front count: an angle of 45 or 300 passes,
								// while 180 falls in the excluded (90, 270] range.
								if (angle <= 90f || angle > 270)
								{
									if (_oustDisatance == null && _oustTime == null)
									{
										int skillCode = (int)DataTable.Instance.GetData(_owner._ObjectCode, "monster_skill2_code");

										// Distance adds a hundredth of buff1_value to the default,
										// so a default of 1 and a buff1_value of 150 give 2.5; the
										// time adds buff1_time unchanged.
										_oustDisatance =  _owner._DefaultOustDistance + (float)DataTable.Instance.GetData(skillCode, "buff1_value") * 0.01f;
										_oustTime =  _owner._DefaultOustTime + (float)DataTable.Instance.GetData(skillCode, "buff1_time");
									}

									// Any running push keyed to this actor's unique code is
									// stopped first, then a new push moves the actor backwards
									// along -forward.
									_owner._MoveController.StopOutsideForce(_owner._UniqueCode);
									_owner._MoveController.ReceiveOutsideForce(true, -_owner.transform.forward, (float)_oustDisatance, (float)_oustTime, _owner._UniqueCode);

									// Marks the event as consumed, so the base handler never sees
									// it.
									ret = true;
								}
							}
						}

					}
					// Runs for any damage buff in any phase, even when no push-back applied. An
					// existing block effect is replaced rather than stacked, and each one lasts
					// 1.7 seconds. The sound key matches the Block entry in GoblinSoldierSound.
					if(Buff.IsDamageBuff(buffEvent._BuffCode))
					{
						if(_blockEffect != null)
						{
							EffectManager.Instance.DeleteEffect(_blockEffect.GetHashCode(), 0f);
							_blockEffect = null;
						}
						_blockEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("block"), "AssetBundleCacheAutoDelete", _owner.transform);
						_blockEffect.SelfDestroy(1.7f);
						SoundManager.Instance.Play(450806);
					}
				}
				break;
		}

		if (ret)
			return true;

		return base.OnMessage(senderObj, evt);
	}
}
