/*
 * A freeze state. The constructor turns on animation stop and color fade, so the base class
 * freezes the current clip and ends the state when the fader finishes. Enter raises the nav
 * agent's avoidance priority to P10 and restores the saved value on Leave. OnMessage swallows the
 * listed crowd-control and damage buff codes and passes everything else to the base handler.
 */
using UnityEngine;

public class MonsterStopState : MonsterAbnormalState
{
	protected int _oriAvoidancePriority = 0;
	protected Constants.ActorAvoidancePriority _stopiAvoidancePriority = Constants.ActorAvoidancePriority.P10;

	public MonsterStopState(MonsterRootBase owner) : base(owner)
	{
		_IsAnimationStop = true;
		_IsColorFade = true;
	}

	public override void Enter()
	{
		base.Enter();
		// The current priority is saved before overwriting, so Leave can restore it exactly.
		_oriAvoidancePriority = _owner._NavAgentController.avoidancePriority;
		_owner._NavAgentController.avoidancePriority = (int)_stopiAvoidancePriority;
	}

	public override void Leave()
	{
		base.Leave();
		_owner._NavAgentController.avoidancePriority = _oriAvoidancePriority;
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool consumed = false;

		if (evt != null)
		{
			BuffEvent buffEvent;

			switch (evt._commonEventType)
			{
				case CommonEventType.BuffEvent:
					buffEvent = evt as BuffEvent;
					// The listed codes are dropped while frozen; any other buff code falls through
					// to the base handler.
					switch (buffEvent._BuffCode)
					{
						case (int)BuffCodes.Stun:
						case (int)BuffCodes.Sleep:
						case (int)BuffCodes.KnockBack:
						case (int)BuffCodes.Oust:
						case (int)BuffCodes.Bash:
						case (int)BuffCodes.Oust2:
						case (int)BuffCodes.HpDrain:
						case (int)BuffCodes.KnockBackWeaken:
						case (int)BuffCodes.Damage_NormalAttack:
						case (int)BuffCodes.Damage_SkillAttack:
						case (int)BuffCodes.Damage_MaxHpPer:
						case (int)BuffCodes.Damage_PetSkill:
						case (int)BuffCodes.Damage_MonsterNormalAttack:
						case (int)BuffCodes.Damage_RaidBossAttack:
							consumed = true;
							break;
					}
					break;
			}
		}

		if (!consumed)
		{
			return base.OnMessage(senderObj, evt);
		}

		return consumed;
	}
}
