/*
 * Active state for the storage building, adding nothing to the base state.
 */
using UnityEngine;

public class StorageActiveState : BuildingActiveState 
{

	public StorageActiveState(BuildingBase owner)
		: base(owner)
	{	}

}
