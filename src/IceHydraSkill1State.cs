/*
 * The ice version of skill 1 sets its mouth bone name before the base Enter runs.
 */
using UnityEngine;

public class IceHydraSkill1State : HydraSkill1State
{
	public IceHydraSkill1State( MonsterRootBase owner ) : base( owner )
	{
	}
	
	public override void Enter()
	{
		_mouthString = "ice_hydra_link_bone_mouse";
		base.Enter();
	}
}
