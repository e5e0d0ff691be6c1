/*
 * Puppet SoulSteel. Animation events of type Other return true and skip base handling. Every other
 * event, null included, is passed to SoulSteel.OnMessage.
 */
using UnityEngine;
using Constants;

/**
 * <pre>
 *		[^	SoulSteel	클래스	^]
 *		설   명 :	마법사 영혼 희생
 * </pre>
 */
public class P2PPuppetSoulSteel : SoulSteel
{
	public P2PPuppetSoulSteel() : base()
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
