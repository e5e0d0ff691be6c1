/// <summary>
/// Holds the seed shooter's sound path keys in a static array built on first use. The list includes
/// the damage sound key that ObdeniaSeedShooter returns.
/// </summary>
public class SeedShooterSound
{
	private static int[] _soundPaths = null;

	private static void SetSounds()
	{
		if(_soundPaths == null)
		{
			_soundPaths = new int[]
			{
				452300,
				452301,
				452302,
				452303,
				452304,
				452306,
				455404
			};
		}
	}
	
	public static int[] GetSoundPaths()
	{
		SetSounds ();
		return _soundPaths;
	}
}
