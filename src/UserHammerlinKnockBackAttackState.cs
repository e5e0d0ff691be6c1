/*
 * Knock-back attack state for the player hammer character. Enter spawns a knock-back effect at
 * attack speed. The Attack animation event sends the owner's knock-back buffs once. Leave removes
 * the effect and turns on centrifugal force and the first-attack pass.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;

/// <summary>
/// 유저가 조종하는 해머린 객체의 자신의 넉백 버프에 의해 넉백 시켰을 경우 상태
/// </summary>
public class UserHammerlinKnockBackAttackState : UserPlayerKnockBackAttackState
{
	protected SimpleEffect	_effect;
	public UserHammerlinKnockBackAttackState(Player owner)
		:base(owner)
	{
	}
	
	public override void Enter()
	{
		base.Enter();
		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("knockbackattack"), "AssetBundleCacheAutoDelete", _owner.transform);
		
		// A missing effect is tolerated here and in Leave.
		if(_effect != null) {
			_effect.SetAnimationSpeed(_owner._AtkSpeed);
		}
	}
	
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isProccess = false ;
		
		if(evt != null) {
			switch(evt._commonEventType)
			{
			case CommonEventType.AnimationEvent:
				AnimationEvent aniEvt = evt as AnimationEvent;
				
				switch(aniEvt._AniEventType)
				{
				case AnimationEventType.Attack:
					//대상이 있든 없든 한번만 호출해주면 된다.
					List<BuffEvent> buffs = GameUtil.CloneBuffList(_owner._KnockBackAttackBuffs);
					
					_owner.SetSendBuffEvents (buffs);
					
					SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);
					
					isProccess = true;
					break;
				}
				break;
			}
		}
		else {
		}
		
		// A handled Attack event stops here; null and all other events go to the base handler.
		if(isProccess) {
			return true ;
		}
		
		return base.OnMessage(senderObj, evt);
	}
	
	public override void Leave()
	{
		base.Leave();
		if(_effect != null) {
			// The effect is deleted by its hash code and the field is cleared, so a repeat Leave
			// skips this step.
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
			_effect = null;
		}
		
		// An owner that is not a HammerlinBase skips the centrifugal force and pass activation.
		HammerlinBase hammerlin = _owner as HammerlinBase;
		
		if (hammerlin != null)
		{
			hammerlin.ActiveCentrifugalForce();
			hammerlin.ActiveFirstAttackPass();
		}
	}
}
