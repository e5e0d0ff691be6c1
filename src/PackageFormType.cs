/// <summary>
/// Starts at 11, so Consumable is 16, and zero names no member.
/// </summary>
public enum PackageFormType
{
	Monthly = 11,
	LevelUp,
	Special,
	FirstPurchase,
	Charge,
	Consumable
}
