/// <summary>
/// Text codes (LocalizationUtil.GetMent) of the mode screens' fixed texts, numbered in order.
/// </summary>
public static class EMentID
{
	public const int Common_Ment_004 = 1;
	public const int Game_UI_Mode_Ment_061 = 2;
	public const int Game_UI_Mode_Ment_064 = 3;
	public const int Game_UI_Mode_Ment_065 = 4;
	public const int Game_UI_Mode_Ment_068 = 5;
	public const int Game_UI_Mode_Ment_069 = 6;
	public const int Game_UI_Mode_Ment_070 = 7;
	public const int Game_UI_Mode_Ment_071 = 8;
	public const int Game_UI_Mode_Ment_072 = 9;
	public const int Game_UI_Mode_Ment_081 = 10;
	public const int Game_UI_Mode_Ment_098 = 11;
	public const int Game_UI_Mode_Ment_166 = 12;
	public const int Game_UI_Mode_Ment_167 = 13;
	public const int Game_UI_Mode_Ment_168 = 14;
	public const int Game_UI_Mode_Ment_169 = 15;
	public const int Game_UI_Mode_Ment_172 = 16;
	public const int Game_UI_Mode_Ment_218 = 17;
	public const int Game_UI_Mode_Ment_219 = 18;
	public const int Game_UI_Mode_Ment_220 = 19;
	public const int Game_UI_Mode_Ment_221 = 20;
	public const int Game_UI_Mode_Ment_222 = 21;
	public const int Game_UI_Mode_Ment_343 = 22;
	public const int Game_UI_Mode_BossRelay_Ment_001 = 23;
	public const int Game_UI_Mode_BossRelay_Ment_002 = 24;
	public const int Game_UI_Mode_BossRelay_Ment_003 = 25;
}
