/*
 * Puppet version of the falling lightning projectile. Attack animation events are taken as
 * handled, so they never reach the base FallingLightning handlers. The nested wave states mirror
 * the base wave states. Only the play state filters events; the ready and finish states just
 * forward their constructors.
 */
using UnityEngine;
using Proj;

public class P2PPuppetFallingLightning : FallingLightning
{
	public P2PPuppetFallingLightning()
		: base()
	{}
	
	protected class P2PPuppetWaveReadyState : WaveReadyState
	{
		public P2PPuppetWaveReadyState()
			: base()
		{}
		public P2PPuppetWaveReadyState(Projectile owner)
			: base(owner)
		{}
	}
	
	protected class P2PPuppetWavePlayState : WavePlayState
	{
		public P2PPuppetWavePlayState()
			: base()
		{}
		public P2PPuppetWavePlayState(Projectile owner)
			: base(owner)
		{}
		
		public override bool OnMessage (object sender, BaseEvent evt)
		{
			bool isProcess = false;
			
			switch (evt._commonEventType)
			{
			case CommonEventType.AnimationEvent:
				AnimationEvent aniEvent = evt as AnimationEvent;
				
				switch (aniEvent._AniEventType)
				{
				case AnimationEventType.Attack:
					// 1, 2, 3 키 플레이어랑 다름
					switch (aniEvent._KeyIndex)
					{
					case 1:	//WAV_TYPE_LIGHTNING
					case 2:	//WAV_TYPE_FIRE
					case 3:	//WAV_TYPE_ICE
						isProcess = true;
						break;
					}
					break;
				}
				break;
			}
			
			if ( isProcess )
			{
				return true;
			}
			return base.OnMessage(sender, evt);
		}
	}
	
	protected class P2PPuppetWaveFinishState : WaveFinishState
	{
		public P2PPuppetWaveFinishState()
			: base()
		{}
		public P2PPuppetWaveFinishState(Projectile owner)
			: base(owner)
		{}
	}
	
	/// <summary>
	/// The attack event is absorbed as handled. A null event skips the switch and goes to the
	/// base.
	/// </summary>
	public override bool OnMessage (object senderObj, BaseEvent evt)
	{
		bool isProcess = false;
		
		if ( evt != null )
		{
			switch (evt._commonEventType)
			{
			case CommonEventType.AnimationEvent:
				AnimationEvent aniEvent = evt as AnimationEvent;
				
				switch (aniEvent._AniEventType)
				{
				case AnimationEventType.Attack://이벤트 호출 키값
					isProcess = true;
					break;
				}
				break;
			}
		}
		
		if ( isProcess )
		{
			return true;
		}
		return base.OnMessage(senderObj, evt);
	}
}
