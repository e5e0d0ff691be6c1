/*
 * Drives a monster's death. Enter plays the die clip, notifies the boss-relay or daily-dungeon
 * manager for those scenes, removes elite and additional effects, and runs DieProcess. DieProcess
 * ends movement buffs and forces, unregisters the object, removes the HP bar, handles drops and
 * experience, resets aggro and sends a quest message. Update then steps a small phase machine.
 * Animation waits for the clip to end and attaches an ActorDestroy component. Wait holds until
 * that component is complete and the mesh has lost its animation components. Delete calls
 * SelfDestroy. Buff events are swallowed throughout.
 */
using UnityEngine;

public class MonsterDieState : BaseMonsterState
{
	protected bool _isDied					= false;
	protected Transform _dmgSocket			= null;
	protected SimpleEffect _dieEff;

	/// <summary>
	/// Phases only move forward, from Animation to Wait to Delete. Leave resets _isDied but not
	/// this field.
	/// </summary>
	protected State _state = State.Animation;

	protected ActorDestroy _cd;

	protected enum State
	{
		Animation,
		Wait,
		Delete,
	}

	public MonsterDieState(MonsterRootBase owner) : base(owner)
	{
	}

	public override void Enter()
	{
		// The returned clip length is passed to the boss-relay manager with the dead monster.
		float aniTime = _owner._AnimationController.Play(Constants.ActorCommonAniName.die_001.FastToString(), WrapMode.Once);

		if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeBossRelay)
		{
			SingletonGameObjectBase<ModeBossRelayManager>.Instance.DieMonster(_owner, aniTime);
		}

		if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeDailyDungeon)
		{
			SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.DeadMonster(_owner);
		}

		// Clearing the field here means the same check inside DieProcess later finds it null.
		if (_owner._eliteEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.
				DeleteEffect(_owner._eliteEffect.GetHashCode());

			_owner._eliteEffect = null;
		}

		if (_owner._additoryEffects != null)
		{
			// The count is read once before the loop. The list is cleared only after every entry's
			// effect is deleted.
			for (int loopCount = _owner._additoryEffects.Count, idx = 0; idx < loopCount; ++idx)
			{
				SingletonGameObjectBase<EffectManager>.Instance.
					DeleteEffect(_owner._additoryEffects[idx].GetHashCode());
			}

			_owner._additoryEffects.Clear();
		}

		DieProcess();

		_dmgSocket = _owner.transform.FindTransformByName("socket_damage");
	}

	protected void DieProcess()
	{
		_owner.DieProcess();

		// The loop walks backwards and flags Bash and KnockBackWeaken buffs as finished rather
		// than removing them.
		for (int idx = _owner._MyBuffs.Count - 1; idx >= 0; --idx)
		{
			// 이동 관련 버프.
			if (_owner._MyBuffs[idx]._BuffCode == (int)BuffCodes.Bash ||
				_owner._MyBuffs[idx]._BuffCode == (int)BuffCodes.KnockBackWeaken)
			{
				_owner._MyBuffs[idx]._IsFinished = true;
			}
		}

		_owner._MoveController.Stop();
		_owner._MoveController.StopAllOutsideForce();

		if (_owner._NavAgentController != null)
		{
			// A zero radius with no avoidance stops the corpse's agent from pushing other agents
			// while it lingers.
			_owner._NavAgentController.radius = 0f;
			_owner._NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		}
		
		SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);

		_owner.DestroyHpBar();

		if (_owner._eliteEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.
				DeleteEffect(_owner._eliteEffect.GetHashCode());

			_owner._eliteEffect = null;
		}

		// If a knockback killed it, the corpse slide is scaled by buff value over resistance. This
		// applies only when resistance exceeds 1 and the ratio is at least 1; for example, 3 / 2
		// gives 1.5. The pending event is cleared either way.
		if (_owner._TempEvent != null && _owner._TempEvent._BuffCode == (int)BuffCodes.KnockBack)
		{
			if (_owner._KnockBackResistance > 1.0f)
			{
				float ratio = _owner._TempEvent._BuffValue / _owner._KnockBackResistance;
				if (ratio >= 1.0f)
				{
					_owner._AnimationMoving.SetAnyRatio(ratio);
				}
			}

			_owner._TempEvent = null;
		}

		// Item and mana-bubble drops and delayed experience apply only to non-minions in the Field
		// scene or in test play. Hard mode grants Paragon experience instead of Normal.
		if (!_owner._IsMinion)
		{
			if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field ||
				SingletonBase<GameInfo>.Instance._GamePlayType == GamePlayType.Test)
			{
				SingletonGameObjectBase<ItemDropManager>.Instance.Drop(_owner, Drop.DropOption.Item);
				SingletonGameObjectBase<ItemDropManager>.Instance.Drop(_owner, Drop.DropOption.ManaBubble);
				
				if (SingletonGameObjectBase<StageManager>.Instance._IsHardMode)
				{
					SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp(_owner, LevelType.Paragon);
				}
				else
				{
					SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp(_owner, LevelType.Normal);
				}
			}
		}

		SingletonGameObjectBase<ObjectManager>.Instance.ResetAggro(_owner);

		SingletonGameObjectBase<QuestManager>.Instance.OnMessage(_owner, new MonsterDieEvent(_owner._ObjectCode));
		
		_owner._NavAgentController.enabled = false;
	}

	public override void Update()
	{
		switch (_state)
		{
			case State.Animation:
				UpdateAnimation();
				break;

			case State.Wait:
				UpdateWait();
				break;

			case State.Delete:
				UpdateDelete();
				break;
		}

		if (_dieEff != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_dieEff.GetHashCode());
			_dieEff = null;
		}
	}

	protected virtual void UpdateAnimation()
	{
		// Once the destroy component has been set up, this phase does nothing more.
		if (_isDied)
			return;

		if (_owner._AnimationController._IsPlaying == false)
		{
			_isDied = true;

			_owner._NavAgentController.enabled = false;

			DestroyActor();
			_owner.DelComponents();
			_state = State.Wait;
		}
	}

	protected void UpdateWait()
	{
		// DelComponents is expected to strip both AnimationControllerBase and AnimationMoving from
		// the mesh object before the Delete phase starts.
		if (_cd._IsComplete &&
			_owner._PartsController._MeshObject.GetComponent<AnimationControllerBase>() == null &&
			_owner._PartsController._MeshObject.GetComponent<AnimationMoving>() == null)
		{
			_state = State.Delete;
		}
	}

	protected void UpdateDelete()
	{
		// Runs on every frame the state stays in Delete.
		_cd.SelfDestroy();
	}

	public void DestroyActor()
	{
		if (_dieEff != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_dieEff.GetHashCode());
			_dieEff = null;
		}

		// An existing ActorDestroy is reused, so repeated deaths do not stack components.
		_cd = _owner.gameObject.GetComponent<ActorDestroy>();
		if (_cd == null)
		{
			_cd = _owner.gameObject.AddComponent<ActorDestroy>();
		}

		_cd.SetDestroy(false);
		_cd.ActorInit(_owner, 0.5f);
	}

	public override void Leave()
	{
		_isDied = false;

		// Leave undoes _isDied and the agent disable, so a revived monster can navigate again.
		_owner._NavAgentController.enabled = true;
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool consumed = false;

		if (evt != null)
		{
			switch (evt._commonEventType)
			{
				// Every buff event is reported as handled, so no buff applies to a dying monster;
				// other events go to the base handler.
				case CommonEventType.BuffEvent:
					consumed = true;
					break;
			}
		}

		if (consumed)
		{
			return true;
		}

		return base.OnMessage(senderObj, evt);
	}
}
