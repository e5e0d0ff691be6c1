namespace Protocol
{
	/// <summary>
	/// Text codes the item tooltip names; each value is the code in its name.
	/// </summary>
	public enum Config
	{
		TEXT_920204117 = 920204117,
		TEXT_920204119 = 920204119,
	}
}
