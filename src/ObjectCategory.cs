/// <summary>
/// Spawn category of a stage object spawned by a mode (the arena fire floor), passed as its unique
/// code: 0, so the object manager numbers it.
/// </summary>
public static class ObjectCategory
{
	public const int Object = 0;
}
