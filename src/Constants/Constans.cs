namespace Constants
{
	/// <summary>
	/// Splits a table code. Codes have nine digits: the table category (two), the second category
	/// (three) and the index in it (four), e.g. 610201005 is Stage, 020, 1005.
	/// </summary>
	public static class Constans
	{
		private const int CategoryDivisor = 10000000;
		private const int Category2Divisor = 10000;
		private const int Category2Count = 1000;

		public static CodeTableCategory GetCategory(int code)
		{
			return (CodeTableCategory)(code / CategoryDivisor);
		}

		public static int GetCategory2(int code)
		{
			return (code / Category2Divisor) % Category2Count;
		}

		public static int GetCategoryIndex(int code)
		{
			return code % Category2Divisor;
		}
	}
}
