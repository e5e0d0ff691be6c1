namespace Constants
{
	/// <summary>
	/// Active skills of equipment sets; the skill table's skill_number holds the number.
	/// </summary>
	public enum SetItemActiveSkill
	{
		None,
		AreaSmash,
		AreaSuperSmash,
		Shield,
		Drain,
		Pegasus,
		ShockWave,
		Tornado,
		PurpleWorm,
		Lich,
	}
}
