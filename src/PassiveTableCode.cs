/// <summary>
/// Passive table codes that the code fires by name.
/// </summary>
public enum PassiveTableCode
{
	// The wizard's mana shield passive (WizardBase adds WizardManaShield under this code).
	MAGEPROTECT = 323401001,
}
