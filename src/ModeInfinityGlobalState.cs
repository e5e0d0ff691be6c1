/// <summary>
/// Global state of the infinity mode: nothing runs beside the current state.
/// </summary>
public class ModeInfinityGlobalState : ModeInfinityState
{
}
