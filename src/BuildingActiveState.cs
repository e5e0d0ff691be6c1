/*
 * Base active state for buildings, with an empty per-frame update.
 */
using UnityEngine;

public class BuildingActiveState : BuildingState
{
	public BuildingActiveState(BuildingBase owner)
		: base(owner)
	{	}

	public override void Update()
	{
	}
}
