namespace Constants
{
	/// <summary>
	/// Settings of item icons.
	/// </summary>
	public static class UIItemIcon
	{
		/// <summary>
		/// Counts given to an item icon; NONE shows the icon without a count.
		/// </summary>
		public static class Count
		{
			public const int NONE = 0;
		}
	}
}
