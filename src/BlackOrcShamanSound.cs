/// <summary>
/// Lazily builds one shared array of the shaman's sound keys, ending with its damage sound key, and
/// returns it.
/// </summary>
public class BlackOrcShamanSound
{
	#region Variable
	private static int[] _soundPaths = null;
	#endregion

	#region Method

	private static void SetSounds()
	{
		if (_soundPaths == null)
		{
			_soundPaths = new int[]{ 451907, 451908, 451905, 451904, 452000, BlackOrcShaman.GetDamageSoundPathKey(), };
		}
	}

	public static int[] GetSoundPaths()
	{
		SetSounds();

		return _soundPaths;
	}

	#endregion
}
