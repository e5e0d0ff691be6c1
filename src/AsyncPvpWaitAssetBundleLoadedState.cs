/// <summary>
/// Both fighters exist; the scene's last loading step moves the match to Ready.
/// </summary>
public class AsyncPvpWaitAssetBundleLoadedState : AsyncPvpState
{
}
