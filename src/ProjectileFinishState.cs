/*
 * End state that marks the projectile finished once its delay, zero unless changed, counts below
 * zero.
 */
using Constants;
using UnityEngine;

public class ProjectileFinishState : BaseProjectileState
{
	protected float _delayTime = 0f;	

	public ProjectileFinishState()
	{
	}

	public ProjectileFinishState(Projectile owner) : base (owner)
	{
	}
	
	public override void Update()
	{
		base.Update();
		
		_delayTime -= Time.deltaTime;

		if (_delayTime < 0f)
		{
			_owner.SetFinished(true);
		}
	}
}
