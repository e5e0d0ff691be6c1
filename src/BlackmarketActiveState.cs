/*
 * Active state for the black market building, adding nothing to the base state.
 */
using UnityEngine;

public class BlackmarketActiveState : BuildingActiveState 
{

	public BlackmarketActiveState(BuildingBase owner)
		: base(owner)
	{	}

}
