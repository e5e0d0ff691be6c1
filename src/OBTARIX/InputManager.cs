namespace OBTARIX
{
	/// <summary>
	/// Codes of the player's input actions. InputController sends an InputActionEvnet with code 1
	/// for the attack button; codes above 1 are skill codes.
	/// </summary>
	public static class InputManager
	{
		public static class Code
		{
			public enum ActionControlCode
			{
				None = 0,
				Attack_1 = 1,
			}
		}
	}
}
