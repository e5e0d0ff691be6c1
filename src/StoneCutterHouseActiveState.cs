/*
 * Active state for the stone cutter house, adding nothing to the base state.
 */
using UnityEngine;

public class StoneCutterHouseActiveState : BuildingActiveState 
{
	public StoneCutterHouseActiveState(BuildingBase owner)
		: base(owner)
	{

	}

}
