namespace UIConstants
{
	/// <summary>
	/// Steps above a GUI depth at which some result containers are created: with the bottom depth
	/// (0), the container's path key (ResourcePathManager: UI/Prefabs/Container/UIModeResultInfinity).
	/// </summary>
	public static class CreateContainerGUIDepth
	{
		public const int MODE_RESULT_INFINITY = 351138;
	}
}
