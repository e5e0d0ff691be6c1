/*
 * Active state for the church building, adding nothing to the base state.
 */
using UnityEngine;

public class ChurchActiveState : BuildingActiveState 
{

	public ChurchActiveState(BuildingBase owner)
		: base(owner)
	{	}

}
