/*
 * Drives skill 2: starting its animation spawns two attack effects and turns on super armor. An
 * Attack animation event with key index 0 applies only the damage buffs and stops any repeat. A
 * "magnet" event makes Update resend Attack events with key index 1 every 0.1 seconds, and these
 * apply only the non-damage buffs. Leave stops the repeat, drops super armor and deletes the
 * effects. Unhandled events return false instead of reaching the base handler.
 */
using UnityEngine;
using System.Collections.Generic;

public class BloodGagoyleSkillAction2State : MonsterSkillStateBase
{
	protected SimpleEffect _atkEffect1;
	protected SimpleEffect _atkEffect2;
	/// <summary>
	/// Set by the "magnet" event and cleared by a key-0 Attack event or by Leave.
	/// </summary>
	private bool _useDebuff;
	/// <summary>
	/// Zero on first use, so the first resend fires on the first Update after "magnet".
	/// </summary>
	private float _debuffDelay;

	public BloodGagoyleSkillAction2State(MonsterRootBase owner) : base(owner)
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

	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

		_atkEffect1 = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
			_owner.GetEffectPathKey("atk02_1"), "AssetBundleCacheAutoDelete", _owner.transform);

		_atkEffect2 = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
			_owner.GetEffectPathKey("atk02_2"), "AssetBundleCacheAutoDelete", _owner.transform);

		_owner.SetSuperArmor(true);
	}

	public override void Leave()
	{
		base.Leave();

		_useDebuff = false;
		_debuffDelay = 0.0f;

		_owner.SetSuperArmor(false);
		_owner._NavAgentController.Stop(false);

		if (_atkEffect1 != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_atkEffect1.GetHashCode());
			_atkEffect1 = null;
		}
		if (_atkEffect2 != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_atkEffect2.GetHashCode());
			_atkEffect2 = null;
		}
	}

	public override void Update()
	{
		base.Update();

		if (_useDebuff == true)
		{
			_debuffDelay -= Time.deltaTime;

			if (_debuffDelay <= 0.0f)
			{
				// Key index 1 sends the Attack handler below to its non-damage branch.
				_owner.OnMessage(_owner, new AnimationEvent(_owner._AnimationController._CurrentClipName, AnimationEventType.Attack, 1));
				// Later resends come every 0.1 seconds, about six frames at 60 frames per second,
				// for as long as _useDebuff stays true.
				_debuffDelay = 0.1f;
			}
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool retValue = false;
		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				{
					AnimationEvent aniEvent = evt as AnimationEvent;
					switch (aniEvent._AniEventType)
					{
						case AnimationEventType.Attack:
							{
								List<BuffEvent> buffClone = GameUtil.CloneBuffList(_BuffEvents);

								List<BuffEvent> attackDamageBuff = new List<BuffEvent>();
								// Key 0 keeps the buffs for which Buff.IsDamageBuff is true, and
								// any other key keeps the rest. A list of one damage buff and two
								// others yields one buff on key 0 and two on key 1.
								if (aniEvent._KeyIndex == 0)
								{
									_useDebuff = false;

									for (int i = 0; i < buffClone.Count; i++)
									{
										if (Buff.IsDamageBuff(buffClone[i]._BuffCode) == true)
										{
											attackDamageBuff.Add(buffClone[i]);
										}
									}
								}
								else
								{
									for (int i = 0; i < buffClone.Count; i++)
									{
										if (Buff.IsDamageBuff(buffClone[i]._BuffCode) == false)
										{
											attackDamageBuff.Add(buffClone[i]);
										}
									}
								}

								// Whichever subset was chosen is set on the owner and then
								// distributed.
								_owner.SetSendBuffEvents(attackDamageBuff);

								SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(attackDamageBuff);

								retValue = true;
							}
							break;

						case AnimationEventType.Other:
							{
								if (aniEvent._KeyName == "magnet")
								{
									_useDebuff = true;
								}
							}
							break;
					}
				}
				break;
		}

		return retValue == true ? true : false;
	}
}
