namespace Drop
{
	/// <summary>
	/// Kinds of thing dropped on the field.
	/// </summary>
	public enum DropType
	{
		Item,
		Gold,
		Gem,
		HeroCoin,
		Powder,
		ManaBubble,
		HpBubble,
	}
}
