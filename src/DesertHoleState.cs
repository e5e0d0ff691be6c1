/*
 * Drives the desert hole's attack with two timers. On entry, the trap's cloned buffs are split
 * into damage buffs and other debuffs, and the effects start. Update sends the owner an attack
 * event with key 1 at each damage tick and one with key 0 every 0.1 seconds. OnMessage handles
 * those events: it distributes the matching list and reports a trap mission message when the hero
 * is hit in a field scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class DesertHoleState : State<object>
{
	protected DesertHole _owner;

	protected float _curdebuffTime;

	private float _curDamageTime;

	protected float _debuffTick = 0.1f;

	private float _damageTick = 0.5f;

	private List<BuffEvent> _debuffs = new List<BuffEvent>();

	private List<BuffEvent> _damageBuffs = new List<BuffEvent>();

	public DesertHoleState(ObjectBase owner)
	{
		_owner = owner as DesertHole;
	}

	public override void Enter()
	{
		// The split runs only while no damage buff is stored, so re-entering after a successful
		// split adds nothing twice.
		if (_damageBuffs.Count <= 0)
		{
			SetSkillInfo();
		}
		_owner.StartEffect();
		_owner.LoopEffect();
	}

	private void SetSkillInfo()
	{
		List<BuffEvent> list = GameUtil.CloneBuffList(_owner._BuffEvents);
		for (int i = 0; i < list.Count; i++)
		{
			if (Buff.IsDamageBuff(list[i]._BuffCode))
			{
				// The damage interval follows the tick time of the last damage buff in the list.
				// Setting _curDamageTime to 0 makes the first damage event fire on the first
				// Update.
				_damageTick = list[i]._BuffTickTime;
				_curDamageTime = 0f;
				_damageBuffs.Add(list[i]);
			}
			else
			{
				_debuffs.Add(list[i]);
			}
		}
	}

	public override void Update()
	{
		// Stage completion pauses both timers without resetting them.
		if (_owner.IsStageComplete())
		{
			return;
		}
		// Example with a 0.5 tick and 0.016 second frames: damage fires on the first frame, then
		// again about every 32 frames. Debuffs also start at 0, so they fire at once and then
		// every 0.1 seconds.
		_curDamageTime -= Time.deltaTime;
		if (_curDamageTime <= 0f)
		{
			_curDamageTime = _damageTick;
			_owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack, 1));
		}
		_curdebuffTime -= Time.deltaTime;
		if (_curdebuffTime <= 0f)
		{
			_curdebuffTime = _debuffTick;
			_owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack, 0));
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
			switch (animationEvent._AniEventType)
			{
			case AnimationEventType.Attack:
			{
				List<ObjectBase> list;
				// Key 0 selects the debuff list, and any other key selects the damage list.
				if (animationEvent._KeyIndex == 0)
				{
					_owner.SetSendBuffEvents(_debuffs);
					list = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(_debuffs);
				}
				else
				{
					_owner.SetSendBuffEvents(_damageBuffs);
					list = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(_damageBuffs);
				}
				// The mission message is sent only in field scenes, and only when the hero's actor
				// root is among the objects hit.
				if (list.Count > 0 && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field && list.Contains(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot))
				{
					SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager.OnMissionMessage(FieldMissionType.Trap);
				}
				result = true;
				break;
			}
			}
			break;
		}
		}
		return result;
	}

	public override void Leave()
	{
		base.Leave();
	}
}
