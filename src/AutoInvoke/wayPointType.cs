/*
 * Phases before and after giving or taking a buff, plus result kinds.
 */
namespace AutoInvoke
{
	public enum ProcessType
	{
		GiveBuff_Before = 0,
		GiveBuff_After,
		TakeBuff_Before,
		TakeBuff_After,

		None = 10000,
	}

	public enum ResultType
	{
		None,
		Defend,
	}
}
