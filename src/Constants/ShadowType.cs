namespace Constants
{
	/// <summary>
	/// Texture path keys of the shadows ShadowManager.CreateShadow draws: the round body shadow of
	/// a monster (4001, also its default), the small one of a projectile (4002), and the one of a
	/// collapsing body.
	/// </summary>
	public static class ShadowType
	{
		public const int Default = 4001;
		public const int Projectile = 4002;
		public const int Collapse = 4004;
	}
}
