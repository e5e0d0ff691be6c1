/*
 * Runs the large desert hole's attack. On entry it sorts the trap's cloned buffs into damage buffs
 * and debuffs and starts the effects. Each Update counts down two timers. When the damage timer
 * runs out, an attack event with key 1 goes to the owner; when the 0.1 second debuff timer runs
 * out, one with key 0 does. OnMessage distributes the matching buff list and reports a trap
 * mission message if the hero was hit in a field scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class DesertHole_Big_State : State<object>
{
	protected DesertHole_Big _owner;

	protected float _curdebuffTime;

	private float _curDamageTime;

	protected float _debuffTick = 0.1f;

	private float _damageTick = 0.5f;

	private List<BuffEvent> _debuffs = new List<BuffEvent>();

	private List<BuffEvent> _damageBuffs = new List<BuffEvent>();

	public DesertHole_Big_State(ObjectBase owner)
	{
		_owner = owner as DesertHole_Big;
	}

	public override void Enter()
	{
		// The split runs only while the damage list is empty, so a normal re-entry does not
		// duplicate the lists.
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
				// The damage timer follows the tick time of the last damage buff seen; zeroing
				// _curDamageTime makes damage fire on the very first Update.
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
		// While the stage is complete, the timers stop and keep their current values.
		if (_owner.IsStageComplete())
		{
			return;
		}
		// Example: with a 0.5 second damage tick at 60 frames per second, damage fires on the
		// first frame and then roughly every 30 frames, and debuffs every 6 frames.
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
				// Key 0 means debuffs; every other key means damage buffs.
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
				// The trap mission counts only in a field scene, and only when the hero's actor
				// root is in the hit list.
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
