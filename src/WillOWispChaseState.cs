/*
 * WillOWisp chase state that only passes its owner to MonsterChaseState.
 */
using UnityEngine;

public class WillOWispChaseState : MonsterChaseState
{
	public WillOWispChaseState(MonsterRootBase owner) : base(owner)
	{

	}
}
