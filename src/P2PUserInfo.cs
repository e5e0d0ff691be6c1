/*
 * Holds one player's shared P2P data, set once by the constructor: character info, user sequence,
 * VIP level, equipped skill and pet code lists, and a seed. It also holds state set later: the
 * host ID (0 until SetHostID), a leave flag and a spawned flag.
 */
using UnityEngine;
using System.Collections.Generic;
using Nettention.Proud;

public class P2PUserInfo
{
    private CharacterInfo _charInfo;
    public CharacterInfo _CharInfo { get { return _charInfo; } }

    private int _userSeq;
    public int _UserSeq { get { return _userSeq; } }

    private int _vipLevel;
    public int _VipLevel { get { return _vipLevel; } }

    private List<int> _skillCodes;
    public List<int> _SkillCodes { get { return _skillCodes; } }

    private List<int> _petCodes;
    public List<int> _PetCodes { get { return _petCodes; } }
    
    private int _seed;
    public int _Seed { get { return _seed; } }

    private bool _leave;
    public bool _Leave { get { return _leave; } }
    public void Leave() { _leave = true; }

    private HostID _hostID;
    public HostID _HostID { get { return _hostID; } }
    public void SetHostID(HostID hostID) { _hostID = hostID; }

    private bool _spawned;
    public bool _Spawned { get { return _spawned; } }
    public void SetSpawned(bool isSpawned) { _spawned = isSpawned; }

    /// <summary>
    /// The parameterless constructor leaves every field at its default, with both lists null.
    /// </summary>
    public P2PUserInfo() { }
	public P2PUserInfo(CharacterInfo charInfo, int userSeq, int vipLevel, List<int> skillCodes, List<int> petCodes, int seed)
    {
        _charInfo = charInfo;
        _userSeq = userSeq;
		_vipLevel = vipLevel;
        // The lists are stored by reference, so later changes the caller makes to them show
        // through _SkillCodes and _PetCodes.
        _skillCodes = skillCodes;
        _petCodes = petCodes;
        _seed = seed;
        _leave = false;
        _hostID = 0;
        _spawned = false;
    }
}
