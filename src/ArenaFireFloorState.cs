/*
 * Runs the fire floor's two states. The attack state counts down from the owner's delay. Each time
 * the count reaches zero while attacks are enabled, it searches a thin rectangle over each of four
 * plates named fire_floor1 to fire_floor4 and hands cloned buffs to the heroes it finds. It also
 * stops the owner's looping sound once the hero is over no plate. When the stage controller
 * reports the stage complete, it switches to the close state, which stops particle looping and
 * destroys the object once every particle has died out.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArenaFireFloorStateBase : State<object>
{
	protected ArenaFireFloor _owner;

	public ArenaFireFloorStateBase(StageObjectBase owner)
	{
		// The cast yields null if the owner is not an ArenaFireFloor.
		_owner = owner as ArenaFireFloor;
	}
}
public class ArenaFireFloorAttackState : ArenaFireFloorStateBase
{
	protected float _totalTick;

	protected float _curTick;

	protected List<Transform> _checkTrans = new List<Transform>();

	public ArenaFireFloorAttackState(StageObjectBase owner)
		: base(owner)
	{
	}

	public override void Enter()
	{
		// Inactive children are included here. Each particle system is set to loop and gets a
		// shader picked by whether its object name contains alpha. The texture and color are read
		// before the swap and written back after it, so the new shader keeps the material's
		// previous look.
		ParticleSystem[] particles = _owner.GetComponentsInChildren<ParticleSystem>(true);
		if (particles != null)
		{
			for (int i = 0; i < particles.Length; i++)
			{
				particles[i].loop = true;
				if ((bool)particles[i].renderer.material)
				{
					Texture texture = particles[i].renderer.material.GetTexture("_MainTex");
					Color color = particles[i].renderer.material.GetColor("_Color");
					Shader shader = null;
					shader = ((!particles[i].gameObject.name.ToLower().Contains("alpha")) ? Shader.Find("BRARANO/Particles/Additive Color +1") : Shader.Find("BRARANO/Particles/Alpha Blended Color +1"));
					particles[i].renderer.material.shader = shader;
					particles[i].renderer.material.SetTexture("_MainTex", texture);
					particles[i].renderer.material.SetColor("_Color", color);
				}
			}
		}
		// Both counters start at the delay, so the first attack tick comes one full delay after
		// entering, not at once.
		_curTick = (_totalTick = _owner._Delay);
		string namePrefix = "fire_floor";
		for (int j = 1; j <= 4; j++)
		{
			_checkTrans.Add(GameUtil.FindTransformByName(_owner.transform, namePrefix + j.ToString()));
		}
	}

	public override void Update()
	{
		MapControllerBase stageController = MapControllerBase.GetStageController();
		if (stageController != null && stageController._StageState == Constants.StageState.Complete)
		{
			_owner._StateMachine.ChangeState(Constants.ObjectState.StageObjectClose);
		}
		else
		{
			// The count only decreases while it is positive. When attacks are off, it stays at or
			// below zero, so a tick fires on the first frame after OnAttack re-enables them.
			if (_curTick > 0f)
			{
				_curTick -= Time.deltaTime;
			}
			// The sound is stopped when the hero has no actor root, or when the hero is over the
			// center region of none of the plates. The tolerances are passed to IsInthePlaneCenter
			// as written.
			if (_owner._OnSound != null)
			{
				bool stopSound = false;
				if (!stopSound && SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot == null)
				{
					stopSound = true;
				}
				if (!stopSound)
				{
					stopSound = true;
					for (int i = 0; i < _checkTrans.Count; i++)
					{
						if (GameUtil.IsInthePlaneCenter(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.position, _checkTrans[i].transform.position, _checkTrans[i].up, 0.09f, 0.025f, 0f, 0.05f))
						{
							stopSound = false;
							break;
						}
					}
				}
				if (stopSound)
				{
					_owner.ClearOnSound();
				}
			}
			if (!_owner._isAttackAble || !(_curTick <= 0f))
			{
				return;
			}
			// A new clone on every tick means the area settings written below never change the
			// owner's stored buffs.
			_curTick = _totalTick;
			List<BuffEvent> buffs = GameUtil.CloneBuffList(_owner._BuffEvents);
			List<ObjectBase> hitTargets = new List<ObjectBase>();
			// The search origin is the plate position moved back by half the reach along its up
			// axis. With up along z and a plate at z = 1, the search starts at z = 0.88, and a
			// rectangle reaching 0.24 from there spans z 0.88 to 1.12.
			float reach = 0.24f;
			for (int j = 0; j < _checkTrans.Count; j++)
			{
				for (int k = 0; k < buffs.Count; k++)
				{
					// The same area settings are written again for each plate; only the search
					// origin and direction change between plates.
					buffs[k]._BuffAreaType = BuffAreaType.Rectangle;
					buffs[k]._BuffScope = 0.025f;
					buffs[k]._BuffReach = reach;
				}
				List<ObjectBase> targets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(buffs, _checkTrans[j].position - _checkTrans[j].up * reach * 0.5f, _checkTrans[j].up);
				for (int l = 0; l < targets.Count; l++)
				{
					// Only the first hero found on each plate counts. Because hitTargets skips
					// duplicates, a hero covering two plates still receives one set of buffs.
					if (targets[l].IsHero())
					{
						_owner.MakeOnSound();
						for (int m = 0; m < buffs.Count; m++)
						{
							// Each hero found overwrites every buff's target, so after the loops
							// the shared list points at the last hero found.
							buffs[m]._Target = targets[l];
						}
						if (!hitTargets.Contains(targets[l]))
						{
							hitTargets.Add(targets[l]);
						}
						break;
					}
				}
			}
			// Nothing is distributed on a tick where no plate found a hero.
			if (0 < hitTargets.Count)
			{
				SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvents(hitTargets, buffs);
			}
		}
	}

	public override void Leave()
	{
		base.Leave();
		// Leaving the attack state for any reason stops the looping sound.
		_owner.ClearOnSound();
	}
}
public class ArenaFireFloorCloseState : ArenaFireFloorStateBase
{
	protected ParticleSystem[] _systems;

	public ArenaFireFloorCloseState(StageObjectBase owner)
		: base(owner)
	{
	}

	public override void Enter()
	{
		// Unlike the attack state's lookup, this one leaves out inactive children.
		_systems = _owner.GetComponentsInChildren<ParticleSystem>();
		if (_systems != null)
		{
			for (int i = 0; i < _systems.Length; i++)
			{
				_systems[i].loop = false;
			}
		}
	}

	public override void Update()
	{
		// The flag starts true, so a null or empty array destroys the object on the first Update.
		bool noneAlive = true;
		if (_systems != null)
		{
			for (int i = 0; i < _systems.Length; i++)
			{
				// IsAlive(false) checks only this one system; active child systems appear in the
				// array on their own.
				if (_systems[i].IsAlive(false))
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
