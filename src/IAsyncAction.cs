/// <summary>
/// Lets a caller read an action's current state and advance the action through HandleUpdate.
/// </summary>
public interface IAsyncAction
{
	AsyncActionState CurrentActionState { get; }

	void HandleUpdate();
}
