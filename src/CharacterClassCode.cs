/// <summary>
/// Hero class codes (CharacterInfo._CharacterClassCode): CharacterClassN is 30000000N, as
/// GameInfo and UISkillBar use 300000001 to 300000005 for the five playable classes.
/// </summary>
public enum CharacterClassCode
{
	CharacterClass1 = 300000001,
	CharacterClass2 = 300000002,
	CharacterClass3 = 300000003,
	CharacterClass4 = 300000004,
	// No hero of this class is made by the code here; its number follows the pattern of the name.
	CharacterClass9 = 300000009,
}
