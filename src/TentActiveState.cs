/*
 * Active state for the tent building, adding nothing to the base state.
 */
using UnityEngine;

public class TentActiveState : BuildingActiveState 
{

	public TentActiveState(BuildingBase owner)
		: base(owner)
	{	}

}
