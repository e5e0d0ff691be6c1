/*
 * Active state for the guild agit building, adding nothing to the base state.
 */
using UnityEngine;

public class GuildAgitActiveState : BuildingActiveState 
{

	public GuildAgitActiveState(BuildingBase owner)
		: base(owner)
	{	}

}
