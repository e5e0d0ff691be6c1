/// <summary>
/// Holds a lazily created static list of seven wizard sound path keys.
/// </summary>
public class GoblinWizardSound
{
	public GoblinWizardSound()
	{
		
	}
	
	static int[] _soundPaths = null;
	static void SetSounds()
	{
		if (null == _soundPaths)
		{
			// The last key equals the value returned by GetDamageSoundPathKey.
			_soundPaths = new int[7]{
				450802,
				450804,
				450805,
				450900,
				450901,
				450902,
				455401};
		}
	}
	
	public static int[] GetSoundPaths()
	{
		SetSounds();
		
		return _soundPaths;
	}
}
