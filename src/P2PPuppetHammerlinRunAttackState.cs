/*
 * Puppet run attack state for Hammerlin. Enter shows the run attack effect at attack speed. Leave
 * deletes the effect and triggers the first-attack pass when the owner is a HammerlinBase.
 */
using UnityEngine;

public class P2PPuppetHammerlinRunAttackState : P2PPuppetPlayerRunAttackState
{
	protected SimpleEffect _effect;
	public P2PPuppetHammerlinRunAttackState(P2PPuppetStateHandler handler)
		: base(handler)
	{
	}

	public override void Enter()
	{
		base.Enter();
		
		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_handler._Owner.GetEffectPathKey("runattack"), "AssetBundleCacheAutoDelete", _handler._Owner.transform);
		
		if ( null != _effect )
		{
			_effect.SetAnimationSpeed(_handler._Owner._AtkSpeed);
		}
	}

	public override void Leave()
	{
		base.Leave();
		
		if ( null != _effect )
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
			_effect = null;
		}
		
		HammerlinBase owner = _handler._Owner as HammerlinBase;
		
		if ( null != owner )
		{
			owner.ActiveFirstAttackPass();
		}
	}
}
