namespace Constants
{
	/// <summary>
	/// Skill numbers of an actor's skill slots, as GetSkillAnimationName(int) takes them.
	/// </summary>
	public static class ActorSkillSlot
	{
		public const int Skill1 = 1;
		public const int Skill2 = 2;
		public const int Skill3 = 3;
		public const int Skill4 = 4;
	}
}
