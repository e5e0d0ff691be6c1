namespace Constants
{
	/// <summary>
	/// Resource folders the code builds paths from.
	/// </summary>
	public static class Path
	{
		public const string Effect_PATH = "Effects/";
	}
}
