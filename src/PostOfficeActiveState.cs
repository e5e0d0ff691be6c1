/*
 * Active state for the post office, adding nothing to the base state.
 */
using UnityEngine;

public class PostOfficeActiveState : BuildingActiveState 
{

	public PostOfficeActiveState(BuildingBase owner)
		: base(owner)
	{	}
	
}
