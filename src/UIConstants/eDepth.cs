namespace UIConstants
{
	/// <summary>
	/// Resource path keys of the item option popups, named by the depth group they open in.
	/// </summary>
	public static class eDepth
	{
		public const int Popup = 351960;
		public const int AgitPopup = 351961;
	}
}
