/// <summary> 스파이크 피칸 글로벌 상태
/// </summary>
public class SpikedFungusGlobalState : MonsterGlobalState
{
	public SpikedFungusGlobalState(MonsterRootBase owner)
	:base(owner)
	{
	}
	
	/// <summary>
	/// Only PlaySound animation events are handled here: they are played through the owner's audio
	/// controller and reported as handled. Every other event, including other animation event
	/// types, goes to the base class.
	/// </summary>
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool bTreatment = false;
		
		switch(evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
			{
				AnimationEvent _event = evt as AnimationEvent;
				
				// 이벤트 재생에 따른 처리
				switch(_event._AniEventType)
				{
					// 사운드 재생
					case AnimationEventType.PlaySound:
					{
						_owner._ObjectAudioController.PlaySound(_event);
						
						bTreatment = true;
					}
					break;
				}
			}
			break;
		}
		
		if(true == bTreatment)
			return bTreatment;	
			
		return base.OnMessage(senderObj, evt);
	}
}
