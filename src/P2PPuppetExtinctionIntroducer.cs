/*
 * Puppet ExtinctionIntroducer. Animation events of type Other return true before base handling
 * runs. Every other event, null included, goes to base.OnMessage.
 */
using UnityEngine;


/**
 * <pre>
 *		[^	ExtinctionIntroducer	클래스	^]
 *		설   명 :	마법사 엑기스텐션 도입자
 * </pre>
 */
public class P2PPuppetExtinctionIntroducer : ExtinctionIntroducer
{
	public P2PPuppetExtinctionIntroducer() : base()
	{
		
	}
	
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
