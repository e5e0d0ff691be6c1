/*
 * Declares AssassinAniEventPlayer, which adds nothing to ActorAniEventPlayerBase.
 */
using UnityEngine;

public class AssassinAniEventPlayer : ActorAniEventPlayerBase
{
	public	AssassinAniEventPlayer()
	{


	}


}	//	class AssassinAniEventPlayer
