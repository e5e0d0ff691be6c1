using System;

/// <summary>
/// Constants of pets.
/// </summary>
public static class PetConstant
{
	/// <summary>
	/// Pet rank as PetInfo._petRank holds it; a rank above R counts as legend (the other result
	/// screens test the same "> 3").
	/// </summary>
	public enum PetRank
	{
		R = 3,
	}
}
