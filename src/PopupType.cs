/// <summary>
/// Four popup kinds numbered 0 to 3; Levelup is the default.
/// </summary>
public enum PopupType
{
	Levelup,
	ChapterReward,
	ChapterIntro,
	EquipChange
}
