/// <summary>
/// Spawn group of a monster summoned by a magic circle, passed as its unique code: 0, so the
/// object manager numbers the minion as it does any other monster.
/// </summary>
public enum GroupType
{
	Monster = 0,
}
