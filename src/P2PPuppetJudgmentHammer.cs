/*
 * Puppet version of the judgment hammer skill. On the skill's own Attack event it spawns the
 * hammer projectile with a three-state machine. The move state of that machine is a throw state
 * that swallows the projectile's own Attack events. Every other event goes to the base
 * JudgmentHammer handler.
 */
using UnityEngine;
using Proj;

public class P2PPuppetJudgmentHammer : JudgmentHammer
{
	public P2PPuppetJudgmentHammer()
		: base()
	{}
	
	public class P2PPuppetJudgmentHammerThrowState : JudgmentHammerThrowState
	{
		public P2PPuppetJudgmentHammerThrowState(int pathkey, float atkSpeed)
			: base(pathkey, atkSpeed)
		{}
		public P2PPuppetJudgmentHammerThrowState(Projectile owner)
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
				case AnimationEventType.Attack://이벤트 호출 키값
					isProcess = true;	//이벤트만 받고 처리 하지 않기 때문에 이후 처리는 생략.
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
					{
						// Projectile info is built from the owner and its buff events, with
						// SetDamageValue applied to its buffs at 1.0.
						ProjectileInfo info = GameUtil.GetDefaultProjectileInfo(_ownerRoot, _BuffEvents);
						SetDamageValue(info._Buffs, 1.0f);
						
						// Ready, throw and finish states are keyed to the common start, move and
						// end states. The throw state gets the effect path for the current effect
						// level and the owner's attack speed.
						StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
						stateMachine.AddState(Constants.ObjectState.CommonStart, new ProjectileReadyState());
						stateMachine.AddState(Constants.ObjectState.CommonMove, new P2PPuppetJudgmentHammerThrowState( _ownerRoot.GetEffectPathKey("skill5l" + _effectLevel), _ownerRoot._AtkSpeed ));
						stateMachine.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinishState());
						
						// Launches from the weapon socket, flattened to the owner's height, when
						// there is a socket; otherwise it launches from the owner.
						Vector3 targetPoint = _owner.transform.position;
						if ( null != _weaponSocket )
						{
							targetPoint = new Vector3(_weaponSocket.transform.position.x, _owner.transform.position.y, _weaponSocket.transform.position.z);
						}
						// The distance from the owner to the launch point is taken off the
						// projectile's life value, so a socket 0.4 units away cuts 0.4 from it.
						info._LifeValue -= Vector3.Distance(_owner.transform.position, targetPoint);
						
						Projectile projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0, string.Empty, targetPoint, info, stateMachine, _owner.transform);
						
						if ( null != projectile )
						{
							// Reparented under the object manager, so it is not tied to the
							// owner's transform after launch.
							projectile.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.transform;
						}
						
						isProcess = true;	//이벤트만 받고 처리 하지 않기 때문에 이후 처리는 생략.
					}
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
