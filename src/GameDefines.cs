/*
 * Holds game-wide tuning numbers for stat curves, ranking scores, sync PvP rewards, monster fury,
 * auto skill use, defense, field limits and skill prices. Every field is filled by a field
 * initializer that calls getDataValueToFloat, so all values are read from OBTARIX.DataTable once,
 * in declaration order, when the singleton instance is constructed. The data table therefore has
 * to be loaded before the instance is first created; otherwise each value logs an error and
 * becomes 0, and later table changes are not picked up. Integer fields are converted either by
 * truncating casts or by Convert.ToInt32, which behave differently.
 */
using UnityEngine;
using System;

public class GameDefines : SingletonBase<GameDefines>
{
    #region 몬스터 및 플레이어 체력 계산 공식
    /// <summary>
    /// HP, MP, attack and defense each use a base value and a curve correction. Only HP and MP also
    /// have a per-level add value.
    /// </summary>
    public float hpValueHS  = getDataValueToFloat( 800508001 );
    public float hpLevelAddValueHS  = getDataValueToFloat( 800508002 );
    public float hpCurveCorrectionHS  = getDataValueToFloat( 800508003 );

    public float mpValueHS  = getDataValueToFloat(800508004);
    public float mpLevelAddValueHS  = getDataValueToFloat(800508005);
    public float mpCurveCorrectionHS  = getDataValueToFloat(800508006);

    public float atkValueHS  = getDataValueToFloat(800508007);
    public float atkCurveCorrectionHS  = getDataValueToFloat(800508008);

    public float defValueHS  = getDataValueToFloat(800508009);
    public float defCurveCorrectionHS  = getDataValueToFloat(800508010);
    #endregion

    #region 랭킹점수 계산 공식
    public float eloWinScoreCorrect = getDataValueToFloat(800304005);
    public float eloLoseScoreCorrect = getDataValueToFloat(800304006);
    public float eloWinScore = getDataValueToFloat(800305008);
    public float eloLoseScore = getDataValueToFloat(800305009);
    /// <summary>
    /// The (int) cast truncates toward zero: a stored 2.9 gives 2. A missing entry gives 0.
    /// </summary>
    public int eloPlayTotalCount = (int)getDataValueToFloat(800304003);
    public int eloBaseValue = (int)getDataValueToFloat(800304002);
    #endregion

    #region 동기화 게임 계산 공식

    /// <summary>
    /// The sync PvP fields truncate the same way, so fractional table values lose their fraction.
    /// </summary>
    public int basicSyncPVPCoinReward  = (int)getDataValueToFloat(800305001);
    public int levelSyncPVPCorrection  = (int)getDataValueToFloat(800305002);
    public int curveSyncPVPCorrection  = (int)getDataValueToFloat(800305003);
    public int syncPVPWinResultCorrection  = (int)getDataValueToFloat(800305004);
    public int syncPVPLoseResultCorrection  = (int)getDataValueToFloat(800305006);
    public int syncPVPDefaultResultCorrection  = (int)getDataValueToFloat(800305005);
    public int syncPVPBasicExp  = (int)getDataValueToFloat(800305010);
    public int syncPVPLevelCorrectionExp  = (int)getDataValueToFloat(800305011);
    public int syncPVPCurveCorrection  = (int)getDataValueToFloat(800305012);
    #endregion

    #region 몬스터 격노 공식
    /// <summary>
    /// Fury bonuses stay as floats, so fractional values are kept.
    /// </summary>
    public float monsterFuryAddAtk  = getDataValueToFloat(800120001);
    public float monsterFuryAddAttackSpeed  = getDataValueToFloat(800120002);
    public float monsterFuryAddMoveSpeed  = getDataValueToFloat(800120003);
    #endregion

    #region 해머린
    public float hammerlinFirstAttackPassTime = getDataValueToFloat(800104306);
    #endregion

    #region 플레이어 자동 스킬 공식
    /// <summary>
    /// Minimum and maximum are read separately, and nothing here checks that the minimum is not
    /// larger.
    /// </summary>
    public float commonSkillDelayTimeMin = getDataValueToFloat(800199101);
    public float commonSkillDealyTimeMax = getDataValueToFloat(800199102);

    public float invicibleTime = getDataValueToFloat(800109003);
 
    // 각 클래스별 보정치
    public float knightAutoUseAttackRate = getDataValueToFloat(800101305);
    /// <summary>
    /// Only knight, archer, wizard and hammerlin have per-class entries in these auto-skill and
    /// angle groups.
    /// </summary>
    public float archerAutoUseAttackRate = getDataValueToFloat(800102305);
    public float wizardAutoUseAttackRate = getDataValueToFloat(800103305);
    public float hammerlinAutoUseAttackRate = getDataValueToFloat(800104305);

    /// <summary>
    /// Each class has three values: a check interval, a base use-rate increase and an increase used
    /// when damaged.
    /// </summary>
    public float knightCheckTimeUsableSkill = getDataValueToFloat(800101301);
    public float knightAddUseSkillRate = getDataValueToFloat(800101302);
    public float knightAddUseSkillReateDamaged = getDataValueToFloat(800101303);

    public float archerCheckTimeUsableSkill = getDataValueToFloat(800102301);
    public float archerAddUseSkillRate = getDataValueToFloat(800102302);
    public float archerAddUseSkillReateDamaged = getDataValueToFloat(800102303);

    public float wizardCheckTimeUsableSkill = getDataValueToFloat(800103301);
    public float wizardAddUseSkillRate = getDataValueToFloat(800103302);
    public float wizardAddUseSkillReateDamaged = getDataValueToFloat(800103303);

    public float hammerlinCheckTimeUsableSkill = getDataValueToFloat(800104301);
    public float hammerlinAddUseSkillRate = getDataValueToFloat(800104302);
    public float hammerlinAddUseSkillReateDamaged = getDataValueToFloat(800104303);

    // 몬스터 타겐팅 각도 보정치
    public float knightAngleCorrect = getDataValueToFloat(800101201);
    /// <summary>
    /// Each class has a correction angle, a maximum length and a control value.
    /// </summary>
    public float knightAngleCorrectMaxLen = getDataValueToFloat(800101202);
    public float knightAngleCorrectControl = getDataValueToFloat(800101203);

    public float archerAngleCorrect = getDataValueToFloat(800102201);
    public float archerAngleCorrectMaxLen = getDataValueToFloat(800102202);
    public float archerAngleCorrectControl = getDataValueToFloat(800102203);
    
    public float wizardAngleCorrect = getDataValueToFloat(800103201);
    public float wizardAngleCorrectMaxLen = getDataValueToFloat(800103202);
    public float wizardAngleCorrectControl = getDataValueToFloat(800103203);

    public float hammerlinAngleCorrect = getDataValueToFloat(800104201);
    public float hammerlinAngleCorrectMaxLen = getDataValueToFloat(800104202);
    public float hammerlinAngleCorrectControl = getDataValueToFloat(800104203);
    #endregion

    /// <summary>
    /// Standalone values read the same way as the grouped ones.
    /// </summary>
    public float reserveTimeAutoUseHpMpPosion  = getDataValueToFloat(800192003);
    public float addRunSpeedRatio = getDataValueToFloat(800109008);
    public float runAtkHurdle = getDataValueToFloat(800110011);

    #region 방어율
    /// <summary>
    /// Monster and player sets each hold five values. The raid set holds four and has no attacker
    /// level correction.
    /// </summary>
    public float monsterStandardDefaultDefense = getDataValueToFloat(800100101);
    public float monsterStandardDefLevelUp = getDataValueToFloat(800100102);
    public float monsterAttackerLevelCorrect = getDataValueToFloat(800100103);
    public float monsterStandardDefUpCorrect = getDataValueToFloat(800100104);
    public float monsterMaxDamageDecreaseRatio = getDataValueToFloat(800100105);

    public float playerStandardDefaultDefense = getDataValueToFloat(800100106);
    public float playerStandardDefLevelUp = getDataValueToFloat(800100107);
    public float playerAttackerLevelCorrect = getDataValueToFloat(800100108);
    public float playerStandardDefUpCorrect = getDataValueToFloat(800100109);
    public float playerMaxDamageDecreaseRatio = getDataValueToFloat(800100110);

    public float raidStandardDefaultDefense = getDataValueToFloat(800100111);
    public float raidStandardDefLevelUp = getDataValueToFloat(800100112);
    public float raidStandardDefUpCorrect = getDataValueToFloat(800100114);
    public float raidMaxDamageDecreaseRatio = getDataValueToFloat(800100115);
    #endregion

    #region 필드 공통
    /// <summary>
    /// Stamina cap and combo lifetime are shared field settings.
    /// </summary>
    public float maxPlayerStamina = getDataValueToFloat(800401010);
    public float comboLifeTime = getDataValueToFloat(800109012);
    #endregion

    #region 스킬 가격 공식
    /// <summary>
    /// Base price, increment and curve offset for skill gold cost.
    /// </summary>
    public float skillBasicPriceGold = getDataValueToFloat(800207001);
    public float skillIncPriceGold = getDataValueToFloat(800207002);
    public float skillOffsetCurve = getDataValueToFloat(800207003);
    #endregion

    /// <summary>
    /// Convert.ToInt32 rounds to the nearest integer, with ties going to the even number: 2.5 gives
    /// 2 and 3.5 gives 4. The (int) casts above truncate instead.
    /// </summary>
    public int clientDataVer  = Convert.ToInt32(getDataValueToFloat(800900002));
    public int gemToGoldRate  = Convert.ToInt32(getDataValueToFloat(801000007));
    public int gradeGiftLvLimit  = Convert.ToInt32(getDataValueToFloat(801000008));
    public int DailyDungeonPopupShowTime = Convert.ToInt32( getDataValueToFloat( 800109017 ) );
    public int chatInterval = Convert.ToInt32(getDataValueToFloat(800401003));

    #region static function
    /// <summary>
    /// Static because C# field initializers cannot call instance methods, and every field above
    /// depends on it.
    /// </summary>
    public static float getDataValueToFloat(int code)
    {
        // Checks both the code and the "value" column. A missing entry logs its code and returns 0
        // so construction can continue, which makes a missing value indistinguishable from a
        // stored zero.
        if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(code, "value"))
        {            
            Debug.LogError("No Has table data at GameDefines Code : " + code);
            return 0f;
        }

        return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "value");       
    }
    #endregion
}
