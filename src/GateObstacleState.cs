/// <summary>
/// Gate states: None is 0, then Opened, Openning, Closed and Closing are 1 to 4.
/// </summary>
public enum GateObstacleState
{
	None,
	Opened,
	Openning,
	Closed,
	Closing
}
