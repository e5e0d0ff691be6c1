/// <summary>
/// Buff codes as plain ints, for the calls that look a buff up by its code (Actor.GetBuff).
/// </summary>
public static class BuffGroupCode
{
	// The shield of the invoke passive, which BuffMaker makes into an InvokeShieldBuff.
	public const int InvokeShiled = (int)BuffCodes.InvokeShield;
}
