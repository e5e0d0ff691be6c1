/*
 * Holds a player character's state: identity, two level tracks, currencies wrapped in protected
 * values, stamina and per-mode tickets. Level and experience arrays are indexed by the integer
 * value of LevelType, and level numbers become data-table row codes by adding a fixed base per
 * type. OtherCharacterInfo is a summary of another player, with guild details set afterwards. Both
 * are structs whose fields include arrays and objects, so copies share those referenced values.
 */
using UnityEngine;
using System.Collections.Generic;

public struct CharacterInfo
{
    /// <summary>
    /// Only the first two elements of levels and exps are read, so each must have at least two or
    /// indexing throws.
    /// </summary>
    public CharacterInfo(int seq, int classCode, string name, int[] levels, int[] exps, int gs, int gold = 0, int heroCoin = 0)
    {
        _Sequence                           = seq;
        _Name                               = name;
        _CharacterClassCode                 = classCode;

        _Levels                             = new Constants.ProtectedIntVal[2];
        for (int i = 0; i < _Levels.Length; i++)
        {
            _Levels[i]                      = new Constants.ProtectedIntVal();
        }

        _Levels[0]._Value                   = levels[0];
        _Levels[1]._Value                   = levels[1];
        _Exps                               = new int[2];
        _Exps[0]                            = exps[0];
        _Exps[1]                            = exps[1];

        _Gs                                 = new Constants.ProtectedIntVal();        _Gs._Value = gs;
        _Gold                               = new Constants.ProtectedIntVal();        _Gold._Value = gold;
        _HeroCoin                           = new Constants.ProtectedIntVal();        _HeroCoin._Value = heroCoin;
        // Every currency and counter not passed as an argument starts at zero.
        _Powder                             = new Constants.ProtectedIntVal();        _Powder._Value = 0;
        _PremiumPowder                      = new Constants.ProtectedIntVal();        _PremiumPowder._Value = 0;
        _AsyncLeagueCoin                    = new Constants.ProtectedIntVal();        _AsyncLeagueCoin._Value = 0;
        _SyncCoin                           = new Constants.ProtectedIntVal();        _SyncCoin._Value = 0;
        _StealCoin                          = new Constants.ProtectedIntVal();        _StealCoin._Value = 0;
        _GuildCoin                          = new Constants.ProtectedIntVal();        _GuildCoin._Value = 0;
        _FriendCoin                         = new Constants.ProtectedIntVal();        _FriendCoin._Value = 0;
        _BuffCode = 0;
        
        _Daily_gold_buy_count               = new Constants.ProtectedIntVal();        _Daily_gold_buy_count._Value = 0;
        _RedTicket                          = new Constants.ProtectedIntVal();        _RedTicket._Value = 0;
        _Gacha_Count                        = new Constants.ProtectedIntVal();        _Gacha_Count._Value = 0;
        
        _InstantStageTicket                 = new InstantStageTicket();
        _Stamina                            = new StaminaInfo();
        // The ticket dictionary starts empty and fills per mode through SetParseTicketInfo.
        _ModeTickets                        = new Dictionary<ModeTicketInfo.TicketType, ModeTicketInfo>();
    }

    #region Fields

    public int _Sequence;
    public string _Name;
    public int _CharacterClassCode;
    public Constants.ProtectedIntVal _Gs;
    public Constants.ProtectedIntVal _Gold;
    public Constants.ProtectedIntVal _HeroCoin;
    public Constants.ProtectedIntVal _RedTicket;
    public Constants.ProtectedIntVal _Powder;
    public Constants.ProtectedIntVal _PremiumPowder;

    public Constants.ProtectedIntVal _AsyncLeagueCoin;
    public Constants.ProtectedIntVal _SyncCoin;
    public Constants.ProtectedIntVal _StealCoin;
    public Constants.ProtectedIntVal _GuildCoin;
    public Constants.ProtectedIntVal _FriendCoin;

    public Constants.ProtectedIntVal _Daily_gold_buy_count;
    public Constants.ProtectedIntVal _Gacha_Count;
    public int _BuffCode;
    public StaminaInfo _Stamina;
    public InstantStageTicket _InstantStageTicket;
    public Dictionary<ModeTicketInfo.TicketType, ModeTicketInfo> _ModeTickets;

    public int[] _Exps;
    public Constants.ProtectedIntVal[] _Levels;

    #endregion

    public static LeagueType GetLeagueType(int level)
    {
        // Reads the league from data-table row 310110000 plus the level, the same base
        // GetLevelCode uses for non-paragon levels. For example, level 35 reads row 310110035.
        int mode_league = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(310110000 + level, "mode_bossrelay_league");
        return (LeagueType)mode_league;
    }

    public LeagueType GetLeagueType()
    {
        // Always uses the level stored at index 0.
        return GetLeagueType(_Levels[0]._Value);
    }

    public int[] GetLevels()
    {
        // The result order is Normal then Paragon, each fetched through GetLevel.
        return new int[] { GetLevel(LevelType.Normal), GetLevel(LevelType.Paragon) };
    }

    public static int GetLevelCode(int level, LevelType type)
    {
        switch (type)
        {
            // Paragon levels use base 310210000, every other type 310110000; for example, paragon
            // level 3 gives 310210003.
            case LevelType.Paragon:         return 310210000 + level;
        }
        return 310110000 + level;
    }

    #region Send

    #region Stamina

    public void RecvStaminaInfo(Dictionary<string, object> receivedData)
    {
        // A null payload is ignored and leaves stamina unchanged.
        if (null == receivedData) return;
        _Stamina.SetParseData(receivedData);
    }

    public void SetStaminaInfo(int count, int remainChargeTime)
    {
        // This path always passes zero as the third argument.
        _Stamina.SetInfo(count, remainChargeTime, 0);
    }
    #endregion

    #endregion

    #region edit server data

    #region Ticket

    public void AppendStaminaCount(int count)
    {
        _Stamina.AppendStamina(count);
    }

    public void RefreshMaxStamina()
    {
        _Stamina.SetMaxStamina();
    }

    public void SetParseTicketInfo(ModeTicketInfo.TicketType modeType, Dictionary<string, object> ticketDic)
    {
        // Inserts a new ticket entry the first time a mode is seen and re-parses that entry
        // afterwards, so one object per mode persists.
        if (!_ModeTickets.ContainsKey(modeType))
        {
            _ModeTickets.Add(modeType, new ModeTicketInfo(ticketDic));
        }
        else
        {
            _ModeTickets[modeType].Parse(ticketDic);
        }
    }

    public void SetTicketCount(TicketInfo.TicketType type, int count)
    {
    }

    public void RefreshTicketMax()
    {
    }

    public void AddTicketTime()
    {
        if (_Stamina == null)
            return;

        // Stamina creation is only checked while a charge is in progress.
        if (_Stamina._IsProgress)
        {
            _Stamina.CheckCreateStamina();
        }
    }

    public bool IsEnableTicketCharge()
    {
        // Charging is possible when the fill count exceeds the current count. For example, fill 5
        // with current 3 returns true, and current 5 returns false.
        if (_Stamina != null && _Stamina._FillTicketCount > _Stamina._TicketCount)
        {
            return true;
        }
        return false;
    }

    #endregion

    #endregion

    #region others

    public int GetLevel(LevelType levelType)
    {
        // Casts the enum to an index, so only values 0 and 1 fit the two-element arrays.
        return _Levels[(int)levelType]._Value;
    }

    public int GetExp(LevelType levelType)
    {
        return _Exps[(int)levelType];
    }

    #endregion
}

public struct OtherCharacterInfo
{
    // LobbyCharaterInfo마다 그룹 정보를 가지고 있을 경우 나도 동일하게 보여져야하기에 별도의 Struct을 다시 정의한다.
    // 추후 강화석, 장비, 룬, 직업에 대한 펫 등의 기본 정보도 다 공유되어서 보여질 수 있게 된다면 Charater에 대한 구조로 변경하는 것이 좋을 거 같으나, Helper 등과 관련하여 변경이 쉽지 않을 수 있음.
    public OtherCharacterInfo(int seq, int classCode, string name, int[] levels, int gs)
        : this()
    {
        // The : this() chain zero-initialises every field first, which the struct constructor
        // needs before it can assign the auto-property _Levels.
        _characterSeq   = seq;
        _classCode      = classCode;
        _name           = name;
        _gs             = gs;

        // Copies the first two levels into a fresh array rather than keeping the caller's array.
        _Levels = new int[2];
        _Levels[0]      = levels[0];
        _Levels[1]      = levels[1];

        // guild props
        _guildName      = string.Empty;
        _guildIconCode  = 0;
    }

    #region Fields

    private int         _characterSeq;
    public int          _CharacterSeq       { get { return _characterSeq; } }
    private int         _classCode;
    public int          _ClassCode          { get { return _classCode; } }
    private string      _name;
    public string       _Name               { get { return _name; } }
    public int[]        _Levels             { get; private set; }
    private int         _gs;
    public int          _Gs                 { get { return _gs; } }
    private string      _guildName;
    public string       _GuildName          { get { return _guildName; } }
    private int         _guildIconCode;
    public int          _GuildIconCode      { get { return _guildIconCode; } }

    #endregion

    /// <summary>
    /// Guild details start as an empty name and zero icon; this is the only shown way to change
    /// them.
    /// </summary>
    public void         SetGuildInfo(string name, int iconCode)
    {
        _guildName                          = name;
        _guildIconCode                      = iconCode;
    }
}
