/*
 * Puppet version of ShadowRun. Its nested shadow-floor play state answers animation events of type
 * Other with true and never passes them to the base state. All other events, null included, reach
 * ShadowFloorPlayState.OnMessage.
 */
using UnityEngine;


/**
 * <pre>
 *		[^	PuppetShadowRun	클래스	^]
 *		설   명 :	마법사 궁극기인 ShadowRun의 PuppetObjectProxy
 * </pre>
 */
public class P2PPuppetShadowRun : ShadowRun
{
	public P2PPuppetShadowRun() : base()
	{
		
	}
	public class P2PPuppetShadowFloorPlayState : ShadowFloorPlayState
	{
		public P2PPuppetShadowFloorPlayState() : base() { }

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
