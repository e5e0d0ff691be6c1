/// <summary>
/// Achievement category codes; value 1 is unassigned and Count equals five.
/// </summary>
public enum AchieveCategoryType : int
{
    Daily = 0,
    AchieveNormal = 2,
    AchieveDunGeon = 3,
    AchieveItem = 4,
    Count = 5,
}
