/// <summary>
/// Buff table codes by the effect they have on the target.
/// </summary>
public enum BuffTable
{
	// The knockback that pushes the target to a destination (BuffCodes.KnockBack): the monster
	// knockback and die states scale the push by its _BuffValue over the knockback resistance,
	// as AutoBattlePlayerKnockBackState does for this code.
	ForceDestination = BuffCodes.KnockBack,
}
