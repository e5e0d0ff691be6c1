using Constants;
using UnityEngine;

public class ProjectileReadyState : BaseProjectileState
{
	protected float _delayTime = 0.05f; //. 투사체가 준비 된 후 딜레이 준비 되자마자 보내면 발사 애니메이션 이전에 투사체가 쏘아져버린다.

	public ProjectileReadyState()
	{
	}

	public ProjectileReadyState(Projectile owner) : base (owner)
	{
	}
	
	public override void SetActionValue(params object[] args)
	{
		// Only a float first argument changes the delay. An empty args array throws.
		if (args[0] is float)
		{
			_delayTime = (float)args[0];
		}
	}
	
	public override void Update()
	{
		// _delayTime 이후에 이동 시작.
		
		base.Update();
		
		// The delay is not restored on leaving, so a reused instance moves on at the first update.
		_delayTime -= Time.deltaTime;
		
		if (_delayTime < 0f)
		{
			_owner.ChangeState(ObjectState.CommonMove);
		}
	}
}
