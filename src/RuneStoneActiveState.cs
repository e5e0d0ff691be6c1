/*
 * Active state for the rune stone, adding nothing to the base state.
 */
using UnityEngine;

public class RuneStoneActiveState : BuildingActiveState 
{

	public RuneStoneActiveState(BuildingBase owner)
		: base(owner)
	{	}

}
