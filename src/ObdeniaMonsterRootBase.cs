/*
 * Obdenia monster actor that decides which state changes and buffs are sent over the network. On
 * the net master, ChangeState runs the state machine and sends the new state through NetProxy
 * unless it is in the static _notSendStates list. On other clients IsPlayingByOrder is true, so
 * nothing is sent. SyncChangeState and SyncChangeTarget change state and target without those
 * checks. Elite monsters can enter a boss-direction state that blocks other changes until
 * EndBossDirection restores the saved state.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObdeniaMonsterRootBase : MonsterRootBase
{
	/// <summary>
	/// Shared by all instances. While it is null, SendChangeState returns false and no state is
	/// sent.
	/// </summary>
	public static List<Constants.ObjectState> _notSendStates;

	/// <summary>
	/// State saved by StartBossDirection and restored by EndBossDirection.
	/// </summary>
	public Constants.ObjectState _oldStateKey = Constants.ObjectState.None;

	public bool _bPlayingDirection;

	/// <summary>
	/// True only while SelfMessage runs; ChangeState then goes straight to the base implementation.
	/// </summary>
	private bool _setReceiveBuff;

	public static void SetNotSendStates()
	{
		// Each call builds a fresh list, replacing the previous one.
		_notSendStates = new List<Constants.ObjectState>();
		_notSendStates.Add(Constants.ObjectState.ActorStun);
		_notSendStates.Add(Constants.ObjectState.ActorMagnet);
		_notSendStates.Add(Constants.ObjectState.ActorKnockBack);
		_notSendStates.Add(Constants.ObjectState.ActorFrozen);
		_notSendStates.Add(Constants.ObjectState.ActorStone);
		_notSendStates.Add(Constants.ObjectState.ActorSleep);
		_notSendStates.Add(Constants.ObjectState.ActorAttackDelay);
		_notSendStates.Add(Constants.ObjectState.ActorIdle);
		_notSendStates.Add(Constants.ObjectState.ActorPrepareCombat);
		_notSendStates.Add(Constants.ObjectState.ActorNextActionThink);
		_notSendStates.Add(Constants.ObjectState.ActorReadyOrder);
		_notSendStates.Add(Constants.ObjectState.ActorBossDirection);
		_notSendStates.Add(Constants.ObjectState.ActorDetourChase);
		_notSendStates.Add(Constants.ObjectState.None);
	}

	public static void ReleaseNotSendStates()
	{
		_notSendStates = null;
	}

	protected override void InitNavMeshAgent()
	{
		_NavAgentController.baseOffset = 0.0001f;
		_NavAgentController.angularSpeed = 360f;
		_NavAgentController.acceleration = 10000f;
		_NavAgentController.autoBraking = false;
		int navMeshAgentAvoidancePriority = GetNavMeshAgentAvoidancePriority();
		_NavAgentController.avoidancePriority = navMeshAgentAvoidancePriority;
		_OriAvoidancePriority = navMeshAgentAvoidancePriority;
		_NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		_NavAgentController.walkableMask = 7;
		_NavAgentController.radius = GameUtil.GetRadius(_NavAgentController.radius, this);
	}

	public override Buff TakeBuff(BuffEvent buffEvent)
	{
		if (!CheckAbleTakeBuff(buffEvent))
		{
			return null;
		}
		if (buffEvent._Target == null)
		{
			buffEvent._Target = this;
		}
		BuffCodes buffCodes = (BuffCodes)buffEvent._BuffCode;
		// Damage buffs, stun, knockback and magnet are copied into _TempEvent before the buff is
		// made.
		if (Buff.IsDamageBuff(buffCodes) || buffCodes == BuffCodes.Stun || buffCodes == BuffCodes.KnockBack || buffCodes == BuffCodes.Magnet)
		{
			_TempEvent = buffEvent.Clone();
		}
		Buff buff = BuffMaker.MakeBuff(buffEvent, this);
		if (buff != null)
		{
			TakeBuffProcess(buff);
			// Only non-damage buffs whose real owner is the hero are forwarded to the monster
			// proxy.
			if (!Buff.IsDamageBuff(buffCodes) && buffEvent._Owner != null && buffEvent.GetRealOwner().IsHero())
			{
				NetProxy.MonsterProxy.TakeBuff(buffEvent);
			}
		}
		return buff;
	}

	public override void TakeDamage(BuffEvent buffEvent, bool effect = true)
	{
		if (buffEvent == null)
		{
			return;
		}
		DamageEvent damageEvent = buffEvent as DamageEvent;
		float resultDamage = 0f;
		float damageValue = 0f;
		bool isCritical = false;
		if (damageEvent != null)
		{
			// A DamageEvent goes through the damage calculation, which also reports criticals; any
			// other event uses its buff value directly.
			resultDamage = CalcResultDamage(damageEvent, out isCritical, out damageValue);
		}
		else
		{
			resultDamage = buffEvent._BuffValue;
		}
		if (damageEvent != null)
		{
			// HP drops only for damage from the hero, an AI puppet, or a pet summoned by the local
			// hero. Every damage event still gets sounds, the beaten effect and TakeDamageProcess.
			if (damageEvent.GetRealOwner() != null && (damageEvent.GetRealOwner().IsHero() || damageEvent.GetRealOwner().IsAIPuppet()))
			{
				TakeDamage(damageEvent, resultDamage);
			}
			else if (damageEvent._Owner != null && damageEvent._Owner.IsPet())
			{
				PetBase petBase = damageEvent._Owner as PetBase;
				if (petBase != null && petBase._Summoner == SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot)
				{
					TakeDamage(damageEvent, resultDamage);
				}
			}
			if (IsMonster() || IsPlayer())
			{
				if (0 < _damageSoundPathKey)
				{
					// While AsyncCreateManager is caching this monster's exact type, the sound
					// call gets an explicit 0 as its extra argument.
					if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType == GetType())
					{
						PlayDamageSound(_damageSoundPathKey, 0f);
					}
					else
					{
						PlayDamageSound(_damageSoundPathKey);
					}
				}
			}
			else if (0 < damageEvent._HitSoundPathKey)
			{
				if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType == GetType())
				{
					PlayHitSound(damageEvent._HitSoundPathKey, 0f);
				}
				else
				{
					PlayHitSound(damageEvent._HitSoundPathKey);
				}
			}
		}
		if (effect)
		{
			BeatenEffect(buffEvent, isCritical);
		}
		TakeDamageProcess(resultDamage, isCritical, buffEvent);
	}

	private void TakeDamage(DamageEvent damageEvent, float resultDamage)
	{
		SuperArmorProcess(damageEvent);
		// Damage is negated and truncated toward zero, so 12.8 becomes AddHp(-12).
		AddHp((int)(0f - resultDamage));
	}

	public void SuperArmorProcess(float downVal, float armorBreakPower)
	{
		// Super armor stops the down value from building up, but the armor still takes the break
		// power.
		if (!_bSuperArmor)
		{
			_CurDownValue += downVal;
		}
		armor.Decrease(armorBreakPower);
	}

	public override void ChangeTarget(ObjectBase newTarget)
	{
		// Off the net master the method returns before any threat or target change.
		if (IsPlayingByOrder())
		{
			return;
		}
		if (newTarget != null)
		{
			// A target whose force group overlaps the hostile mask has its threat set to 0 first.
			Constants.ForceGroupType forceGroupType = _HostileForceGroup & newTarget._ForceGroup;
			if (forceGroupType != 0)
			{
				SetThreat(newTarget, 0);
			}
		}
		// A matching unique code means the same target, so nothing changes and nothing is sent.
		if (_TargetObject != null && newTarget != null && _TargetObject._UniqueCode == newTarget._UniqueCode)
		{
			return;
		}
		if (_TargetObject != null)
		{
			_PreviousTargetObject = _TargetObject;
		}
		_TargetObject = newTarget;
		if (_TargetObject != null)
		{
			NetProxy.MonsterProxy.Target(this);
		}
	}

	public override void ChangeState(Constants.ObjectState stateKey, bool isProxyState = true, params object[] args)
	{
		// Checks run in this order: boss direction blocks every change, a repeated
		// ActorNextActionThink is dropped, and calls made inside SelfMessage skip the remaining
		// logic.
		if (IsPlayingDirection())
		{
			return;
		}
		if (_StateMachine._CurrentKey == Constants.ObjectState.ActorNextActionThink && stateKey == Constants.ObjectState.ActorNextActionThink)
		{
			return;
		}
		if (_setReceiveBuff)
		{
			base.ChangeState(stateKey, isProxyState, args);
			return;
		}
		bool isPlayingByOrder = IsPlayingByOrder();
		// When playing by order, a None request becomes ActorReadyOrder with a 0.5 argument.
		if (isPlayingByOrder && stateKey == Constants.ObjectState.None)
		{
			stateKey = Constants.ObjectState.ActorReadyOrder;
			args = new object[1] { 0.5f };
		}
		// Before creation completes, the state is queued and also stored in _AbsoluteStatKey,
		// which SyncChangeState then prefers over the state it receives.
		if (_IsCompleteCreate)
		{
			_StateMachine.ChangeState(stateKey, args);
			_CurrentStateKey = _StateMachine._CurrentKey;
		}
		else
		{
			_AbsoluteStatKey = stateKey;
			_StateMachine.SetNextState(stateKey, args);
		}
		// Only the net master sends, and only for states outside _notSendStates.
		if (!isPlayingByOrder && SendChangeState(stateKey, args))
		{
			NetProxy.ObjectProxy.State(this);
		}
	}

	protected bool SendChangeState(Constants.ObjectState stateKey, params object[] args)
	{
		if (_notSendStates == null)
		{
			return false;
		}
		return !_notSendStates.Contains(stateKey);
	}

	public void SelfMessage(ObjectBase sender, BuffEvent buff)
	{
		// The flag makes state changes triggered by this message go straight to the base
		// ChangeState.
		_setReceiveBuff = true;
		OnMessage(sender, buff);
		_setReceiveBuff = false;
	}

	public void SyncChangeState(Constants.ObjectState stateKey, params object[] args)
	{
		// A dead monster ignores synced states.
		if (_StateMachine._CurrentKey == Constants.ObjectState.ActorDie)
		{
			return;
		}
		// A state stored before creation completed replaces the incoming one once and is then
		// cleared.
		if (_AbsoluteStatKey != Constants.ObjectState.None)
		{
			stateKey = _AbsoluteStatKey;
			args = _AbsoluteArgs;
			_AbsoluteStatKey = Constants.ObjectState.None;
			_AbsoluteArgs = null;
		}
		// Keys the state machine doesn't know are ignored.
		if (!_StateMachine.IsExistKey(stateKey))
		{
			return;
		}
		if (_IsCompleteCreate)
		{
			_StateMachine.ChangeState(stateKey, args);
			_CurrentStateKey = _StateMachine._CurrentKey;
		}
		else
		{
			_StateMachine.SetNextState(stateKey, args);
		}
	}

	public void SyncChangeTarget(ObjectBase newTarget)
	{
		// Sets the target directly, without the threat, duplicate and network handling of
		// ChangeTarget.
		_PreviousTargetObject = _TargetObject;
		_TargetObject = newTarget;
	}

	public bool IsPlayingDirection()
	{
		// Only elites can be in boss direction.
		if (GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Elite) && _bPlayingDirection)
		{
			return true;
		}
		return false;
	}

	public void StartBossDirection()
	{
		if (GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Elite) && !_bPlayingDirection)
		{
			_oldStateKey = _StateMachine._CurrentKey;
			// ChangeState runs before the flag is set, because IsPlayingDirection would otherwise
			// block this very change.
			ChangeState(Constants.ObjectState.ActorBossDirection);
			_bPlayingDirection = true;
		}
	}

	public void EndBossDirection()
	{
		if (IsPlayingDirection())
		{
			// Cleared first for the same reason, so that ChangeState can restore the saved state.
			_bPlayingDirection = false;
			ChangeState(_oldStateKey);
		}
	}

	public override bool IsPlayingByOrder()
	{
		// The net master drives the monster itself; every other client plays by order.
		if (SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
		{
			return false;
		}
		return true;
	}
}
