namespace Constants
{
	/// <summary>
	/// Index of the item lists in a party stage result by who owns the items.
	/// </summary>
	public enum eAuthorityItemType
	{
		OwnerByRequester,
		OwnerByStage,
	}
}
