/// <summary>
/// Stage participants expose a unique ID and return a bool from handling sender events.
/// </summary>
public interface IStageCommander
{
	int GetUID();

	bool OnMessage(object sender, BaseEvent evt);
}
