/*
 * Run-attack state for the player hammer character that keeps an effect alive for its duration.
 * Enter creates the effect at attack speed. Leave deletes it by hash code and, for a HammerlinBase
 * owner, turns on centrifugal force and the first-attack pass.
 */
using UnityEngine;
using Constants;

/// <summary>
/// 유저가 조종하는 해머린 객체의 달리면서 공격 상태
/// </summary>
public class UserHammerlinRunAttackState : UserPlayerRunAttackState
{
	protected SimpleEffect	_effect;
	
	public UserHammerlinRunAttackState(Player owner)
		:base(owner)
	{
	}
	
	public override void Enter()
	{
		base.Enter();
		
		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("runattack"), "AssetBundleCacheAutoDelete", _owner.transform);
		
		if(_effect != null) {
			_effect.SetAnimationSpeed(_owner._AtkSpeed);
		}
	}
	
	public override void Leave()
	{
		base.Leave();
		
		if(_effect != null) {
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
			_effect = null;
		}
		
		HammerlinBase hammerlin = _owner as HammerlinBase;

		if (hammerlin != null)
		{
			hammerlin.ActiveCentrifugalForce();
			hammerlin.ActiveFirstAttackPass();
		}
	}
}
