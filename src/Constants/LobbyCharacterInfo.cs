using System.Collections.Generic;

namespace Constants
{
	/// <summary>
	/// A character as the character select and party screens show it: sequence, class code, name,
	/// levels (index 0 normal, 1 paragon) and the codes of the equipped items. A value: its default is
	/// no character (sequence 0), as UIStagePrepare's partner and AutoLogin's missing index read it.
	/// </summary>
	public struct LobbyCharacterInfo
	{
		public int _Sequence;
		public int _HeroClassCode;
		public string _Name;
		public int[] _Levels;
		public List<int> _EquipItemList;

		public LobbyCharacterInfo(int sequence, int heroClassCode, string name, int[] levels, List<int> equipItemList)
		{
			_Sequence = sequence;
			_HeroClassCode = heroClassCode;
			_Name = name;
			_Levels = levels;
			_EquipItemList = equipItemList;
		}
	}
}
