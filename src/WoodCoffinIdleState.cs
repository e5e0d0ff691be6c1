/*
 * Idle state for the coffin; it adds nothing to WoodCoffinStateBase.
 */
using UnityEngine;

public class WoodCoffinIdleState : WoodCoffinStateBase
{

    public WoodCoffinIdleState( StageObjectBase owner ) : base( owner )
	{
	}
}
