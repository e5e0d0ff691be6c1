/*
 * End state that removes the projectile's shadow on entry, then marks the projectile finished once
 * its delay, zero by default, drops below zero.
 */
using UnityEngine;
using Constants;

public class ProjectileFinish2State : BaseProjectileState
{
	protected float _delayTime = 0f;	
	
	public ProjectileFinish2State()
	{
	}

	public ProjectileFinish2State(Projectile owner) : base (owner)
	{		
	}
	
	public override void Enter()
	{
		base.Enter ();

		//        검기관련 이펙트 삭제
		SingletonBase<ShadowManager>.Instance.RemoveShadow(_owner.gameObject);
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
