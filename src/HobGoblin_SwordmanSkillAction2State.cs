/*
 * Runs the swordsman's second skill as a three-phase sequence (Start, Loop and End) that Update
 * advances each frame. StartSkillAnimation stops movement and begins the start phase. When the
 * start animation stops playing, the loop animation and effect begin and run for a duration
 * derived from data. The end phase hands over to the attack-delay state once its animation
 * finishes and no outside force acts. Leave clears super armor and any effect still alive.
 */
using UnityEngine;
using OBTARIX;
using Constants;

public class HobGoblin_SwordmanSkillAction2State : MonsterSkillStateBase
{
	protected float? _oustDisatance;
	protected float? _oustTime;
	protected enum State
	{
		Start,
		Loop,
		End
	}
	/// <summary>
	/// Holds the current phase. Update dispatches on it, and only StartSkillAnimation, UpdateStart
	/// and ChangeEndState change it.
	/// </summary>
	protected State _state;

	/// <summary>
	/// Computed on the first StartSkillAnimation and kept afterwards, so later entries into this
	/// state reuse the same duration.
	/// </summary>
	protected float? _loopStateTime;
	protected float _curLoopStateTime;

	protected SimpleEffect _startEffect;
	protected SimpleEffect _loopEffect;
	protected SimpleEffect _endEffect;

	public HobGoblin_SwordmanSkillAction2State(MonsterRootBase owner) : base(owner){}

	public override void Enter()
	{
		base.Enter();
	}
	
	public override void StartSkillAnimation()
	{
		_state = State.Start;
		// This method does not call base.StartSkillAnimation. It plays the "_start" clip and
		// effect itself.
		_owner._MoveController.Stop();

		_startEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("atk02_start"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform, null);
		_owner._AnimationController.Play(GetSkillAnimationName() + "_start");
        // The inner GetData reads the skill-2 code and the outer one reads that skill's
        // buff1_tictime. For example, a default oust time of 1.0 plus a tick time of 2.0 gives a
        // 3.0-second loop.
        if(_loopStateTime == null)
            _loopStateTime = _owner._DefaultOustTime + (float)DataTable.Instance.GetData((int)DataTable.Instance.GetData(_owner._ObjectCode, "monster_skill2_code"), "buff1_tictime");
		_curLoopStateTime = _loopStateTime.Value;

		// Super armor stays on through all three phases and is switched off only in Leave.
		_owner.SetSuperArmor(true);
	}

	protected void UpdateStart()
	{
		if (_owner._AnimationController._IsPlaying == false)
		{
			_state = State.Loop;
			ClearStartEffect();

			_loopEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("atk02_loop"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform, null);
			_owner._AnimationController.Play(GetSkillAnimationName() + "_loop", WrapMode.Loop);
		}
	}

	protected void UpdateLoop()
	{
        // The countdown moves only while the time is positive, and then the end check switches
        // phase. A loop time of 0 or less ends on the first loop update.
        if (0.0f < _curLoopStateTime)
            _curLoopStateTime -= Time.deltaTime;

        if (_curLoopStateTime <= 0.0f)
		{
            ChangeEndState();
		}
	}
	
	protected void ChangeEndState()
	{
		_state = State.End;													  
		ClearLoopEffect();

		_endEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("atk02_end"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform, null);
		_owner._AnimationController.Play(GetSkillAnimationName() + "_end");
	}

	protected void UpdateEnd()
	{
		// The attack delay begins only when the end animation has stopped and no outside force
		// remains on the mover.
		if (_owner._AnimationController._IsPlaying == false && _owner._MoveController.HasOutsideForce() == false)
		{
			_owner.ChangeState(ObjectState.ActorAttackDelay);
		}
	}

	public override void Update()
	{
		UpdateTargetDelay();
		// While the start delay is pending no phase runs, so the start animation is not advanced
		// yet.
		if (_checkStartDelay)
		{
			UpdateDelay();
			return;
		}

		switch (_state)
		{
		case State.Start: UpdateStart(); break;
		case State.Loop: UpdateLoop(); break;
		case State.End: UpdateEnd(); break;
		}
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(2);
	}

	private void ClearStartEffect()
	{
		if (_startEffect != null)
		{
			// The effect is deleted by the SimpleEffect's hash code, and the field is nulled so a
			// second clear does nothing.
			EffectManager.Instance.DeleteEffect(_startEffect.GetHashCode());
			_startEffect = null;
		}
	}

	private void ClearLoopEffect()
	{
		if (_loopEffect != null)
		{
			EffectManager.Instance.DeleteEffect(_loopEffect.GetHashCode());
			_loopEffect = null;
		}
	}

	private void ClearEndEffect()
	{
		if (_endEffect != null)
		{
			EffectManager.Instance.DeleteEffect(_endEffect.GetHashCode());
			_endEffect = null;
		}
	}

	public override void Leave()
	{
		base.Leave();
		_owner.SetSuperArmor(false);
		_owner._NavAgentController.Stop();
		// All three clears run because Leave may be called in any phase, and each clear skips a
		// null effect.
		ClearStartEffect();
		ClearLoopEffect();
		ClearEndEffect();
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool processed = false;
		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent aniEvent = evt as AnimationEvent;
			if(aniEvent != null)
			{
				switch (aniEvent._AniEventType)
				{
				case AnimationEventType.SpawnEffect:
					switch (aniEvent._KeyName)
					{
					case "atk02":
						break;
					}
					break;
				}
			}
			break;
		}
		if (processed == true)
		{
			return processed;
		}

		return base.OnMessage(senderObj, evt);
	}
}
