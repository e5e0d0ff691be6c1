/// <summary>
/// Groups four float buff settings for time, reach, angle and scope; all are zero by default.
/// </summary>
public struct BuffResetValues
{
	public float _BuffTime;

	public float _BuffReach;

	public float _BuffAngle;

	public float _BuffScope;
}
