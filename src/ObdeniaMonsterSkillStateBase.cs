/*
 * Common skill state for Obdenia monsters. It takes a skill info and a buff list, plays the skill
 * animation facing the target, and on the animation's Attack event hands a clone of the buffs to
 * the owner and ObjectManager. Cooldowns live in the owner's _NpcCalculateValus, keyed by the
 * concrete type's name: IsAbleChange refuses entry while cooling, and Leave restarts the cooldown.
 * When the animation stops, control goes to ActorNextActionThink on the master and to
 * ActorReadyOrder otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObdeniaMonsterSkillStateBase : ObdeniaBaseMonsterState
{
	protected bool _isSetDelayTime;

	protected Constants.NpcSkillInfo _skillInfo;

	protected string _typeName = string.Empty;

	protected List<BuffEvent> _BuffEvents = new List<BuffEvent>();

	public ObdeniaMonsterSkillStateBase(MonsterRootBase owner)
		: base(owner)
	{
		// Runtime type name, so each subclass keeps its own cooldown entry.
		_typeName = GetType().ToString();
	}

	public List<BuffEvent> GetBuffEvents()
	{
		return _BuffEvents;
	}

	protected void ResetCoolTime()
	{
		if (_owner._NpcCalculateValus[_typeName] != null)
		{
			_owner._NpcCalculateValus[_typeName]._CurSkillCoolTime = _skillInfo._SkillCoolTime;
		}
	}

	protected void SetDelayTime()
	{
		if (!_isSetDelayTime)
		{
			// The after-skill delay is rolled once per use; the flag stops later Attack events
			// from re-rolling it until Leave clears it.
			_owner._AttackDelayTime = Random.Range(_skillInfo._SkillAtferDelayMin, _skillInfo._SkillAtferDelayMax);
			_isSetDelayTime = true;
		}
	}

	public override void SetActionValue(params object[] args)
	{
		// Arguments are matched by type, so their order doesn't matter, and a later match
		// overwrites an earlier one.
		bool isFirstSkillInfo = false;
		foreach (object current in args)
		{
			if (current is Constants.NpcSkillInfo)
			{
				if (_skillInfo == null)
				{
					isFirstSkillInfo = true;
				}
				_skillInfo = (Constants.NpcSkillInfo)current;
			}
			if (current is List<BuffEvent>)
			{
				_BuffEvents = (List<BuffEvent>)current;
			}
		}
		// A cooldown entry is added only when the first skill info arrives and the key is not
		// already present.
		if (isFirstSkillInfo && _skillInfo != null && !_owner._NpcCalculateValus.ContainsKey(_typeName))
		{
			Constants.NpcCalculateValus value = new Constants.NpcCalculateValus();
			_owner._NpcCalculateValus.Add(_typeName, value);
		}
	}

	public override bool IsAbleChange()
	{
		// A cooldown above zero blocks entry to this state.
		if (_owner._NpcCalculateValus[_typeName] != null && _owner._NpcCalculateValus[_typeName]._CurSkillCoolTime > 0f)
		{
			return false;
		}
		return true;
	}

	public override void Enter()
	{
		if (_owner._TargetObject != null)
		{
			_owner._MoveController.Stop();
			_owner.transform.LookAt(_owner._TargetObject.transform);
			// Without a target the monster neither stops nor plays the skill animation.
			_owner._AnimationController.Play(GetSkillAnimationName(), WrapMode.Once, false);
		}
	}

	public virtual string GetSkillAnimationName()
	{
		// The base returns an empty clip name; subclasses override it.
		return string.Empty;
	}

	public override void Update()
	{
		if (!_owner._AnimationController._IsPlaying)
		{
			if (!_owner.IsPlayingByOrder())
			{
				_owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
			}
			else
			{
				_owner.ChangeState(Constants.ObjectState.ActorReadyOrder);
			}
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;
		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
		{
			AnimationEvent animationEvent = evt as AnimationEvent;
			if (animationEvent._AniEventType == AnimationEventType.Attack)
			{
				SetDelayTime();
				// The owner and ObjectManager receive a cloned list, not _BuffEvents itself.
				List<BuffEvent> buffs = GameUtil.CloneBuffList(_BuffEvents);
				_owner.SetSendBuffEvents(buffs);
				SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);
				result = true;
			}
			break;
		}
		}
		return result;
	}

	public override void Leave()
	{
		// Restarts the cooldown from the skill info and lets the next use roll its delay again.
		ResetCoolTime();
		_owner._AnimationController.Stop();
		_isSetDelayTime = false;
	}
}
