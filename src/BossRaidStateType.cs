/// <summary>
/// Boss raid flow states numbered 0 to 11, with None as the zero default.
/// </summary>
public enum BossRaidStateType : int
{
    None = 0,
    Init = 1,
    AssetBundleLoad = 2,
    Intro = 3,
    Ready = 4,
    Start = 5,
    Progress = 6,
    Death = 7,
    Fail = 8,
    Success = 9,
    Result = 10,
    End = 11,
}
