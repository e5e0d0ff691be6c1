namespace Constants
{
	/// <summary>
	/// Path keys of the glowing-eye effect that hard-mode monsters wear
	/// (MonsterRootBase.AddEyeEffectPathkey).
	/// </summary>
	public static class EyeEffectPathIndex
	{
		public const int BlackOrcMinion = 3021;
	}
}
