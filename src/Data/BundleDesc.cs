namespace Data
{
	/// <summary>
	/// Where the boss relay screen's resources are found.
	/// </summary>
	public static class BundleDesc
	{
		/// <summary>
		/// Resource path keys (ResourcePathManager).
		/// </summary>
		public static class ResourcePath
		{
			/// <summary>
			/// The mode screen's container: the UICommonMode prefab, which the other UICommonMode
			/// screens (UIInfinity, UIPvp) are made from too.
			/// </summary>
			public const int ui = 351076;
		}
	}
}
