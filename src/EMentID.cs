/// <summary>
/// Text codes (LocalizationUtil.GetMent) of the mode screens' fixed texts, numbered in order in
/// the unused block 920990nnn of the system text table (category 92).
/// </summary>
public static class EMentID
{
	/// <summary>
	/// The numbers in the names and the values do not match. Common_Ment_004 is 920990001 and
	/// Game_UI_Mode_Ment_061 is 920990002, so a text is found only through its constant, never
	/// through the number in its name.
	/// </summary>
	public const int Common_Ment_004 = 920990001;
	public const int Game_UI_Mode_Ment_061 = 920990002;
	public const int Game_UI_Mode_Ment_064 = 920990003;
	public const int Game_UI_Mode_Ment_065 = 920990004;
	public const int Game_UI_Mode_Ment_068 = 920990005;
	public const int Game_UI_Mode_Ment_069 = 920990006;
	public const int Game_UI_Mode_Ment_070 = 920990007;
	public const int Game_UI_Mode_Ment_071 = 920990008;
	public const int Game_UI_Mode_Ment_072 = 920990009;
	public const int Game_UI_Mode_Ment_081 = 920990010;
	public const int Game_UI_Mode_Ment_098 = 920990011;
	public const int Game_UI_Mode_Ment_166 = 920990012;
	public const int Game_UI_Mode_Ment_167 = 920990013;
	public const int Game_UI_Mode_Ment_168 = 920990014;
	public const int Game_UI_Mode_Ment_169 = 920990015;
	public const int Game_UI_Mode_Ment_172 = 920990016;
	public const int Game_UI_Mode_Ment_218 = 920990017;
	public const int Game_UI_Mode_Ment_219 = 920990018;
	public const int Game_UI_Mode_Ment_220 = 920990019;
	public const int Game_UI_Mode_Ment_221 = 920990020;
	public const int Game_UI_Mode_Ment_222 = 920990021;
	public const int Game_UI_Mode_Ment_343 = 920990022;
	/// <summary>
	/// The BossRelay texts carry on the same running count after Game_UI_Mode_Ment_343 (920990022).
	/// 920990025 is the last value used here.
	/// </summary>
	public const int Game_UI_Mode_BossRelay_Ment_001 = 920990023;
	public const int Game_UI_Mode_BossRelay_Ment_002 = 920990024;
	public const int Game_UI_Mode_BossRelay_Ment_003 = 920990025;
}
