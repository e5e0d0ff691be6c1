/*
 * Puppet nemesis execution. It claims Attack animation events as handled and passes every other
 * event to the base NemesisExecution.
 */
using UnityEngine;
using Proj;

public class P2PPuppetNemesisExecution : NemesisExecution
{
	public P2PPuppetNemesisExecution()
		: base()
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
			case AnimationEventType.Attack://이벤트 호출 키값
				isProcess = true;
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
