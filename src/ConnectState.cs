/// <summary>
/// Three connection states: NotConnet is 0 and the default, Connect 1, Inspect 2.
/// </summary>
public enum ConnectState
{
	NotConnet,
	Connect,
	Inspect
}
