/// <summary>
/// Sixteen scenes numbered 0 to 15 in declaration order, None first and AsyncPvp last.
/// </summary>
public enum SceneType
{
	None,
	Intro,
	Login,
	CheckTutorialEntry,
	CharacterSelect,
	MyVillage,
	Field,
	RestartField,
	PvpField,
	OtherVillage,
	ModeInfinity,
	ModeBossRelay,
	ModeDailyDungeon,
	TutorialField,
	BossRaid,
	AsyncPvp
}
