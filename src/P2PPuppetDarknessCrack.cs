/*
 * Puppet version of DarknessCrack. Its nested play state answers animation events of type Other
 * with true and never passes them to the base play state. Every other event, null included, goes
 * to base.OnMessage.
 */
using UnityEngine;


/**
 * <pre>
 *		[^	DarknessCrack	클래스	^]
 *		설   명 :	마법사 다크니스 쪼가기
 * </pre>
 */
public class P2PPuppetDarknessCrack : DarknessCrack
{
	public P2PPuppetDarknessCrack() : base()
	{
		
	}
	
	public class P2PPuppetDarknessCrackPlayState : DarknessCrackPlayState
	{
		public P2PPuppetDarknessCrackPlayState() : base() { }
		
		public override bool OnMessage(object senderObj, BaseEvent evt)
		{
			if (evt != null) {
				if (evt._commonEventType == CommonEventType.AnimationEvent &&
				    AnimationEventType.Other == ((AnimationEvent)evt)._AniEventType) {
					return true;
				}
			}
			
			return base.OnMessage(senderObj, evt);
		}
	}
}
