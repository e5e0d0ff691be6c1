/// <summary>
/// Three states drive a projectile whose effect is a particle system. The ready state wakes the
/// particle controller and switches straight to CommonMove. The play state waits for the particle
/// trigger to fire, then sends an Attack event and moves to CommonEnd. The finish state marks the
/// projectile finished once its particles are no longer alive.
/// </summary>
public class ParticleEffectProjectileReadyState : BaseProjectileState
{
	public ParticleEffectProjectileReadyState() {}
	
	public ParticleEffectProjectileReadyState(Projectile owner) : base (owner)
	{
	}

	public override void Enter()
	{
		_owner._particleController.WakeUp();
		_owner.ChangeState(Constants.ObjectState.CommonMove, true);
	}
}

public class ParticleEffectProjectilePlayState : BaseProjectileState
{
	public ParticleEffectProjectilePlayState() {}
	
	public ParticleEffectProjectilePlayState(Projectile owner) : base (owner)
	{
	}

	public override void Update()
	{
		if (_owner._particleController.IsTriggerOn)
		{
			_owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack, 0));
			_owner.ChangeState(Constants.ObjectState.CommonEnd);
		}
	}
}

public class ParticleEffectProjectileFinishState : BaseProjectileState
{
	protected bool _isFinished;
	public ParticleEffectProjectileFinishState() {}
	
	public ParticleEffectProjectileFinishState(Projectile owner) : base (owner)
	{
	}

	public override void Update()
	{
		// The flag makes later updates return early, so SetFinished runs only once.
		if (_isFinished)
			return;

		base.Update();

		if ( _owner._particleController.IsAlive == false)
		{
			_isFinished = true;
			_owner.SetFinished(true );
			return;
		}
	}
}
