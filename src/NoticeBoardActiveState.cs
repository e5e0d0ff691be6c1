/*
 * Active state for the notice board, adding nothing to the base state.
 */
using UnityEngine;

public class NoticeBoardActiveState : BuildingActiveState 
{

	public NoticeBoardActiveState(BuildingBase owner)
		: base(owner)
	{	}

}
