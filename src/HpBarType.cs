/// <summary>
/// The hpbar_type of a monster magic circle: the defense object bars (Constants.HpbarType) that a
/// generating circle and a circle with only its HP bar show.
/// </summary>
public enum HpBarType
{
	MonsterGenerating = (int)Constants.HpbarType.Common,
	HP_BarOnly = (int)Constants.HpbarType.Party,
}
