/// <summary>
/// Five buff value kinds, with None at 0 and CurHpPercent at 4.
/// </summary>
public enum BuffValueType
{
	None,
	Constant,
	Percent,
	MaxHpPercent,
	CurHpPercent
}
