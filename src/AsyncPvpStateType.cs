/// <summary>
/// Asynchronous PvP flow states, 0 to 8, with None as the zero default.
/// </summary>
public enum AsyncPvpStateType : int
{
    None = 0,
    Init = 1,
    WaitAssetBundleLoaded = 2,
    Ready = 3,
    Start = 4,
    NextRoundThink = 5,
    NextRoundSetup = 6,
    Result = 7,
    End = 8,
}
