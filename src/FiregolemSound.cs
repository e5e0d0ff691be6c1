/// <summary>
/// Holds the fire golem's sound path list, created lazily as an empty array, so GetSoundPaths never
/// returns null.
/// </summary>
public class FiregolemSound
{
	public FiregolemSound()
	{
	}
	
	private static int[] _soundPaths = null;
	
	private static void SetSounds()
	{
		if (FiregolemSound._soundPaths == null)
		{
			FiregolemSound._soundPaths = new int[0];
		}
	}
	
	public static int[] GetSoundPaths()
	{
		FiregolemSound.SetSounds();
		return FiregolemSound._soundPaths;
	}
}
