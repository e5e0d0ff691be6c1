using UnityEngine;

/// <summary>
/// Global state of the user's player: takes buffs, and turns the attack and skill buttons into
/// attack and skill states whatever the current state did not handle.
/// </summary>
public class UserPlayerGlobalState : UserPlayerStateBase
{
	public UserPlayerGlobalState(Player owner) : base(owner)
	{
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		if (evt == null) return false;

		bool isHandled = false;
		switch (evt._commonEventType)
		{
		case CommonEventType.BuffEvent:
			TakeBuff(evt as BuffEvent);
			break;
		case CommonEventType.InputActionEvent:
			if (!_owner.IsHero() || _owner._IsDie)
			{
				return false;
			}
			InputActionEvnet input = evt as InputActionEvnet;
			if (input._actionCode == 1)
			{
				// Within the combo window the next attack keeps the combo count.
				if (SingletonGameObjectBase<InputController>.Instance._IsInputAllow && _owner.IsEnabledNextCombo())
				{
					_owner.ChangeState(Constants.ObjectState.ActorAttack, true, false);
				}
				else
				{
					_owner.ChangeState(Constants.ObjectState.ActorAttack, true);
				}
			}
			else if (_owner.SetUsingSkill(input._actionCode))
			{
				_owner.ChangeState(Constants.ObjectState.ActorSkillAction, true);
			}
			isHandled = true;
			break;
		case CommonEventType.AnimationEvent:
			AnimationEvent aniEvent = evt as AnimationEvent;
			if (aniEvent._AniEventType == AnimationEventType.PlaySound)
			{
				_owner._ObjectAudioController.PlaySound(aniEvent);
				isHandled = true;
			}
			break;
		}
		return isHandled;
	}

	protected virtual void TakeBuff(BuffEvent buffEvent)
	{
		if (buffEvent == null) return;
		if (_owner._CurrentStateKey == Constants.ObjectState.ActorDie || _owner._CurrentStateKey == Constants.ObjectState.AutoPlayerDie) return;
		if (!_owner.CheckTakeBuff(buffEvent)) return;

		_owner.TakeBuff(buffEvent);

		if (Buff.IsDamageBuff(buffEvent._BuffCode) && _owner._IsDie)
		{
			_owner.ChangeState(Constants.ObjectState.ActorDie);
		}
	}
}
