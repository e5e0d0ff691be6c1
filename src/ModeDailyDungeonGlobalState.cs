/// <summary>
/// Global state of the daily dungeon: nothing runs beside the current state.
/// </summary>
public class ModeDailyDungeonGlobalState : ModeDailyDungeonStateBase
{
}
