/*
 * WillOWisp run-away state that only passes its owner to MonsterRunAwayState.
 */
using UnityEngine;

public class WillOWispRunAwayState : MonsterRunAwayState
{
	public WillOWispRunAwayState(MonsterRootBase owner) : base(owner)
	{

	}
}
