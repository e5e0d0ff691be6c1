namespace Constants
{
	/// <summary>
	/// Stage event kinds (an int from the event data).
	/// </summary>
	public enum eStageEventType
	{
		None,
		GoldUp,
		ExpUp,
		StaminaDegrease,
	}
}
