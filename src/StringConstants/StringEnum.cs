namespace StringConstants
{
	/// <summary>
	/// Text codes (LocalizationUtil.GetMent) of the login and loading screens.
	/// </summary>
	public enum StringEnum
	{
		Login_MemberID,
		Login_MemberPwd,
		Login_Login,
		Game_UILoading_3,
		Game_UILoading_4,
		Game_UILoading_5,
	}
}
