/*
 * Base for AI player states, keeping the owner only for AI heroes.
 */
using UnityEngine;

public class AIPlayerStateBase : State<object>
{
	protected Player _owner;
	
	public AIPlayerStateBase(Player owner)
	{
		if(owner.IsAIHero())
		{	_owner = owner;	}
	}
}
