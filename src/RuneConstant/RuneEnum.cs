/*
 * Rune enums: ranks, placement directions, compose positions and slot types, design compose
 * positions and types, drag-drop states, inventory kinds, moving targets, and open UI and state
 * kinds. Most lists start at 0 and end with a Count member one past their last real entry.
 */
namespace RuneConstant
{
    public enum RuneRank
    {
        /// <summary>
        /// Ranks start at 1, so 0 matches no rank; SSS is 7.
        /// </summary>
        D = 1,
        C,
        B,
        A,
        S,
        SS,
        SSS,
    }

    public enum RuneDirection
    {
        /// <summary>
        /// Directions also start at 1, so 0 matches no direction.
        /// </summary>
        Right = 1,
        LeftBottom,
        RightBottom,
        LeftLeftBottom,
    }

    public enum RuneComposeDirection
    {
        Top = 0,
        Left,
        Right,
        Bottom,
        Center,
        /// <summary>
        /// Count is 5, the number of compose positions listed before it.
        /// </summary>
        Count,
    }

    public enum RuneComposeSlotType
    {
        Plus = 0,
        Change,
        Random,
        /// <summary>
        /// None sits at 3, after the real slot types, so Count is 4.
        /// </summary>
        None,
        Count,
    }

    public enum RuneDesignComposeDirection
    {
        Top = 0,
        LowerLeft,
        LowerRight,
        Center,
        /// <summary>
        /// Design compose has four positions, Count 4, against five for plain compose.
        /// </summary>
        Count,
    }

    public enum RuneDesignType
    {
        DesignAdvancement = 0,
        DesignOption,
        DesignShape,
        Count,
    }

    public enum RuneDragDropState
    {
        SingleTargetActive = 0,
        SingleTargetDisable,
        AllActive,
        AllDisable,
        None,
    }

    public enum RuneInventoryType
    {
        Inventory = 0,
        EquipInventory,
        Count,
    }

    public enum RuneMovingType
    {
        ToEquip = 0,
        ToInventory,
        None,
    }

    public enum RuneOpenUIType
    {
        Equip = 0,
        Compose,
        DesignCompose,
        Count,
    }

    /// <summary>
    /// Same member names and values as RuneOpenUIType: Equip 0, Compose 1, DesignCompose 2, Count
    /// 3.
    /// </summary>
    public enum RuneStateType
    {
        Equip = 0,
        Compose,
        DesignCompose,
        Count,
    }

    public enum TapToggleType
    {
        Select = 0,
        UnSelect,
        Count,
    }
}
