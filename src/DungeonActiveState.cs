/*
 * Active state for the dungeon building, adding nothing to the base state.
 */
using UnityEngine;

public class DungeonActiveState : BuildingActiveState 
{

	public DungeonActiveState(BuildingBase owner)
		: base(owner)
	{	}

}
