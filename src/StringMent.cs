/// <summary>
/// Text codes (LocalizationUtil.GetMent) of the result and NPC status screens, numbered in order
/// in the unused block 920993nnn of the system text table (category 92).
/// </summary>
public enum StringMent
{
	lv_end = 920993001,
	ui_infinitymoderesult_Comp,
	ui_infinitymoderesult_CurScore,
	ui_infinitymoderesult_Monster,
	ui_infinitymoderesult_MonsterResult,
	ui_infinitymoderesult_Reward,
	ui_infinitymoderesult_Round,
	ui_infinitymoderesult_RoundResult,
	ui_infinitymoderesult_Score,
	ui_infinitymoderesult_TotalScore,
	ui_npcstat_level,
	ui_weeklydungeonclear_Exp,
}
