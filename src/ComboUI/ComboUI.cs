/*
 * States of a combo display and decimal digit positions.
 */
namespace ComboUI 
{ 
	public enum ComboUIState
	{
		None = 0,
		Shake,
		Wait,
		Disappear,
	}

	/// <summary>
	/// Each value is its power of ten: Hundred = 2, so 10^2.
	/// </summary>
	public enum PositionalNumber
	{
		One = 0,
		Ten,
		Hundred,
		Thousand,
		TenThousand,
		HundredThousand,
		Million,
	}
}
