namespace Constants
{
	/// <summary>
	/// Skill slots of an actor; the number is the slot index.
	/// </summary>
	public enum ActorSkillSlot
	{
		Skill0,
		Skill1,
		Skill2,
		Skill3,
		Skill4,
	}
}
