namespace Constants
{
	/// <summary>
	/// The two active skill slots of a pet.
	/// </summary>
	public enum enumPetActiveSkillType
	{
		Active_1,
		Active_2,
	}
}
