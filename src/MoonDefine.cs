/// <summary>
/// Definitions for the moon stages.
/// </summary>
public static class MoonDefine
{
	public enum StageCode
	{
		// The stage where a Drake and a MoonDrake fight together: MoonDrake.GetIdleAnimationName
		// checks this same code for its fury when no Drake_Elite remains.
		ML_4M0100M = 611060010,
	}
}
