/*
 * A skill that ends by switching its owner to ActorDie. It has a start animation, a looping phase
 * of about 1.5 seconds and an end animation. Update steps through the phases after any start
 * delay, and Attack animation events send copies of the skill's buffs. DieProcess holds the death
 * bookkeeping: stopping movement, finishing a buff, reporting the death, drops, experience and
 * aggro.
 */
using UnityEngine;
using System.Collections.Generic;

public class FiregolemSkillAction4State : MonsterSkillStateBase
{
	protected enum State
	{
		/// <summary>
		/// None is set just before the switch to ActorDie, so Update runs no phase afterwards.
		/// </summary>
		None,
		Start,
		Loop,
		End,
	}

	protected FiregolemSkillAction4State.State _state;

	protected float _runTime;
	protected float _maxRunTime = 1.5f;

	protected SimpleEffect _loopEffect;
	protected SimpleEffect _endEffect;

	public FiregolemSkillAction4State(MonsterRootBase owner)
		: base(owner)
	{ }

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(4);
	}

	public override void Enter()
	{
		base.Enter();
	}

	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop();

		_state = State.Start;
		_owner._AnimationController.Play(GetSkillAnimationName() + "_start");

		_runTime = 0.0f;
	}

	public void DieProcess()
	{
		_owner._MoveController.Stop();
		_owner._MoveController.StopOutsideForceMoveID();

		// Marks every buff on the owner with this code as finished.
		foreach (Buff buff in _owner.GetBuffs(330130010))
		{
			buff._IsFinished = true;
		}

		if (_owner._NavAgentController != null)
		{
			_owner._NavAgentController.radius = 0.0f;
			_owner._NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		}

		SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);

		_owner.DestroyHpBar();

		// 파티클 제거
		if (_owner._eliteEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_owner._eliteEffect.GetHashCode());
			_owner._eliteEffect = null;
		}

		if (_owner._TempEvent != null && _owner._TempEvent._BuffCode == 330130005)
		{
			// Knockback from that buff is applied only if resistance exceeds 1 and the buff value
			// divided by the resistance is at least 1. A value of 3 over a resistance of 2 gives
			// 1.5 and is used, while a value of 1.5 gives 0.75 and is dropped. The event is
			// cleared either way.
			if (_owner._KnockBackResistance > 1.0f)
			{
				var ratio = _owner._TempEvent._BuffValue / _owner._KnockBackResistance;
				if (ratio >= 1.0f)
				{
					_owner._AnimationMoving.SetAnyRatio(ratio);
				}
			}
			_owner._TempEvent = null;
		}

		// 드랍
		if (!_owner._IsMinion && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field)
		{
			SingletonGameObjectBase<ItemDropManager>.Instance.Drop(_owner);

			if (SingletonGameObjectBase<StageManager>.Instance._IsHardMode)
			{
				SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp(_owner, LevelType.Paragon);
			}
			else
			{
				SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp(_owner, LevelType.Normal);
			}
		}

		// AggroObject 에서 해당 몬스터에 대한 어그로 정보 제거.
		SingletonGameObjectBase<ObjectManager>.Instance.ResetAggro(_owner);
	}

	public override void Leave()
	{
		base.Leave();
		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop();

		DeleteLoopEffect();
		DeleteEndEffect();
	}

	protected void UpdateStart()
	{
		if (!_owner._AnimationController._IsPlaying)
		{
			_state = State.Loop;
			_loopEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_04_loop"), "AssetBundleCacheAutoDelete", _owner.transform);

			_owner._AnimationController.Play(GetSkillAnimationName() + "_loop", WrapMode.Loop);
		}
	}

	protected void UpdateLoop()
	{
		// The loop lasts until _runTime, summed from frame times, passes _maxRunTime, so it runs
		// just over 1.5 seconds.
		if (_runTime > _maxRunTime)
		{
			ChangeEndState();
		}
		else
		{
			_runTime += Time.deltaTime;
		}
	}

	protected void ChangeEndState()
	{
		_state = State.End;
		DeleteLoopEffect();

		_endEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_04_end"), "AssetBundleCacheAutoDelete", _owner.transform);
		_owner._AnimationController.Play(GetSkillAnimationName() + "_end");
	}

	protected void UpdateEnd()
	{
		bool isAnimationPlaying = _owner._AnimationController._IsPlaying;
		if (!isAnimationPlaying)
		{
			DeleteLoopEffect();
			// The nav agent is disabled and the state set to None before ActorDie is requested
			// with two extra true arguments. FiregolemDieState.SetActionValue reads a bool first
			// argument to choose DieProcess over its normal death.
			_owner._NavAgentController.enabled = false;
			_state = State.None;
			_owner.ChangeState(Constants.ObjectState.ActorDie, true, true);
		}
	}

	public override void Update()
	{
		UpdateTargetDelay();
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

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		var success = false;

		switch(evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				var animEvt = evt as AnimationEvent;

				switch (animEvt._AniEventType)
				{
					case AnimationEventType.PlaySound:
						_owner._ObjectAudioController.PlaySound(animEvt);
						success = true;
						break;
					case AnimationEventType.Attack:
						// Each Attack event sends its own clone of the skill's buffs, with no
						// position or direction given.
						List<BuffEvent> buffEvent = GameUtil.CloneBuffList(_BuffEvents);
						_owner.SetSendBuffEvents(buffEvent);

						SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvent);

						success = true;
						break;
				}
				break;
		}

		if (success)
			return true;

		return base.OnMessage(senderObj, evt);
	}

	protected void DeleteLoopEffect()
	{
		if (_loopEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_loopEffect.GetHashCode());
			_loopEffect = null;
		}
	}

	protected void DeleteEndEffect()
	{
		if (_endEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_endEffect.GetHashCode(), 1.0f);
			_endEffect = null;
		}
	}
}
