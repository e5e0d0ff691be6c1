/*
 * Global state for an AI player. It passes buff events on to the owner and plays sounds that
 * animation events ask for. It never claims a message, because every path returns false.
 */
using UnityEngine;

public class AIPlayerGlobalState : AIPlayerStateBase {
	public AIPlayerGlobalState(Player owner):base(owner){}

	#region base method
	override public void Update()
	{
	}
	#endregion

	#region event
	override public bool OnMessage(object senderObj, BaseEvent evt)
	{
		switch(evt._commonEventType)
		{
		case CommonEventType.BuffEvent:
		{
			BuffEvent buffEvent = evt as BuffEvent;
			TakeBuff(buffEvent);
		}
			break;
		case CommonEventType.AnimationEvent:
		{
			AnimationEvent animationEvent = evt as AnimationEvent;
			
			switch(animationEvent._AniEventType)
			{
			case AnimationEventType.PlaySound:
				_owner._ObjectAudioController.PlaySound(animationEvent);
				break;
			}
		}
			break;
		}
		
		return false;
	}

	protected virtual void TakeBuff(BuffEvent buffEvent)
	{
		if(buffEvent == null)
		{	return;	}
		
		// Buffs are ignored once the owner is in the die state, so a dead actor takes no further
		// effects.
		if(_owner._StateMachine._CurrentKey == Constants.ObjectState.ActorDie)
		{	return;	}
		
		if(_owner.CheckTakeBuff(buffEvent) == false)
		{	return;	}
		
		_owner.TakeBuff(buffEvent);
		// The owner only switches to the die state when a damage buff has left it dead.
		if(Buff.IsDamageBuff (buffEvent._BuffCode) == true && _owner._IsDie == true)
		{
			_owner.ChangeState(Constants.ObjectState.ActorDie);
		}
	}
	#endregion
}
