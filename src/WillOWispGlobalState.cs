/*
 * WillOWisp global state that only passes its owner to MonsterGlobalState.
 */
using UnityEngine;

public class WillOWispGlobalState : MonsterGlobalState
{
	public WillOWispGlobalState(MonsterRootBase owner) : base(owner)
	{

	}
}
