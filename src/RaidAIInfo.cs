/// <summary>
/// One AI partner of a boss raid, as the raid start reply lists it.
/// </summary>
public class RaidAIInfo
{
	public int _UserSeq;
	public int _CharSeq;
	public int _ClassCode;
	public string _CharacterName;
	public int _Vip;
	public CharacterInfo _AICharInfo;
}
