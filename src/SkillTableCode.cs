/// <summary>
/// Path keys of skill effects shared by combat (the wizard's roll effects, as WizardBase maps
/// "roll_front" and "roll_back").
/// </summary>
public enum SkillTableCode
{
	WIZARD_ROLL_FRONT = 565903,
	WIZARD_ROLL_BACK = 565902,
}
