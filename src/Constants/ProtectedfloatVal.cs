namespace Constants
{
	/// <summary>
	/// A float kept in memory as its bits masked with a per-instance key (see ProtectedIntVal).
	/// </summary>
	public class ProtectedfloatVal
	{
		private int _key;
		private int _masked;

		public ProtectedfloatVal()
		{
			_key = ProtectedValueKey.Next();
			_Value = 0f;
		}

		public float _Value
		{
			get { return System.BitConverter.ToSingle(System.BitConverter.GetBytes(_masked ^ _key), 0); }
			set { _masked = System.BitConverter.ToInt32(System.BitConverter.GetBytes(value), 0) ^ _key; }
		}
	}
}
