namespace Constants
{
	/// <summary>
	/// Codes of texts the code names.
	/// </summary>
	public static class Strings
	{
		public static class UIText
		{
			/// <summary>
			/// Text codes of the friend screens' popups, numbered in order in the unused block
			/// 920992nnn of the system text table (category 92).
			/// </summary>
			public enum ID
			{
				FRIEND_INVITE_COMPLETE = 920992001,
				FRIEND_SEARCH_FAIL,
				FRIENG_SEARCH_SELF,
				FRIEND_ACCEPT_COMPLETE,
			}
		}
	}
}
