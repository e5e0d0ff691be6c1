/// <summary>
/// Names of the navigation mesh layers, read by name through ToString (Player.InitNavMeshAgent).
/// </summary>
public enum Tag
{
	Default,
}
