namespace Drop
{
	/// <summary>
	/// What an object drops when it dies, as flags (ItemDropManager.Drop tests each bit).
	/// </summary>
	[System.Flags]
	public enum DropOption
	{
		None = 0,
		Item = 1 << 0,
		Gold = 1 << 1,
		ManaBubble = 1 << 2,
		HpBubble = 1 << 3,
		All = Item | Gold | ManaBubble | HpBubble,
	}
}
