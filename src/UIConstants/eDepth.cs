namespace UIConstants
{
	/// <summary>
	/// Resource path keys of the item option popups (ResourcePathManager), named by the depth group they open in:
	/// the option change result and the option change screen.
	/// </summary>
	public static class eDepth
	{
		public const int Popup = 568315;
		public const int AgitPopup = 568313;
	}
}
