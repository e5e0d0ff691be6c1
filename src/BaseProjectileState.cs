/// <summary>
/// Base for projectile states, holding the Projectile they act on, set by constructor or SetOwner.
/// </summary>
public class BaseProjectileState : State<object>
{
	protected Projectile _owner;

	protected BaseProjectileState()
	{
	}

	protected BaseProjectileState(Projectile owner)
	{
		_owner = owner;
	}

	public virtual void SetOwner(Projectile owner)
	{
		_owner = owner;
	}
}
