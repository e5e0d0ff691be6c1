/*
 * After the base idle entry, shows the shadow and elite effect that were hidden during mesh setup.
 */
using UnityEngine;
using Constants;

public class DrakeIdleState : MonsterIdleState
{
	public DrakeIdleState(MonsterRootBase owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();

        if (null != _owner._Shadow)
            _owner._Shadow.SetActive(true);

		if (null != _owner._eliteEffect)
			_owner._eliteEffect._RootObject.SetActive(true);
	}
}
