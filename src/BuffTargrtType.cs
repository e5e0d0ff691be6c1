/// <summary>
/// Eight buff target groups, numbered 0 for Friend_Enemy through 7 for All.
/// </summary>
public enum BuffTargrtType
{
	Friend_Enemy,
	Friend,
	Enemy,
	Target,
	MySelf,
	MySelf_Friend,
	MySelf_Enemy,
	All
}
