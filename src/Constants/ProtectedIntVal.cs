namespace Constants
{
	/// <summary>
	/// An int kept in memory masked with a per-instance key, so the plain number is not found by a
	/// memory scan. Read and write it through _Value.
	/// </summary>
	public class ProtectedIntVal
	{
		private int _key;
		private int _masked;

		public ProtectedIntVal()
		{
			_key = ProtectedValueKey.Next();
			_masked = _key;
		}

		public int _Value
		{
			get { return _masked ^ _key; }
			set { _masked = value ^ _key; }
		}
	}

	/// <summary>
	/// Hands out the masking keys of the protected value wrappers.
	/// </summary>
	internal static class ProtectedValueKey
	{
		private static readonly System.Random _random = new System.Random();

		public static int Next()
		{
			lock (_random)
			{
				return _random.Next(1, int.MaxValue);
			}
		}
	}
}
