/// <summary>
/// Base of the states that end a projectile: entering one marks the projectile finished, so the
/// object manager removes it.
/// </summary>
public class CommonDestoryState : BaseProjectileState
{
	public CommonDestoryState() : base()
	{
	}

	public CommonDestoryState(Projectile owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_owner.SetFinished(true);
	}
}
