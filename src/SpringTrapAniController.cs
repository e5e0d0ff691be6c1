/*
 * Forwards the animation controller's start and attack events to the SpringTrap component found on
 * the owner during Initialize; the key index is dropped.
 */
using UnityEngine;

public class SpringTrapAniController : AnimationControllerBase
{
	protected SpringTrap _ownerTrap;

	public override void Initialize(ObjectBase owner, string clipNamePrefix, string pathPrefix)
	{
		base.Initialize(owner, clipNamePrefix, pathPrefix);
		_ownerTrap = _owner.GetComponent<SpringTrap>();
	}

	public override void StartAniEvent()
	{
		_ownerTrap.StartAniEvent();
	}

	public override void StartAttackEvent(int keyIndex)
	{
		_ownerTrap.StartAttackEvent();
	}
}
