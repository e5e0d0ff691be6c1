/*
 * Sets up the auto-battle states for the Hammerlin player. Most of the states only pass the owner
 * on to the generic auto-battle player states. The attack, knock-back and knock-back-attack states
 * add their own behaviour. The attack state plays the current combo step and opens the combo input
 * window for hero owners. It turns Attack animation events into buff distribution, and when a hit
 * lands on an IShatteringObject it freezes the clip and the shared attack effect for a spasticity
 * time. When the clip timer runs out, it changes to the after-idle state or the delay state,
 * depending on whether the step was the last combo.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoBattleHammerlinGlobalState : AutoBattlePlayerGlobalState
{
	public AutoBattleHammerlinGlobalState(Player owner)
		: base( owner )
	{
	}
}

public class AutoBattleHammerlinIdleState : AutoBattlePlayerIdleState
{
	public AutoBattleHammerlinIdleState(Player owner)
		: base(owner)
	{
	}
}

public class AutoBattleHammerlinMoveToAttackState : AutoBattlePlayerMoveToAttackState
{
	public AutoBattleHammerlinMoveToAttackState(Player owner)
		: base(owner)
	{
	}
}

public class AutoBattleHammerlinMoveToTargetState : AutoBattlePlayerMoveToTargetState
{
	public AutoBattleHammerlinMoveToTargetState(Player owner)
		: base(owner)
	{
	}
}

public class AutoBattleHammerlinSkillActionState : AutoBattlePlayerSkillActionState
{
	public AutoBattleHammerlinSkillActionState(Player owner)
		: base(owner)
	{
	}
}

public class AutoBattleHammerlinAttackState : AutoBattlePlayerStateBase
{
	/// <summary>
	/// Seconds of the attack clip still to play. Enter sets it from the length that Play returns,
	/// Update counts it down, and Update changes state once it reaches zero.
	/// </summary>
	protected float _attackAniTime;
	
	/// <summary>
	/// True when the current combo step equals the maximum; Update then goes to the after-idle
	/// state instead of the delay state.
	/// </summary>
	protected bool _isLastCombo;
	/// <summary>
	/// Set while the hit freeze is active, so the freeze starts only once per swing and the clip
	/// speed is restored only once when the owner's spasticity time runs out.
	/// </summary>
	protected bool _isSpasticity;
	/// <summary>
	/// Guards AddAttackCount so that a swing with several Attack events counts only once.
	/// </summary>
	protected bool _isAddCount;
	/// <summary>
	/// The owner cast to HammerlinBase. The constructor dereferences it, so the owner must be a
	/// HammerlinBase.
	/// </summary>
	protected HammerlinBase _hammerlin;
	
	public AutoBattleHammerlinAttackState(Player owner)
		: base(owner)
	{
		if ( null == _hammerlin )
		{
			_hammerlin = owner as HammerlinBase;	
		}
		
		// Outside the village it makes the shared attack effect once. In the village it stays
		// null, which Update and OnMessage allow for on spasticity.
		switch ( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType )
		{
		case SceneType.MyVillage:
			break;
		default:
			if ( null == _hammerlin._AttackEffect )
			{
				// The effect is stored on the owner and is only created while the owner has none,
				// so later instances of this state reuse the same effect.
				_hammerlin.SetAttackEffect(SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("default"), "AssetBundleCacheAutoDelete", _owner.transform));
				
				if ( null != _hammerlin._AttackEffect && null != _hammerlin._AttackEffect.animation )
				{
					_hammerlin._AttackEffect.animation.Play("hammerlin_atk_idle_ef");
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Clears the per-swing state. Enter calls it after the combo count is settled and before the
	/// last-combo check, so _isLastCombo is worked out again on every entry.
	/// </summary>
	protected void ReSetValue()
	{
		_attackAniTime = 0;
		_isSpasticity = false;
		_isAddCount = false;
		_isLastCombo = false;
	}

	public override void Enter()
	{
		base.Enter();
		
		// A combo allowance of zero or less means the chain has lapsed, so the swing restarts at
		// step 1.
		if ( 0 >= _owner._AllowComboTime )
		{
			_owner._CurAttackCount = 1;
			_isLastCombo = false;
		}

		// When the centrifugal-force attack speed buff is present, step 1 is skipped and a fresh
		// chain starts at step 2.
		if (_owner._CurAttackCount == 1 && true == _hammerlin.IsExistOverlapBuff(BuffOverlapKey.Passive_CetrifugalForceAttackSpeedUp))
		{
			_owner._CurAttackCount = 2;
		}
		
		ReSetValue();
		
		if (_owner._CurAttackCount == _owner._MaxAttackCount)
		{
			_isLastCombo = true;
		}
		
		// Clip names are zero-padded to three digits, so count 2 plays attack_002. The returned
		// clip length becomes the countdown.
		_attackAniTime = _owner._AnimationController.Play("attack_" + _owner._CurAttackCount.ToString("000"), _hammerlin._AtkSpeed, WrapMode.Once);
		_hammerlin.PlayAttack();

		// Only hero and AI hero owners get the input window. It opens _beforeComboAllowTime before
		// the clip ends and closes _afterComboAllowTime after it; for example, a 1.0 s clip with
		// 0.2 and 0.3 gives a window from 0.8 to 1.3.
		if ( true == _owner.IsHero() || true == _owner.IsAIHero() )
		{
			InputController.Instance.StartInputAllowCheck(_attackAniTime - _owner._beforeComboAllowTime, _attackAniTime + _owner._afterComboAllowTime);
			_owner.SetNextComboTime(_attackAniTime + _owner._afterComboAllowTime);
			
			_hammerlin.AddCetrifugalForceTime(_attackAniTime);
		}

		if ( null != _owner._TargetObject )
		{
			// Turns toward the target on the horizontal plane only, keeping the owner's own height
			// so the body does not tilt.
			_owner.transform.LookAt(new Vector3(_owner._TargetObject.transform.position.x, _owner.transform.position.y, _owner._TargetObject.transform.position.z));	
		}
	}

	public override void Update ()
	{
		base.Update();
		
		// Ends the freeze: once the spasticity time has run out, the clip and the effect resume at
		// attack speed.
		if (_isSpasticity && 0 >= _owner._SpasticityTime)
		{
			_isSpasticity = false;
			_owner._AnimationController.SetCureentClipSpeed(_hammerlin._AtkSpeed);
			if ( null != _hammerlin._AttackEffect )
				_hammerlin._AttackEffect.SetAnimationSpeed(_hammerlin._AtkSpeed);
		}
		
		// While the owner is frozen, nothing counts down and no state change happens.
		if(0 >= _owner._SpasticityTime)
		{
			if (0 < _attackAniTime)
			{
				// The timer does not count down while the animation is frozen.
				if ( 0.0f < _owner._AnimationController.GetAnimaionSpeed() )
				{
					_attackAniTime -= Time.deltaTime;
				}
			}
			else
			{
				if (true == _isLastCombo)
				{
					// The last step goes to the after-idle state; any other step goes to the
					// attack delay state.
					_owner.ChangeState(Constants.ObjectState.AutoPlayerAttackAfterIdle, true);
				}
				else
				{
					_owner.ChangeState(Constants.ObjectState.AutoPlayerAttackDelay, true);
				}
			}
		}
	}
	
	public override void Leave()
	{
		// Sets a 0.5 s combo allowance. Enter restarts at step 1 only when _AllowComboTime has
		// dropped to zero or below.
		_owner.SetAllowComboTime(0.5f);
		
		_attackAniTime = 0.0f;
		_owner._NavAgentController.Stop(false);
		
		// Returns the shared effect to its idle animation after the swing.
		if ( null != _hammerlin._AttackEffect && null != _hammerlin._AttackEffect.animation )
		{
			_hammerlin._AttackEffect.animation.Play("hammerlin_atk_idle_ef");
		}
		
		base.Leave();
	}

	public override bool OnMessage (object senderObj, BaseEvent evt)
	{
		bool isProcess = false;
		
		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent aniEvent = evt as AnimationEvent;
			switch(aniEvent._AniEventType)
			{
			case AnimationEventType.Other:
				switch ( aniEvent._KeyName )
				{
					// The finishattack key triggers the centrifugal force and the first-attack
					// pass, except for AI puppet owners.
					case "finishattack":
						
						if ( null != _hammerlin && false == _hammerlin.IsAIPuppet() )
						{
							_hammerlin.ActiveCentrifugalForce();
							_hammerlin.ActiveFirstAttackPass();
						}

						break;
				}
				break;

			case AnimationEventType.Attack:
				if ( false == _isAddCount )
				{
					_isAddCount = true;
					_owner.AddAttackCount(1);
				}
				
				// The key index picks the hit pattern for this Attack event and is used again
				// below to choose the search shape.
				List<BuffEvent> buffEvents = _owner.GetAttackDamage(aniEvent._KeyIndex);
				
				for ( int i = 0; i < buffEvents.Count; i++ )
				{
					BuffEvent eventData = buffEvents[i] as BuffEvent;
					
					// Only damage buffs are checked for shattering targets, and those are what
					// start the hit freeze.
					if ( true == Buff.IsDamageBuff(eventData._BuffCode) )
					{
						Vector3 checkPoint = _owner.transform.position;
						// Keys 2 and 3 move the search origin slightly forward, and key 4 moves it
						// slightly back. The 0.01f factor scales the offsets, so key 4 shifts 3.0
						// * 0.01 = 0.03 units behind the owner.
						switch ( aniEvent._KeyIndex )
						{
						case 2:
						case 3:
							checkPoint = _owner.transform.position + _owner.transform.forward * 0.5f * 0.01f;
							break;
							
						case 4:
							checkPoint = _owner.transform.position - _owner.transform.forward * 3.0f * 0.01f;
							break;
						}

						List<ObjectBase> targets = null;

						// Keys 1 to 6 search in a direction from the origin along the owner's
						// forward; any other key uses the buff's own search.
						switch (aniEvent._KeyIndex)
						{
						case 1:	// Front
						case 2:	// WideFront
						case 3:	// MiddleFront
						case 4:	// Back
						case 5:	// Right
						case 6:	// Left
							targets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(eventData, checkPoint, _owner.transform.forward);
							break;
						default:
							targets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(eventData);
							break;
						}
						
						bool isCheck = false;

						// A single shattering target is enough to start the freeze.
						for ( int j = 0; j < targets.Count; j++ )
						{
							ObjectBase target = targets[j];
							
							if(target is IShatteringObject)
							{
								isCheck = true;
								break;
							}
						}
						
						// Freezes the body clip and the shared effect together. Update restores
						// both once _SpasticityTime reaches zero.
						if ( true == isCheck && false == _isSpasticity )
						{
							_isSpasticity = true;
							_owner._SpasticityTime = Constants.HammerlinDefaultAttack.ObjectSpasticityTime;
							_owner._AnimationController.SetCureentClipSpeed(0);
							if ( null != _hammerlin._AttackEffect )
								_hammerlin._AttackEffect.SetAnimationSpeed(0);
						}
					}
				}
				
				// Buff distribution uses the same origin and the same key split. For directional
				// keys each buff is distributed on its own, and the hit targets are merged without
				// duplicates.
				List<ObjectBase> runtimeTargets = null;

				Vector3 autoCheckPoint = _owner.transform.position;
				switch ( aniEvent._KeyIndex )
				{
				case 2:
				case 3:
					autoCheckPoint = _owner.transform.position + _owner.transform.forward * 0.5f * 0.01f;
					break;
					
				case 4:
					autoCheckPoint = _owner.transform.position - _owner.transform.forward * 3.0f * 0.01f;
					break;
				}
				
				switch (aniEvent._KeyIndex)
				{
				case 1:	// Front
				case 2:	// WideFront
				case 3:	// MiddleFront
				case 4:	// Back
				case 5:	// Right
				case 6:	// Left
					runtimeTargets = new List<ObjectBase>();
					
					for ( int i = 0, cnt = buffEvents.Count; i < cnt; i++ )
					{
						List<ObjectBase> buffTargets = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff(buffEvents[i], autoCheckPoint, _owner.transform.forward);
						
						for ( int j = 0, buffTargetCnt = buffTargets.Count; j < buffTargetCnt; j++ )
						{
							if ( false == runtimeTargets.Contains(buffTargets[j]) )
							{
								runtimeTargets.Add(buffTargets[j]);
							}
						}
					}
					break;
				default:
					// Non-directional keys hand the whole list to AutoDistributionBuffs in one
					// call.
					runtimeTargets = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents);
					break;
				}
				
				// Attack events are reported as handled; every other event returns false.
				isProcess = true;
				break;
			}
			break;
		}
		
		return isProcess;
	}

}

public class AutoBattleHammerlinAttackAfterIdleState : AutoBattlePlayerAttackAfterIdleState
{
	public AutoBattleHammerlinAttackAfterIdleState(Player owner)
		: base(owner)
	{
	}
}

public class AutoBattleHammerlinAttackDelayState : AutoBattlePlayerAttackDelayState
{
	public AutoBattleHammerlinAttackDelayState(Player owner)
		: base(owner)
	{
	}
}

public class AutoBattleHammerlinDamagedState : AutoBattlePlayerDamagedState
{
	public AutoBattleHammerlinDamagedState(Player owner)
		: base(owner)
	{
	}
}

public class AutoBattleHammerlinKnockBackState : AutoBattlePlayerKnockBackState
{
	public AutoBattleHammerlinKnockBackState(Player owner)
		: base(owner)
	{
		// Replaces the base state's knock-back timing values for this class.
		_checkPointRatio = 0.568f;
		_totalPlayTime = 0.977022f;
	}
}

public class AutoBattleHammerlinKnockBackAttackState : AutoBattlePlayerKnockBackAttackState
{
	/// <summary>
	/// The knock-back attack effect, created in Enter and deleted in Leave.
	/// </summary>
	protected SimpleEffect _effect;
	public AutoBattleHammerlinKnockBackAttackState(Player owner)
		: base(owner)
	{
	}
	
	public override void Enter()
	{
		base.Enter();
		
		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("knockbackattack"), "AssetBundleCacheAutoDelete", _owner.transform);
		// Reparented under the effect manager, so it no longer follows the owner's transform.
		_effect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
	}

	public override bool OnMessage (object senderObj, BaseEvent evt)
	{
		bool isProcess = false;
		
		if ( null != evt )
		{
			switch(evt._commonEventType)
			{
			case CommonEventType.AnimationEvent:
				AnimationEvent aniEvent = evt as AnimationEvent;
				
				switch (aniEvent._AniEventType)
				{
				case AnimationEventType.Attack:
					// The buff list is registered with the owner through SetSendBuffEvents before
					// it is distributed on the Attack event.
					List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_owner._KnockBackAttackBuffs);
					_owner.SetSendBuffEvents(buffEvents);
					
					SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents);
					
					isProcess = true;
					break;
				}
				break;
			}
		}

		if ( isProcess )
		{
			return true;
		}
		
		// Anything not handled here, including null events, falls through to the base handler.
		return base.OnMessage(senderObj, evt);
	}

	public override void Leave()
	{
		base.Leave();
		
		if ( null != _effect )
		{
			// Effects are deleted by their hash code. Clearing the field stops a second Leave from
			// deleting the effect again.
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
			_effect = null;
		}
	}
}

public class AutoBattleHammerlinDieState : AutoBattlePlayerDieState
{
	public AutoBattleHammerlinDieState(Player owner)
		: base( owner )
	{
	}
}

public class AutoBattleHammerlinEndGameState : AutoBattlePlayerEndGameState
{
	public AutoBattleHammerlinEndGameState(Player owner)
		: base(owner)
	{
	}
}
