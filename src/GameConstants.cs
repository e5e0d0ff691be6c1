/// <summary>
/// Class codes of the heroes as int constants (the values of Constants.HeroClassCode), for use in
/// switch labels.
/// </summary>
public static class GameConstants
{
	public const int KNIGHT_CODE = (int)Constants.HeroClassCode.Knight;
	public const int ARCHER_CODE = (int)Constants.HeroClassCode.Archer;
	public const int WIZARD_CODE = (int)Constants.HeroClassCode.Wizard;
	public const int HEMMER_CODE = (int)Constants.HeroClassCode.Hammerlin;
	public const int ASSASSIN_CODE = (int)Constants.HeroClassCode.Assassin;
}
