/*
 * Defines a kobold soldier monster. Two static holders supply its sound keys and effect keys. The
 * KoboldSoldier actor sets up its shadow, animation controller, navigation agent, parameters and
 * state machine, and thin state subclasses fill that machine. Effect keys come from one of two
 * lazily built tables, chosen by whether the actor carries the Elite flag; a lookup that misses
 * falls back to the base monster's own lookup. Skill states register only when the monster's data
 * row holds a valid skill code, and the two skill states create and delete their own particles and
 * effects as animation events arrive and as the state is left. KoboldSoldier_Elite adds the Elite
 * flag and one extra skill state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using OBTARIX;

public class KoboldSoldierSound
{
	/// <summary>
	/// Stays null until the first GetSoundPaths call, then holds one array shared by every caller.
	/// </summary>
	static int[] _soundPaths = null;

	static void SetSounds()
	{
		// The null check makes the fill happen once; later calls leave the existing array
		// untouched.
		if(_soundPaths == null)
		{
			_soundPaths = new int[]
			{
				451400,
				451401,
				451402,
				451403,
				451406,
				451407,
				455401
			};
		}
	}

	/// <summary>
	/// Returns the shared static array itself, not a fresh one, so writing into the result changes
	/// it for every later caller. Its last entry is the same value that GetDamageSoundPathKey
	/// returns.
	/// </summary>
	public static int[] GetSoundPaths()
	{
		SetSounds();

		return _soundPaths;
	}
}

public class KoboldSoldierEffect
{
	/// <summary>
	/// There are two tables, one per variant: _effectPathKeys serves lookups made without the boss
	/// flag and _effectPathKeysBoss serves lookups made with it. Each stays null until SetEffects
	/// first builds it.
	/// </summary>
	protected static Dictionary<string, int> _effectPathKeys = null;
	protected static Dictionary<string, int> _effectPathKeysBoss;

	/// <summary>
	/// Builds only the table the flag asks for, and only once; Dictionary.Add would throw on a
	/// repeated key if the block ran a second time. The boss table carries an atk02_casting entry
	/// that the normal table lacks.
	/// </summary>
	static void SetEffects(bool isBoss)
	{
		if(isBoss)
		{
			if(_effectPathKeysBoss == null)
			{
				_effectPathKeysBoss = new Dictionary<string, int>();

				_effectPathKeysBoss.Add("atk01_blade1", 557200);
				_effectPathKeysBoss.Add("atk02_blade", 557201);
				_effectPathKeysBoss.Add("atk02_casting", 557202);
				// The dictionary is handed to MonsterRootBase.AddEyeEffectPathkey inside the
				// one-time block, so whatever that call does to it is part of the cached table.
				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3002);
			}
		}
		else
		{
			if(_effectPathKeys == null)
			{
				_effectPathKeys = new Dictionary<string, int>();

				_effectPathKeys.Add("atk01_blade1", 557100);
				_effectPathKeys.Add("atk02_blade", 557101);
				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3002);
			}
		}
	}

	/// <summary>
	/// Builds the requested table if needed and returns its values, without the keys, as an int
	/// array through GenericHelper.DicToArray.
	/// </summary>
	public static int[] GetEffectPaths(bool isBoss)
	{
		SetEffects(isBoss);
		if(isBoss)
		{
			return GenericHelper.DicToArray<int>(_effectPathKeysBoss.Values);
		}
		else
		{
			return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
		}
	}

	/// <summary>
	/// Returns 0 for a name that is absent from the chosen table, and callers read 0 as a miss. For
	/// example, "atk02_casting" with boss false returns 0 because only the boss table holds that
	/// name; with boss true it returns 557202.
	/// </summary>
	public static int GetEffectPathKey(string effectName, bool boss = false)
	{
		SetEffects(boss);
		if(boss)
		{
			return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
		}
		else
		{
			return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
		}
	}
}

public class KoboldSoldier : MonsterRootBase
{
	public KoboldSoldier() : base()
	{
	}

	public override int GetEffectPathKey(string effectName)
	{
		// The Elite flag selects the boss table, so an elite looks up boss effect keys while a
		// normal soldier uses the normal table.
		int key = KoboldSoldierEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Elite));

		// Any key of 0 or less counts as a miss, and the base monster's lookup then handles names
		// this class does not know.
		if(0 < key)
		{
			return key;
		}

		return base.GetEffectPathKey(effectName);
	}

	/// <summary>
	/// Adds flags with OR, so flags already in _ExistType stay set. The elite subclass overrides
	/// this method without calling it, so an elite never gets the Normal flag here.
	/// </summary>
	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	public override void InitMeshObjectComponent()
	{
		// Base setup runs first. When it leaves no mesh object, the method returns before the
		// shadow and the animation controller are assigned.
		base.InitMeshObjectComponent();

		if(_PartsController._MeshObject == null)
		{
			return;
		}

		// 그림자 초기화
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.3f, 0.0f, Constants.ShadowType.Default);

		// Reuses an AnimationControllerBase already on the mesh and adds one only when none
		// exists, so repeated initialization does not stack components.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if(_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		// ObdeniaKoboldSoldier passes this identical prefix and folder pair.
		_AnimationController.Initialize(this, "kobold_soldier_", "Characters/" + "Monster/Kobold_soldier/Animation/");
	}

	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();

		// The radius is set after the base agent setup, from GameUtil.GetRadius with 0.005 and
		// this actor.
		_NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();

		// This is the same value as the last entry of KoboldSoldierSound's list; changing one
		// without the other makes them differ.
		_damageSoundPathKey = GetDamageSoundPathKey();

		// Height scales linearly with _Scale and is set after base setup: a _Scale of 2 gives
		// 0.015 × 2 = 0.03.
		_Height = 0.015f * _Scale;
	}

	public static int GetDamageSoundPathKey()
	{
		return 455401;
	}

	/// <summary>
	/// Sets the global state first, then registers each state under its ObjectState key, and enters
	/// ActorIdle only after every state in this method is in place.
	/// </summary>
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new KoboldSoldierGlobalState(this));

		KoboldSoldierIdleState idleState = new KoboldSoldierIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

		KoboldSoldierPatrolState patrolState = new KoboldSoldierPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

		KoboldSoldierPrepareCombatState prepareCombatState = new KoboldSoldierPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

		KoboldSoldierChaseState chaseState = new KoboldSoldierChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

		KoboldSoldierMoveToPositionState moveToPositionState = new KoboldSoldierMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

		// Skill states are optional. Each one registers only when IsVaildSkillCode accepts that
		// column for _ObjectCode, and it then reads its skill info and buff list from the same
		// DataTable column. A monster without a skill2 code simply has no ActorSkillAction2 state.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			KoboldSoldierSkillActionState skillActionState = new KoboldSoldierSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
			List<BuffEvent> buffs = GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this);
			skillActionState.SetActionValue(GetSkillInfo("monster_skill1_code"), buffs);
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			KoboldSoldierSkillAction2State skillActionState2 = new KoboldSoldierSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillActionState2);
			List<BuffEvent> buffs = GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this);
			skillActionState2.SetActionValue(GetSkillInfo("monster_skill2_code"), buffs);
		}

		KoboldSoldierAttackDelayState attackDelayState = new KoboldSoldierAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

		KoboldSoldierDamagedState damagedState = new KoboldSoldierDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

		KoboldSoldierKnockBackState knockBackState = new KoboldSoldierKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);


		KoboldSoldierStunState stunState = new KoboldSoldierStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

		KoboldSoldierReturnToSpawnPosState returnToSpawnPos = new KoboldSoldierReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPos);

		KoboldSoldierDieState dieState = new KoboldSoldierDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

		KoboldSoldierNextActionThinkState nextActionState = new KoboldSoldierNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionState);

		// From here on, the states use the shared Monster classes, which take only the owner.
		MonsterMagnetState magnetState = new MonsterMagnetState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);

		MonsterStoneState stoneState = new MonsterStoneState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);

		MonsterFrozenState frozenState = new MonsterFrozenState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);

		MonsterFearState fearState = new MonsterFearState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);

		MonsterSleepState sleepState = new MonsterSleepState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);

		MonsterArmorBreaked armorBreakState = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakState);

		// This call comes after every registration in this method. KoboldSoldier_Elite adds its
		// skill0 state only after this call returns, so idle is entered before that state exists.
		ChangeState(Constants.ObjectState.ActorIdle);
	}

	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}

	/// <summary>
	/// Maps skill slot 1 to _atk01 and slot 2 to _atk02. Any other number, such as 0 or 3, returns
	/// an empty string.
	/// </summary>
	public override string GetSkillAnimationName(int skillNum)
	{
		string anmPath = string.Empty;
		switch(skillNum)
		{
		case 1:
			anmPath = _atk01;
			break;
		case 2:
			anmPath = _atk02;
			break;
		}
		return anmPath;
	}
}

/// <summary>
/// Both KoboldSoldier and ObdeniaKoboldSoldier install this as their global state.
/// </summary>
public class KoboldSoldierGlobalState : MonsterGlobalState
{
	public KoboldSoldierGlobalState(MonsterRootBase owner) : base(owner)
	{
	}

	/// <summary>
	/// Consumes only animation events of type PlaySound: it plays them through the owner's audio
	/// controller and returns true. Every other event, and every other animation event type, goes
	/// to MonsterGlobalState.OnMessage.
	/// </summary>
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool handled = false;

		// 공통 이벤트 처리
		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
		{
			// The code relies on every event tagged AnimationEvent being an AnimationEvent
			// instance; otherwise the as-cast yields null before the inner switch.
			AnimationEvent animEvent = evt as AnimationEvent;

			// 애니메이션 이벤트 처리
			switch(animEvent._AniEventType)
			{
			case AnimationEventType.PlaySound:
				{
					_owner._ObjectAudioController.PlaySound(animEvent);
					handled = true;
				}
				break;
			}
		}
		break;
		}

		if(handled)
		{
			return true;
		}

		return base.OnMessage(senderObj, evt);
	}
}

public class KoboldSoldierIdleState : MonsterIdleState
{
	public KoboldSoldierIdleState(MonsterRootBase owner) : base(owner)
	{
	}
}

public class KoboldSoldierPatrolState : MonsterPatrolState
{
	public KoboldSoldierPatrolState(MonsterRootBase owner) : base(owner)
	{
	}
}

public class KoboldSoldierPrepareCombatState : MonsterPrepareCombatState
{
	public KoboldSoldierPrepareCombatState(MonsterRootBase owner) : base(owner)
	{
	}
}

public class KoboldSoldierMoveToPositionState : MonsterMoveToPositionState
{
	public KoboldSoldierMoveToPositionState(MonsterRootBase owner) : base(owner)
	{
	}
}

public class KoboldSoldierChaseState : MonsterChaseState
{
	public KoboldSoldierChaseState(MonsterRootBase owner) : base(owner)
	{
	}
}

public class KoboldSoldierNextActionThinkState : MonsterNextActionThinkState
{
	public KoboldSoldierNextActionThinkState(MonsterRootBase owner) : base(owner)
	{
	}
}

public class KoboldSoldierSkillActionState : MonsterSkillStateBase
{
	/// <summary>
	/// Holds the particle spawned by the atk01_blade1 animation event, so that Leave can delete it.
	/// </summary>
	protected SimpleParticle _blade;

	public KoboldSoldierSkillActionState(MonsterRootBase owner) : base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(1);
	}

	public override void Enter()
	{
		base.Enter();
	}

	/// <summary>
	/// Stops the owner's navigation agent and deletes any blade particle by its hash code. It then
	/// clears the field, so a later Leave does not try the delete again.
	/// </summary>
	public override void Leave()
	{
		base.Leave();

		_owner._NavAgentController.Stop();

		if(_blade != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_blade.GetHashCode());
			_blade = null;
		}
	}

	/// <summary>
	/// On a SpawnParticle event keyed atk01_blade1, creates the blade particle under the owner's
	/// transform, using the owner's effect key for that name. The spawn leaves handled false, so
	/// this event, like all others, still reaches the base OnMessage.
	/// </summary>
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool handled = false;

		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
		{
			AnimationEvent animEvent = evt as AnimationEvent;
			switch(animEvent._AniEventType)
			{
			case AnimationEventType.SpawnParticle:
				switch(animEvent._KeyName)
				{
				case "atk01_blade1":
					_blade = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(animEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform);
					break;
				}
				break;
			}
		}
		break;
		}

		if(handled)
		{
			return true;
		}

		return base.OnMessage(senderObj, evt);
	}
}

public class KoboldSoldierSkillAction2State : MonsterSkillStateBase
{
	/// <summary>
	/// This state creates the blade particle and the casting effect, and Leave deletes both.
	/// _weaponR keeps the bone that the casting effect was created on.
	/// </summary>
	protected SimpleParticle _blade;
	
	protected SimpleEffect _casting;
	protected Transform _weaponR;

	public KoboldSoldierSkillAction2State(MonsterRootBase owner) : base(owner)
	{
	}
	
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(2);
	}
	
	public override void Enter()
	{
		base.Enter();
	}
	
	/// <summary>
	/// A boss or elite gets super armor and a casting effect on its right weapon bone. If the bone is
	/// missing, no casting effect is created.
	/// </summary>
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

		// Either the Boss or the Elite flag counts here, while the owner's effect lookup picks its
		// boss table by the Elite flag alone.
		bool isBoss = GameUtil.IsMarked((int)_owner._ExistType, (int)(Constants.ActorExistType.Boss | Constants.ActorExistType.Elite));
		
		if(isBoss)
		{
			_owner.SetSuperArmor(true);

			_weaponR = GameUtil.FindTransformByName(_owner.transform, "weapon_r");
			if(_weaponR != null)
			{
				// The casting key comes from the owner's lookup of "atk02_casting"; for
				// KoboldSoldier, only the boss table holds that name.
				_casting = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("atk02_casting"), "AssetBundleCacheAutoDelete", _weaponR);
			}
		}
		
	}

	public override void Update()
	{
		base.Update();

	}

	/// <summary>
	/// Clears super armor on every exit, even when StartSkillAnimation did not set it. It then
	/// deletes the blade and casting objects by hash code and nulls them, so repeated Leave calls
	/// skip the deletes.
	/// </summary>
	public override void Leave()
	{
		base.Leave();

		_owner._NavAgentController.Stop();

		_owner.SetSuperArmor(false);

		if(_blade != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_blade.GetHashCode());
			_blade = null;
		}

		if(_casting != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_casting.GetHashCode());
			_casting = null;
		}
	}

	/// <summary>
	/// Follows the same pattern as the first skill, keyed on atk02_blade. The spawn leaves handled
	/// false, so the event also goes to the base OnMessage.
	/// </summary>
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool handled = false;
		
		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
		{
			AnimationEvent animEvent = evt as AnimationEvent;
			switch(animEvent._AniEventType)
			{
			case AnimationEventType.SpawnParticle:
				switch(animEvent._KeyName)
				{
				case "atk02_blade":
					{
						_blade = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(animEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform);
					}
					break;
				}
				break;
			}
		}
		break;
		}
		
		if(handled)
		{
			return true;
		}
		
		return base.OnMessage(senderObj, evt);
	}
}

/// <summary>
/// Derives from MonsterSkillAction5Base without changes. Only KoboldSoldier_Elite registers it,
/// under ActorSkillAction0.
/// </summary>
public class KoboldSoldierSkillAction0State : MonsterSkillAction5Base
{
	public KoboldSoldierSkillAction0State(MonsterRootBase owner) : base(owner)
	{
	}
}

public class KoboldSoldierAttackDelayState : MonsterAttackDelayState
{
	public KoboldSoldierAttackDelayState(MonsterRootBase owner) : base(owner)
	{
	}
}

public class KoboldSoldierDamagedState : MonsterDamagedState
{
	public KoboldSoldierDamagedState(MonsterRootBase owner) : base(owner)
	{
	}
}

public class KoboldSoldierKnockBackState : MonsterKnockBackState
{
	public KoboldSoldierKnockBackState(MonsterRootBase owner) : base(owner)
	{
	}
}


public class KoboldSoldierStunState : MonsterStunState
{
	public KoboldSoldierStunState(MonsterRootBase owner) : base(owner)
	{
	}
}

public class KoboldSoldierReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public KoboldSoldierReturnToSpawnPosState(MonsterRootBase owner) : base(owner)
	{
	}
}

public class KoboldSoldierDieState : MonsterDieState
{
	public KoboldSoldierDieState(MonsterRootBase owner) : base(owner)
	{
	}
}


/// <summary>
/// The Elite flag makes GetEffectPathKey use the boss effect table, and one extra skill state is
/// registered.
/// </summary>
public class KoboldSoldier_Elite : KoboldSoldier
{
	public KoboldSoldier_Elite() : base()
	{
	}

	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	public override void InitStateMachine()
	{
		base.InitStateMachine();

		// Runs after the base method has already entered ActorIdle. Unlike skills one and two,
		// SetActionValue gets no buff list here.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			KoboldSoldierSkillAction0State skillActionState = new KoboldSoldierSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillActionState);
			skillActionState.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}
	}
}
