/// <summary>
/// Builds the mode: round table, HUD, hero and camera; the manager runs the caller's callback
/// once the hero exists.
/// </summary>
public class ModeInfinityInitState : ModeInfinityState
{
	public override void Enter()
	{
		_Manager.InitInfinity(null);
	}
}
