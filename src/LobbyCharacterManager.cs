using System;
using System.Collections.Generic;

/// <summary>
/// The account's characters as the login and character select screens list them, with the
/// number of character slots the account has (from the slot row of the inventory table), and
/// the creation and deletion of characters: a class is chosen first, then a name.
/// </summary>
public class LobbyCharacterManager : SingletonBase<LobbyCharacterManager>
{
	public readonly int MAX_NAME_LENGTH = 12;
	private const int MinNameLength = 2;

	private List<Constants.LobbyCharacterInfo> _lobbyCharacterList = new List<Constants.LobbyCharacterInfo>();
	private int _creatingClassCode;

	public int _CharacterSlotCode { get; private set; }

	public int _CharacterSlotCount
	{
		get
		{
			OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
			if (_CharacterSlotCode > 0 && table.HasData(_CharacterSlotCode, "slot_count"))
				return Convert.ToInt32(table.GetData(_CharacterSlotCode, "slot_count"));
			return _lobbyCharacterList.Count;
		}
	}

	public override void Release()
	{
		_lobbyCharacterList.Clear();
	}

	public void SetCharacterSlotCode(int slotCode)
	{
		_CharacterSlotCode = slotCode;
	}

	public void ClearCharacterList()
	{
		_lobbyCharacterList.Clear();
	}

	public void SetLobbyCharacter(List<Constants.LobbyCharacterInfo> characters)
	{
		_lobbyCharacterList = new List<Constants.LobbyCharacterInfo>(characters);
	}

	/// <summary>
	/// A character already listed (same sequence) is replaced.
	/// </summary>
	public void AddLobbyCharacter(Constants.LobbyCharacterInfo character)
	{
		int index = GetLobbyCharacterIndex(character._Sequence);
		if (index >= 0)
			_lobbyCharacterList[index] = character;
		else
			_lobbyCharacterList.Add(character);
	}

	public void DelCharacter(int characterSeq)
	{
		_lobbyCharacterList.RemoveAll(x => x._Sequence == characterSeq);
	}

	public List<Constants.LobbyCharacterInfo> GetLobbyCharacterList()
	{
		return _lobbyCharacterList;
	}

	public int GetLobbyCharacterCount()
	{
		return _lobbyCharacterList.Count;
	}

	public Constants.LobbyCharacterInfo GetLobbyCharacter(int characterSeq)
	{
		return _lobbyCharacterList.Find(x => x._Sequence == characterSeq);
	}

	public Constants.LobbyCharacterInfo GetLobbyCharacterByIndex(int index)
	{
		return (index >= 0 && index < _lobbyCharacterList.Count) ? _lobbyCharacterList[index] : default(Constants.LobbyCharacterInfo);
	}

	/// <summary>
	/// The list index of a character, or -1.
	/// </summary>
	public int GetLobbyCharacterIndex(int characterSeq)
	{
		return _lobbyCharacterList.FindIndex(x => x._Sequence == characterSeq);
	}

	public bool IsExistLobbyCharacter(int characterSeq)
	{
		return GetLobbyCharacterIndex(characterSeq) >= 0;
	}

	/// <summary>
	/// The index of the first class the account has no character of yet (0 when it has all).
	/// </summary>
	public int IsCreatableCharacter(List<int> classCodes)
	{
		for (int i = 0; i < classCodes.Count; i++)
		{
			if (!_lobbyCharacterList.Exists(x => x._HeroClassCode == classCodes[i]))
				return i;
		}
		return 0;
	}

	public bool IsValidCharacterName(string name)
	{
		if (string.IsNullOrEmpty(name))
			return false;

		string trimmed = name.Trim();
		if (trimmed.Length < MinNameLength || trimmed.Length > MAX_NAME_LENGTH || trimmed != name)
			return false;

		for (int i = 0; i < name.Length; i++)
		{
			if (!char.IsLetterOrDigit(name[i]))
				return false;
		}
		return true;
	}

	/// <summary>
	/// The class is chosen: the name is asked next.
	/// </summary>
	public void TryCreateCharacter(int classCode)
	{
		_creatingClassCode = classCode;
		UICharacterNameCheck.Create();
	}

	/// <summary>
	/// Sends the creation of a character of the chosen class under this name; false when the name
	/// is not valid or no class was chosen.
	/// </summary>
	public bool TryCreateCharacter(string name)
	{
		if (_creatingClassCode <= 0 || !IsValidCharacterName(name))
			return false;

		ProtocolManager.Instance.characterProtocol.RequestCreateCharacter(_creatingClassCode, name);
		return true;
	}

	/// <summary>
	/// The deletion is confirmed first: the player types the phrase the confirm popup asks for.
	/// </summary>
	public void TryDeleteCharacter(int characterSeq)
	{
		if (IsExistLobbyCharacter(characterSeq))
			UIDropOut.Create(UIDropOut.UIState.CharacterDelete, isConfirmed =>
			{
				if (isConfirmed)
					ProtocolManager.Instance.characterProtocol.RequestDelCharacter(characterSeq);
			});
	}
}
