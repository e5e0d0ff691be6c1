/*
 * Runs the harpy's first skill as a repeating hit window. The animation's StartAni and EndAni
 * events open and close the window. While it is open, Update sends an Attack event to the owner
 * every 0.05 seconds, and each Attack applies the skill's buffs to targets not yet hit during this
 * use. Leave clears the hit list and deletes any spawned effect.
 */
using System.Collections.Generic;
using UnityEngine;

using Constants;

/// <summary>
/// [Monster] 하피 - 스킬사용
/// </summary>
public class HarpySkillActionState : MonsterSkillStateBase
{
	protected bool _attack;
	/// <summary>
	/// Countdown to the next Attack. It starts at 0 and is not reset in Enter, so any leftover
	/// value from the previous use keeps counting down.
	/// </summary>
	protected float _atkTick;
	protected SimpleEffect _attackEffect;
	/// <summary>
	/// Unique codes of targets already hit. Each target gets the buffs at most once per use; ten
	/// ticks over half a second still hit a given target once.
	/// </summary>
	protected List<int> _attackedUniqueCodeList = new List<int>();

	public HarpySkillActionState(MonsterRootBase owner) : base(owner) { }
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(1);
	}
	public override void Enter()
	{
		base.Enter();

		_attack = false;
	}
	public override void Update()
	{
		base.Update();

		// The tick only counts down while it is non-negative, so it settles just below zero and
		// the next open-window frame fires immediately.
		if (_atkTick >= 0)
			_atkTick -= Time.deltaTime;

		if (_attack && _atkTick <= 0f)
		{
			_atkTick = 0.05f;
			_owner.OnMessage(_owner, new AnimationEvent(_owner._AnimationController._CurrentClipName, AnimationEventType.Attack));
		}
	}
	public override void Leave()
	{
		base.Leave();

		_attackedUniqueCodeList.Clear();
		if (_attackEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_attackEffect.GetHashCode());
			_attackEffect = null;
		}
	}
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool processed = false;
		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent animationEvt = evt as AnimationEvent;
			switch (animationEvt._AniEventType)
			{
			case AnimationEventType.StartAni:
				_attack = true;
				break;
			case AnimationEventType.EndAni:
				_attack = false;
				break;
			case AnimationEventType.Attack:
				List<ObjectBase> targetList = new List<ObjectBase>();
				// The cloned list is given to the owner and is also the list used for the target
				// search and distribution below.
				List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_BuffEvents);
				_owner.SetSendBuffEvents(buffEvents);
				for (int i = 0, cnt = buffEvents.Count; i < cnt; i++)
				{
					// Targets from every buff are merged without duplicates, so a target found by
					// two buffs appears once.
					List<ObjectBase> smallList = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buffEvents[i]);
					for (int j = 0; j < smallList.Count; j++)
						if (!targetList.Contains(smallList[j]))
							targetList.Add(smallList[j]);
				}
				for (int i = 0, cnt = targetList.Count; i < cnt; i++)
				{
					if (!_attackedUniqueCodeList.Contains(targetList[i]._UniqueCode))
					{
						_attackedUniqueCodeList.Add(targetList[i]._UniqueCode);
						SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvents(targetList[i], buffEvents);
					}
				}
				processed = true;
				break;
			case AnimationEventType.SpawnEffect:
				// Names are compared in lower case. Only "atk01" spawns an effect here; it is
				// attached to the owner's transform and deleted in Leave.
				switch (animationEvt._KeyName.ToLower())
				{
				case "atk01":
					_attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(animationEvt._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform);
					processed = true;
					break;
				}
				break;
			}
			break;
		}
		if (processed)
			return true;

		return base.OnMessage(senderObj, evt);
	}
}
