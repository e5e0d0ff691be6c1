/*
 * Base building state that holds the owning building.
 */
using UnityEngine;

public class BuildingState : State<System.Object> 
{
	protected BuildingBase _owner;

	public BuildingState(BuildingBase owner) { _owner = owner; }
}
