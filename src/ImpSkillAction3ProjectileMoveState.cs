/*
 * Start state for the Imp's third-skill projectile. It moves the projectile with
 * ProjectileMoveState and keeps a child named 'Shadow' level with the target position's height.
 * Once the projectile drops below that height, it spawns a hit effect at the target position that
 * destroys itself after 1 s, then switches to CommonEnd.
 */
using UnityEngine;

public class ImpSkillAction3ProjectileMoveState : ProjectileMoveState
{
	protected Vector3 _targetposition;
	protected bool checkidicator;
	
	public ImpSkillAction3ProjectileMoveState(Vector3 targetposition)
	{
		checkidicator = false;
		_targetposition = targetposition;
	}
	
	public ImpSkillAction3ProjectileMoveState(Projectile owner) : base(owner)
	{
		
	}
	public override void 	Enter ()
	{
		base.Enter();
		
	}
	
	public override void 	Update ()
	{
		base.Update ();
		
		
		// The shadow follows the projectile's x and z but stays at the target's height.
		if(_owner.transform.FindChild("Shadow") != null)
		{	//	ImpShuriKen Shadow
			Vector3 ShadowPostion = _owner.transform.position;
			ShadowPostion.y = _targetposition.y;
			_owner.transform.FindChild("Shadow").position = ShadowPostion;
		}
		
		if(_owner.transform.position.y < _targetposition.y)
		{
			SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner._ExplosionEffectPathKey,
			                                                                                  "AssetBundleCacheAutoDelete",
			                                                                                  _targetposition);
			if(effect != null)
			{
				effect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
				effect.SelfDestroy(1f);
			}
			
			_owner.ChangeState(Constants.ObjectState.CommonEnd);
		}
	}
	protected void 				ClearDefaultEffect()
	{

	}
	
	public override void Leave ()
	{
		if(checkidicator == true)
			ClearDefaultEffect();
		else
			checkidicator = true;
		base.Leave ();
	}

}
