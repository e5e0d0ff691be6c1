/// <summary>
/// Benefit kinds numbered 0 to 17 without gaps; MAX, 18, equals the number of real members, so it
/// fits as an array length or loop bound.
/// </summary>
public enum BenefitType : int
{
    XP_BUFF = 0,
    GOLD_BUFF = 1,
    ITEM_DROP_BUFF = 2,
    ENCHANT_BUFF = 3,
    LIMIT_BUY_GOLD = 4,
    DUNGEON_SKIP_REFRESH = 5,
    DUNGEON_TICKET_REFRESH = 6,
    DUNGEON_SKIP_MAX = 7,
    USE_POTION = 8,
    STAMINA_CHARGE = 9,
    FREE_REVIVAL = 10,
    TODAY_SHOP_REFRESH_COUNT = 11,
    PVP_COUNT = 12,
    ASYNC_COUNT_REFRESH = 13,
    ASYNC_LIST_REFRESH = 14,
    INFINITE_COUNT_REFRESH = 15,
    BOSSRELAY_COUNT_REFRESH = 16,
    RAID_REVIVAL = 17,
    MAX = 18,
}
