using System.Collections.Generic;

/// <summary>
/// Makes the projectiles of one skill of an owner and keeps those still alive. The controller
/// registers with its owner, so peers name it by the owner's registration index: a projectile
/// made here (unique code 0) is announced to them, and they make the same projectiles with the
/// unique code sent.
/// </summary>
public abstract class ProjectileController
{
	protected ObjectBase _owner;

	//! 살아있는 투사체들.
	protected List<Projectile> _enableProjectiles = new List<Projectile>();

	public ObjectBase _Owner { get { return _owner; } }
	public List<Projectile> _EnableProjectiles { get { return _enableProjectiles; } }

	public ProjectileController(ObjectBase owner)
	{
		_owner = owner;
		_owner.AddProjectileController(this);
	}

	/// <summary>
	/// Makes the projectiles and adds them to _enableProjectiles.
	/// </summary>
	protected abstract List<Projectile> MakeProjectile(int uniqueCode);

	public int GetOwnerRegistIndex()
	{
		return _owner.GetProjectileControllerIndex(this);
	}

	/// <summary>
	/// uniqueCode 0 makes new projectiles here and sends them to peers; another code makes the
	/// projectiles a peer announced.
	/// </summary>
	public void CreateProjectile(int uniqueCode)
	{
		// 첫 투사체의 코드가 전송되므로 이전 목록은 비운다.
		_enableProjectiles.Clear();

		List<Projectile> projectiles = MakeProjectile(uniqueCode);
		for (int i = 0; i < projectiles.Count; i++)
		{
			if (projectiles[i] != null)
			{
				projectiles[i].AttachController(this);
			}
		}

		if (uniqueCode == 0)
		{
			NetProxy.ProjectileProxy.Create(this);
		}
	}

	public void DisabledProjectile(Projectile projectile)
	{
		_enableProjectiles.Remove(projectile);
	}
}
