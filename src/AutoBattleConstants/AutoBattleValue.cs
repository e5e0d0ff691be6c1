namespace AutoBattleConstants
{
	/// <summary>
	/// Codes of the auto-battle rows of the formula table (category 80; the "value" column), laid
	/// out like the rows GameDefines reads: 8001 0c 3nn with c the class (1 knight .. 5 assassin),
	/// 304 the detect sight and 305 the automatic counter-attack rate.
	/// </summary>
	public enum AutoBattleValue
	{
		KnightDetectSight = 800101304,
		ArcherDetectSight = 800102304,
		WizardDetectSight = 800103304,
		HammerlinDetectSight = 800104304,
		AssassinDetectSight = 800105304,
		AssassinKnockBackAttackRate = 800105305,
	}
}
