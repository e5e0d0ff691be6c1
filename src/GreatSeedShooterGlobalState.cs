/*
 * Runs alongside every state: it plays sounds for PlaySound animation events and points the next
 * action at ActorNextActionThink. Other events pass to MonsterGlobalState.
 */
using UnityEngine;

public class GreatSeedShooterGlobalState : MonsterGlobalState {
	public GreatSeedShooterGlobalState(MonsterRootBase owner) : base(owner) { }

	protected override void ChangeNextActionState() {
		// This sets _AbsoluteStatKey rather than calling ChangeState directly.
		_owner._AbsoluteStatKey = Constants.ObjectState.ActorNextActionThink;
	}

	public override bool OnMessage(object senderObj, BaseEvent evt) {
		bool doIt = false;

		if (evt._commonEventType == CommonEventType.AnimationEvent) {
			AnimationEvent ani_event = evt as AnimationEvent;
			switch (ani_event._AniEventType) {
				case AnimationEventType.PlaySound: _owner._ObjectAudioController.PlaySound(ani_event); doIt = true; break;
			}
		}

		if (doIt == true)
			return true;

		return base.OnMessage(senderObj, evt);
	}
}
