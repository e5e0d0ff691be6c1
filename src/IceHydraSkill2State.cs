/*
 * The ice version of skill 2 sets its breath point before the base Enter runs.
 */
using UnityEngine;

public class IceHydraSkill2State : HydraSkill2State
{
	public IceHydraSkill2State( MonsterRootBase owner ) : base( owner )
	{
	}
	
	public override void Enter()
	{
		_breathString = "Point002";
		base.Enter();
	}
}
