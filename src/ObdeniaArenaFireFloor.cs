/*
 * Gives the ArenaFireFloor owner a second pair of attack and close states. The attack state uses
 * the same countdown, the same four plates and the same centered rectangle search as the other
 * attack state. Unlike it, this one swaps no particle shaders, plays no sound, and takes every
 * target found rather than only heroes. It also distributes the buffs on every tick, even when
 * nothing was hit. The close state stops particle looping and destroys the owner once no particle
 * system is alive.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObdeniaArenaFireFloorStateBase : State<object>
{
	protected ArenaFireFloor _owner;

	public ObdeniaArenaFireFloorStateBase(StageObjectBase owner)
	{
		_owner = owner as ArenaFireFloor;
	}
}
public class ObdeniaArenaFireFloorAttackState : ObdeniaArenaFireFloorStateBase
{
	protected float _totalTick;

	protected float _curTick;

	protected List<Transform> _checkTrans = new List<Transform>();

	public ObdeniaArenaFireFloorAttackState(StageObjectBase owner)
		: base(owner)
	{
	}

	public override void Enter()
	{
		// The first tick comes one full delay after entering.
		_curTick = (_totalTick = _owner._Delay);
		string namePrefix = "fire_floor";
		for (int i = 1; i <= 4; i++)
		{
			_checkTrans.Add(GameUtil.FindTransformByName(_owner.transform, namePrefix + i.ToString()));
		}
	}

	public override void Update()
	{
		MapControllerBase stageController = MapControllerBase.GetStageController();
		if (stageController != null && stageController._StageState == Constants.StageState.Complete)
		{
			_owner._StateMachine.ChangeState(Constants.ObjectState.StageObjectClose);
			return;
		}
		if (_curTick > 0f)
		{
			_curTick -= Time.deltaTime;
		}
		// With attacks disabled, the count holds at or below zero, so a tick fires on the first
		// frame after OnAttack.
		if (!_owner._isAttackAble || !(_curTick <= 0f))
		{
			return;
		}
		_curTick = _totalTick;
		List<BuffEvent> buffs = GameUtil.CloneBuffList(_owner._BuffEvents);
		List<ObjectBase> hitTargets = new List<ObjectBase>();
		float reach = 0.24f;
		for (int i = 0; i < _checkTrans.Count; i++)
		{
			for (int j = 0; j < buffs.Count; j++)
			{
				buffs[j]._BuffAreaType = BuffAreaType.Rectangle;
				buffs[j]._BuffScope = 0.025f;
				buffs[j]._BuffReach = reach;
			}
			// The origin is moved back by half of the 0.24 reach along up, which centers the
			// search rectangle on the plate.
			List<ObjectBase> targets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(buffs, _checkTrans[i].position - _checkTrans[i].up * reach * 0.5f, _checkTrans[i].up);
			for (int k = 0; k < targets.Count; k++)
			{
				// A target standing over several plates is added only once, so it gets one set of
				// buffs per tick.
				if (!hitTargets.Contains(targets[k]))
				{
					hitTargets.Add(targets[k]);
				}
			}
		}
		// This call is made even when hitTargets is empty.
		SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvents(hitTargets, buffs);
	}
}
public class ObdeniaArenaFireFloorCloseState : ObdeniaArenaFireFloorStateBase
{
	protected ParticleSystem[] _systems;

	public ObdeniaArenaFireFloorCloseState(StageObjectBase owner)
		: base(owner)
	{
	}

	public override void Enter()
	{
		_systems = _owner.GetComponentsInChildren<ParticleSystem>();
		if (_systems != null)
		{
			foreach (ParticleSystem particleSystem in _systems)
			{
				particleSystem.loop = false;
			}
		}
	}

	public override void Update()
	{
		// A null or empty array counts as none alive, so the owner is destroyed on the first
		// frame.
		bool noneAlive = true;
		if (_systems != null)
		{
			foreach (ParticleSystem particleSystem in _systems)
			{
				if (particleSystem.IsAlive(false))
				{
					noneAlive = false;
					break;
				}
			}
		}
		if (noneAlive)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject, 0f);
		}
	}
}
