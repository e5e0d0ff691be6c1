/*
 * Puppet knock-back attack state for Hammerlin. Enter records the start position and shows the
 * knock-back attack effect at attack speed. Attack events are claimed without distributing buffs.
 * Leave deletes the effect and triggers the first-attack pass.
 */
using UnityEngine;

public class P2PPuppetHammerlinKnockBackAttackState : P2PPuppetPlayerKnockBackAttackState
{
	protected SimpleEffect _effect;
	public P2PPuppetHammerlinKnockBackAttackState(P2PPuppetStateHandler handler)
		: base(handler)
	{
	}

	public override void Enter()
	{
		// Set before base.Enter runs, so the value is already in place when the base state enters.
		_startPos = _handler._Owner.transform.position;
		
		base.Enter();
		
		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_handler._Owner.GetEffectPathKey("knockbackattack"), "AssetBundleCacheAutoDelete", _handler._Owner.transform);
		
		if ( null != _effect )
		{
			_effect.SetAnimationSpeed(_handler._Owner._AtkSpeed);
		}
	}
	
	public override bool OnMessage (object senderObj, BaseEvent evt)
	{
		bool isProcess = false;
		
		if ( null != evt )
		{
			switch(evt._commonEventType)
			{
			case CommonEventType.AnimationEvent:
				AnimationEvent aniEvent = evt as AnimationEvent;

				switch (aniEvent._AniEventType)
				{
				case AnimationEventType.Attack:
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

	public override void Leave()
	{
		base.Leave();
		
		if ( null != _effect )
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
			_effect = null;
		}

		// Owners that are not HammerlinBase skip the pass.
		HammerlinBase owner = _handler._Owner as HammerlinBase;
		
		if ( null != owner )
		{
			owner.ActiveFirstAttackPass();
		}
	}
}
