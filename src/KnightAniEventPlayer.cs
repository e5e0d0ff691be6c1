/*
 * Knight animation event player; all its behavior comes from the base class.
 */
using UnityEngine;
using Constants;

public class KnightAniEventPlayer : ActorAniEventPlayerBase
{
	public KnightAniEventPlayer()
		:base()
	{

	}
}
