namespace UIConstants
{
	/// <summary>
	/// Steps above a GUI depth at which some result containers are created.
	/// </summary>
	public static class CreateContainerGUIDepth
	{
		public const int MODE_RESULT_INFINITY = 1;
	}
}
