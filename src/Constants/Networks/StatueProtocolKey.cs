namespace Constants.Networks
{
	/// <summary>
	/// The statue list of the best characters is keyed by class name, one entry per class below.
	/// </summary>
	public class StatueProtocolKey
	{
		public class Class
		{
			public const string knight = "knight";
			public const string archer = "archer";
			public const string wizard = "wizard";
			public const string hammerlin = "hammerlin";
			public const string assassin = "assassin";
		}

		public static readonly string[] StatueClasses =
		{
			Class.knight,
			Class.archer,
			Class.wizard,
			Class.hammerlin,
			Class.assassin,
		};
	}
}
