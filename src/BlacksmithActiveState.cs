/*
 * Active state for the blacksmith building, adding nothing to the base state.
 */
using UnityEngine;

public class BlacksmithActiveState : BuildingActiveState 
{
	
	public BlacksmithActiveState(BuildingBase owner)
		: base(owner)
	{	}
	
}
