/// <summary>
/// A player nearby as it is announced to the devices around: who it is, its levels (normal and
/// paragon), class, friend count, hero score and VIP code.
/// </summary>
public class NearbyUserData
{
	public int		_UserSeq;
	public int		_CharSeq;
	public int[]	_Levels = new int[2];
	public string	_Name;
	public int		_ClassCode;
	public int		_FriendCount;
	public int		_HS;
	public uint		_Vip;

	public NearbyUserData()
	{
	}

	public NearbyUserData(int userSeq, int charSeq, int level, int paragonLevel, string name, int classCode, int friendCount, int hs, uint vip)
	{
		_UserSeq		= userSeq;
		_CharSeq		= charSeq;
		_Levels[0]		= level;
		_Levels[1]		= paragonLevel;
		_Name			= name;
		_ClassCode		= classCode;
		_FriendCount	= friendCount;
		_HS				= hs;
		_Vip			= vip;
	}
}
