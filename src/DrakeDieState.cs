/*
 * Drake death state; all its behaviour comes from MonsterDieState.
 */
using UnityEngine;



public class DrakeDieState : MonsterDieState
{
	public DrakeDieState(MonsterRootBase owner) : base(owner)
	{

	}


}
