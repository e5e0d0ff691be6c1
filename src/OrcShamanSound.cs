/// <summary>
/// Lazily builds a static list of eight sound keys, including the shaman's damage sound, and
/// returns that same array on every call.
/// </summary>
public class OrcShamanSound
{
	public OrcShamanSound() { }
	private static int[] _soundPaths = null;
	private static void SetSounds()
	{
		if (_soundPaths == null)
		{
			_soundPaths = new int[]
			{
				451904,
				451905,
				451907,
				451908,
				452000,
				452001,
				452002,
				455402,
			};
		}
	}
	public static int[] GetSoundPaths()
	{
		SetSounds();
		return _soundPaths;
	}
}
