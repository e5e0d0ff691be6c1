/*
 * Holds one matched party member's identity, class, two level values, weapon forge, VIP level and
 * HS value as a struct. The constructor fills every field and sets the has-value flag. Reset
 * clears only that flag, so a reset copy reads as empty to callers checking _IsHasValue while
 * keeping its old data, just as a default-constructed struct reads as empty with all-zero fields.
 */
using UnityEngine;

public struct PartyMatchedPlayerInfo
{
    private int _userSeq;
    private int _characterSeq;
    private string _name;
    private int _classCode;
    private int[] _levels;
    private int _weaponForge;
    private int _vip;
    private bool _isHasValue;
    private int _hs;

    public PartyMatchedPlayerInfo(int userSeq, int charSeq, string name, int classCode, int normalLevel, int paragonLevel, int weaponForge, int vipLevel, int HS)
    {
        _userSeq = userSeq;
        _characterSeq = charSeq;
        _name = name;
        _classCode = classCode;
        // Two slots indexed by LevelType, one for the normal level and one for the paragon level.
        // Being an array, it is shared by every copy of this struct rather than duplicated.
        _levels = new int[2];
        _levels[(int)LevelType.NORAML] = normalLevel;
        _levels[(int)LevelType.PARAGON] = paragonLevel;
        _weaponForge = weaponForge;
        _vip = vipLevel;
        _hs = HS;
        _isHasValue = true;
    }

    public int _UserSeq { get { return _userSeq; } }

    public int _CharacterSeq { get { return _characterSeq; } }

    public string _Name { get { return _name; } }

    public int _ClassCode { get { return _classCode; } }

    public int[] _Levels { get { return _levels; } }

    public int _WeaponForge { get { return _weaponForge; } }

    public int _Vip { get { return _vip; } }

    public bool _IsHasValue { get { return _isHasValue; } }

    public int _HS { get { return _hs; } }

    public void Reset()
    {
        // The other fields are left untouched, so only _IsHasValue tells an empty entry from a
        // filled one.
        _isHasValue = false;
    }
}
