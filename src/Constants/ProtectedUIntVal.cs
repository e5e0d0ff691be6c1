namespace Constants
{
	/// <summary>
	/// A uint kept in memory masked with a per-instance key (see ProtectedIntVal).
	/// </summary>
	public class ProtectedUIntVal
	{
		private uint _key;
		private uint _masked;

		public ProtectedUIntVal()
		{
			_key = (uint)ProtectedValueKey.Next();
			_masked = _key;
		}

		public uint _Value
		{
			get { return _masked ^ _key; }
			set { _masked = value ^ _key; }
		}
	}
}
