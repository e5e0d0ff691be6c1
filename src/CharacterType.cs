/// <summary>
/// Six character kinds numbered 0 to 5; Hero is 0 and so is the default.
/// </summary>
public enum CharacterType
{
	Hero,
	Mercenary,
	Puppet,
	P2PPuppet,
	FakePartyHero,
	AsyncPvpHero
}
