/*
 * Tactic condition enums: the target a condition checks, the condition kinds for self, allies,
 * enemies, the previous target and aggro rank, how a target is picked, and how a value compares.
 * Each target kind in TargetType has its own list of condition kinds.
 */
namespace Tactic
{
    public enum TargetType
    {
        Self = 0,
        Ally,
        Enemy,
        PreviousTarget,
        AggroRank,
    }
    /// <summary>
    /// Self conditions have no None member, so Always is 0, while the ally and enemy lists put None
    /// at 0 and Always at 1.
    /// </summary>
    public enum SelfTermsKind
    {
        Always = 0,
        Health,
        Mana,
        State,
    }

    public enum AllysTermsKind
    {
        None = 0,
        Always,
        Health,
        Mana,
        State,
        Distance,
        AllyCount,
        ClassGrade,	//군중관리
        MinionCount,
    }

    public enum EnemysTermsKind
    {
        None = 0,
        Always,
        Health,
        Mana,
        State,
        Distance,
        EnemyCount,
        ClassGrade,	//군중관리
        /// <summary>
        /// Angle appears only among enemy conditions.
        /// </summary>
        Angle
    }

    /// <summary>
    /// Each previous-target condition names whether that target is an ally or an enemy.
    /// </summary>
    public enum PreviousTargetTermsKind
    {
        None = 0,
        Ally_Health,
        Enemy_Health,
        Ally_Mana,
        Enemy_Mana,
        Ally_State,
        Enemy_State,
        Ally_Distance,
        Enemy_Distance,
    };

    public enum AggroRankTermsKind
    {
        /// <summary>
        /// The only aggro rank condition is a selection by rank.
        /// </summary>
        SelectByRank = 0
    };

    public enum SettingTargetType
    {
        Near,
        Far,
        AggroRankLow,
        AggroRankHigh,
    };

    /// <summary>
    /// None is 0; Different is 4.
    /// </summary>
    public enum TermsState
    {
        None = 0,
        Higher,
        Equal,
        Lower,
        Different
    };

}
