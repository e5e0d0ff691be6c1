/*
 * Static relay for projectile creation and targeting, forwarding to handlers that are set through
 * write-only properties and removed by Clear.
 */
using NetProxy;

namespace NetProxy
{
	/// <summary>
	/// 투사체에게 전달될 proxy.
	/// </summary>
	public static class ProjectileProxy
    {
		//---Replicate-----------------------------------------------
		#region Replicate
		
		static System.Action<ProjectileController>  _create;
		static System.Action<Projectile>            _target;




		public static System.Action<ProjectileController>     _Create
		{
			set { _create = value; }
		}

		public static System.Action<Projectile>               _Target
		{
			set { _target = value; }
		}
		
		
		public static void Clear()
		{
			_create         = null;
			_target         = null;
		}

		#endregion Replicate

		///---Proxy Methods------------------------------------------
		#region Proxy Methods

		public static void Create(ProjectileController projCtl)
		{
			if (_create == null) return;
			if (projCtl == null) return;
			if (projCtl._EnableProjectiles == null)	return;
			// A controller with a null or empty _EnableProjectiles collection is not reported, so
			// the handler always sees at least one enabled projectile.
			if (projCtl._EnableProjectiles.Count <= 0) return;

			_create(projCtl);
		}

		public static void Target(Projectile proj)
		{
			if (_target == null) return;
			if (proj == null) return;
			// A projectile without a _Target is dropped before reaching the handler.
			if (proj._Target == null) return;

			_target(proj);
		}

		#endregion
    }
}
