/*
 * Global state for the coffin, with an Update that does nothing each frame.
 */
using UnityEngine;

public class WoodCoffinGlobalState : StageObjectGlobalStateBase
{

	public WoodCoffinGlobalState( StageObjectBase owner ) : base( owner )
	{
	}

	public override void Update()
	{
	}
}
