namespace StringConstants
{
	/// <summary>
	/// Text codes (LocalizationUtil.GetMent) of the login and loading screens, numbered in order in
	/// the unused block 920991nnn of the system text table (category 92).
	/// </summary>
	public enum StringEnum
	{
		Login_MemberID = 920991001,
		Login_MemberPwd,
		Login_Login,
		Game_UILoading_3,
		Game_UILoading_4,
		Game_UILoading_5,
	}
}
