/*
 * The poison version of skill 1 sets its mouth bone name before the base Enter runs.
 */
using UnityEngine;

public class PoisonHydraSkill1State : HydraSkill1State
{
	public PoisonHydraSkill1State( MonsterRootBase owner ) : base( owner )
	{
	}
	
	public override void Enter()
	{
		_mouthString = "poison_hydra_link_bone_mouse";
        base.Enter();
	}
}
