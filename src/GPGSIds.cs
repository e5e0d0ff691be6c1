/// <summary>
/// Holds twenty string constants, one per achievement, so callers can refer to an achievement ID by
/// a readable member name instead of repeating the string. Because each member is const, its value
/// is copied into every calling assembly at compile time. Changing a value therefore takes effect
/// only after those callers are rebuilt. Callers that pass the ID elsewhere depend on the exact
/// text of the constant, so a member must not be renamed or edited without updating them.
/// </summary>
public static class GPGSIds
{
	public const string achievement_homo_sapiens = "ACHIEVEMENT_ID_HOMO_SAPIENS";

	public const string achievement_didnt_we_meet_before = "ACHIEVEMENT_ID_DIDNT_WE_MEET_BEFORE";

	public const string achievement_all_by_myself = "ACHIEVEMENT_ID_ALL_BY_MYSELF";

	public const string achievement_growth_veterans_level_17 = "ACHIEVEMENT_ID_GROWTH_VETERANS_LEVEL_17";

	public const string achievement_reuse = "ACHIEVEMENT_ID_REUSE";

	public const string achievement_hand_in_hand = "ACHIEVEMENT_ID_HAND_IN_HAND";

	public const string achievement_full_team = "ACHIEVEMENT_ID_FULL_TEAM";

	public const string achievement_items_also_hungry = "ACHIEVEMENT_ID_ITEMS_ALSO_HUNGRY";

	public const string achievement_item = "ACHIEVEMENT_ID_ITEM";

	public const string achievement_australopithecus = "ACHIEVEMENT_ID_AUSTRALOPITHECUS";

	public const string achievement_good_taste = "ACHIEVEMENT_ID_GOOD_TASTE";

	public const string achievement_standing_tall = "ACHIEVEMENT_ID_STANDING_TALL";

	public const string achievement_wild_life = "ACHIEVEMENT_ID_WILD_LIFE";

	public const string achievement_recruite = "ACHIEVEMENT_ID_RECRUITE";

	public const string achievement_smoothe_tougue = "ACHIEVEMENT_ID_SMOOTHE_TOUGUE";

	public const string achievement_painful_battle = "ACHIEVEMENT_ID_PAINFUL_BATTLE";

	public const string achievement_great_first_step = "ACHIEVEMENT_ID_GREAT_FIRST_STEP";

	public const string achievement_recycled = "ACHIEVEMENT_ID_RECYCLED";

	public const string achievement_growth_veterans_level_23 = "ACHIEVEMENT_ID_GROWTH_VETERANS_LEVEL_23";

	public const string achievement_moon_rising_in_daytime = "ACHIEVEMENT_ID_MOON_RISING_IN_DAYTIME";
}
