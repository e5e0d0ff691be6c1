/*
 * Active state for the jewelry craft building, adding nothing to the base state.
 */
using UnityEngine;

public class JewelryCraftActiveState : BuildingActiveState 
{

	public JewelryCraftActiveState(BuildingBase owner)
		: base(owner)
	{	}

}
