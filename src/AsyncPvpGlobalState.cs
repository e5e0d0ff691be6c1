/// <summary>
/// Global state of the asynchronous PvP match: nothing runs beside the current state.
/// </summary>
public class AsyncPvpGlobalState : AsyncPvpState
{
}
