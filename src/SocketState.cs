/// <summary>
/// Socket states: NONE is 0 and the default, CONNECTING 1, CONNECTED 2, CLOSE 3.
/// </summary>
public enum SocketState
{
	NONE,
	CONNECTING,
	CONNECTED,
	CLOSE
}
