/*
 * Gives the seed shooter's skill 0 the behaviour of MonsterSkillAction5Base unchanged; the
 * constructor only passes the owner on.
 */
using UnityEngine;

public class SeedShooterSkillAction0State : MonsterSkillAction5Base
{

	//-------------------------------------------------------------------------------------------------------------------
	public SeedShooterSkillAction0State( MonsterRootBase owner )
	: base( owner )
	{
	}
}
