/// <summary>
/// Text codes (LocalizationUtil.GetMent) of the post box, numbered in order in the unused block
/// 920994nnn of the system text table (category 92). The tab labels are consecutive codes from
/// Post_Menu_Game, so it comes last.
/// </summary>
public enum TextForSystemCode
{
	AllGet = 920994001,
	PostCautions,
	Post_Empty,
	Post_Menu_Game,
}
