/// <summary>
/// Waits for the dungeon's asset bundles; the scene's loading step moves on to Ready.
/// </summary>
public class ModeDailyDungeonWaitAssetBundle : ModeDailyDungeonStateBase
{
}
