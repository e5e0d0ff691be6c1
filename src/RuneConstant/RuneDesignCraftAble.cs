namespace RuneConstant
{
	/// <summary>
	/// The craft_able column of a rune design.
	/// </summary>
	public enum RuneDesignCraftAble
	{
		False,
		True,
	}
}
