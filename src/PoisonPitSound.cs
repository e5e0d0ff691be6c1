/// <summary>
/// Poison pit sound.
/// </summary>
public class PoisonPitSound
{
#region variables

	private static int[] _soundPaths = null;

#endregion variables

#region Utility

	private static void SetSounds()
	{
		if (_soundPaths == null)
		{
			// Built once on first call and the same array is returned each time.
			_soundPaths = new int[]{454408};
		}
	}

	/// <summary>
	/// The get sound paths.
	/// </summary>
	public static int[] GetSoundPaths()
	{
		SetSounds();
		return _soundPaths;
	}
#endregion // Utility
}
