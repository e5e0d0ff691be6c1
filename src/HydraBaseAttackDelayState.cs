/*
 * Sets up the hydra's attack-delay state so the owner does not trace-move and the state runs as
 * the animation type.
 */
using UnityEngine;
using Constants;
using OBTARIX;

public class HydraBaseAttackDelayState : MonsterAttackDelayState
{
	public HydraBaseAttackDelayState( MonsterRootBase owner ) : base( owner )
	{
		_isTraceMove = false;
		
		_stateType = StateType.Animation;
	}
}
