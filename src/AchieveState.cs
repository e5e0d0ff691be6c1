/// <summary>
/// Achievement progress states; codes jump from 2 to 100, so Count is 111.
/// </summary>
public enum AchieveState : int
{
    Ready = 1,
    Progress = 2,
    GetReady = 100,
    Complete = 110,
    Count = 111,
}
