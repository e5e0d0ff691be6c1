using UnityEngine;


/**
 * <pre>
 *		[^	FlashofDarkness	클래스	^]
 *		설   명 :	마법사 궁극기 다크니스 플래쉬
 * </pre>
 */
public class P2PPuppetFlashofDarkness : FlashofDarkness
{
	public P2PPuppetFlashofDarkness() : base()
	{

	}
	/// <summary>
	/// "Other" animation events stop here and go no further. Everything else goes to
	/// FlashofDarkness.
	/// </summary>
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
