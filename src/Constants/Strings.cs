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
			/// Text codes of the friend screens' popups.
			/// </summary>
			public enum ID
			{
				FRIEND_INVITE_COMPLETE = 1,
				FRIEND_SEARCH_FAIL,
				FRIENG_SEARCH_SELF,
				FRIEND_ACCEPT_COMPLETE,
			}
		}
	}
}
