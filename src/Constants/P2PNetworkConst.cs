namespace Constants
{
	/// <summary>
	/// Ping thresholds (ms) of the network-quality icon: the icon frame is the index of the first
	/// threshold the ping does not exceed, or the array length when it exceeds them all.
	/// </summary>
	public static class P2PNetworkConst
	{
		public static readonly int[] _NetworkAnim = new int[] { 100, 250, 500 };
	}
}
