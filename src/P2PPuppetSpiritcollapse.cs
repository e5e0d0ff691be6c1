/*
 * Puppet Spiritcollapse. Animation events of type Other return true without reaching the base.
 * Every other event, null included, is passed to Spiritcollapse.OnMessage.
 */
using UnityEngine;
using Constants;

/**
 * <pre>
 *		[^	Spiritcollapse	클래스	^]
 *		설   명 :	마법사 영혼 붕괴
 * </pre>
 */
public class P2PPuppetSpiritcollapse : Spiritcollapse
{
	public P2PPuppetSpiritcollapse() : base()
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
