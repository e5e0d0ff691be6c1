/// <summary>
/// Numeric codes for each kind of player action or milestone an achievement can track, grouped into
/// bands: general actions from 1 to 68, normal-stage clears from 100 and paragon-stage clears from
/// 200. The numbering has holes, so Count (213) is one past the highest code rather than the number
/// of members, and converting an integer to this enum can yield values with no name.
/// </summary>
public enum AchieveCheckType : int
{
    Achieve_GameConnect = 1,
    Achieve_CreateCharacter = 2,
    Achieve_GoldRate = 3,
    Achieve_HsRate = 4,
    Achieve_LevelUp = 5,
    Achieve_TotalLv = 6,
    Achieve_ParagonLv = 7,
    Achieve_StageClear = 8,
    Achieve_PlayeStageParty = 9,
    Achieve_PlayDungeonDie = 10,
    Achieve_UsePosion = 11,
    Achieve_UseFurry = 12,
    Achieve_UseSummon = 13,
    Achieve_StageMissionCount = 14,
    Achieve_KillMonster = 15,
    Achieve_FindTreasureBox = 16,
    Achieve_LevelUpSkill = 17,
    Achieve_HaveSkillCount = 18,
    Achieve_EvolveSkill = 19,
    Achieve_ComposeRune = 20,
    Achieve_Acquirement_Rune = 21,
    Achieve_Acquirement_Summon = 22,
    Achieve_LevelUpSummon = 23,
    Achieve_EvolveSummon = 24,
    Achieve_EnhantSummon = 25,
    Achieve_FriendCount = 26,
    Achieve_FreeBoxOpen = 27,
    Achieve_VipGrade = 28,
    Achieve_Acquirement_Item = 29,
    Achieve_DecomposeItem = 30,
    Achieve_LevelUpItem = 31,
    Achieve_EvolveItem = 32,
    /// <summary>
    /// The five grade-specific item evolve codes run 33 to 37 in the listed order B, A, S, SS, SSS.
    /// </summary>
    Achieve_EvolveItem_Grade_B = 33,
    Achieve_EvolveItem_Grade_A = 34,
    Achieve_EvolveItem_Grade_S = 35,
    Achieve_EvolveItem_Grade_SS = 36,
    Achieve_EvolveItem_Grade_SSS = 37,
    Achieve_EnhantItem = 38,
    Achieve_ChangeItemOption = 39,
    Achieve_AsyncPvp_Play = 40,
    Achieve_AsyncPvp_Victory = 41,
    Achieve_SyncPvp_Play = 42,
    Achieve_SyncPvp_Victory = 43,
    Achieve_InfiniteBattle_play = 44,
    Achieve_Limit_InfiniteBattle_Round = 45,
    Achieve_BossRelayPlay = 46,
    Achieve_BossRelayMaxScore = 47,
    Achieve_BossRaidPlay = 48,
    Achieve_Fishing_Complete = 49,
    Achieve_DailyMissionPage1_Complete = 50,
    Achieve_DailyMissionPage2_Complete = 51,
    Achieve_DailyMissionAccumulateCompleteCount = 52,
    /// <summary>
    /// No member has code 53, nor any code from 57 to 59.
    /// </summary>
    Achieve_UseTrapCount = 54,
    Achieve_QuickMatchStage = 55,
    Achieve_UseStamina = 56,
    /// <summary>
    /// Enchant thresholds 5, 10, 15 and 20 map to the consecutive codes 60 to 63.
    /// </summary>
    Achieve_5EnchantItem = 60,
    Achieve_10EnchantItem = 61,
    Achieve_15EnchantItem = 62,
    Achieve_20EnchantItem = 63,
    Achieve_Acquirement_Item_Green = 64,
    Achieve_Acquirement_Item_Blue = 65,
    Achieve_Acquirement_Item_Purple = 66,
    Achieve_Acquirement_Item_Gold = 67,
    Achieve_Acquirement_Item_Red = 68,
    /// <summary>
    /// Code 100 is the overall normal-stage count; each numbered stage adds its number to 100, so
    /// stage 7 is 107.
    /// </summary>
    Achieve_Normal_Stage_ClearCount = 100,
    Achieve_Normal_1Stage_ClearCount = 101,
    Achieve_Normal_2Stage_ClearCount = 102,
    Achieve_Normal_3Stage_ClearCount = 103,
    Achieve_Normal_4Stage_ClearCount = 104,
    Achieve_Normal_5Stage_ClearCount = 105,
    Achieve_Normal_6Stage_ClearCount = 106,
    Achieve_Normal_7Stage_ClearCount = 107,
    Achieve_Normal_8Stage_ClearCount = 108,
    Achieve_Normal_9Stage_ClearCount = 109,
    Achieve_Normal_10Stage_ClearCount = 110,
    Achieve_Normal_11Stage_ClearCount = 111,
    Achieve_Normal_12Stage_ClearCount = 112,
    /// <summary>
    /// Paragon stages mirror the normal band shifted by 100, so paragon stage 7 is 207 and the
    /// overall paragon count is 200.
    /// </summary>
    Achieve_Paragon_Stage_ClearCount = 200,
    Achieve_Paragon_1Stage_ClearCount = 201,
    Achieve_Paragon_2Stage_ClearCount = 202,
    Achieve_Paragon_3Stage_ClearCount = 203,
    Achieve_Paragon_4Stage_ClearCount = 204,
    Achieve_Paragon_5Stage_ClearCount = 205,
    Achieve_Paragon_6Stage_ClearCount = 206,
    Achieve_Paragon_7Stage_ClearCount = 207,
    Achieve_Paragon_8Stage_ClearCount = 208,
    Achieve_Paragon_9Stage_ClearCount = 209,
    Achieve_Paragon_10Stage_ClearCount = 210,
    Achieve_Paragon_11Stage_ClearCount = 211,
    Achieve_Paragon_12Stage_ClearCount = 212,
    Count = 213,
}
