/*
 * Active state for the mercenary guild, adding nothing to the base state.
 */
using UnityEngine;

public class MercenaryGuildActiveState : BuildingActiveState 
{

	public MercenaryGuildActiveState(BuildingBase owner)
		: base(owner)
	{	}

}
