/// <summary>
/// Supplies eight integer sound path keys from a static array that is created on the first
/// GetSoundPaths call and reused afterward.
/// </summary>
public class WindElementalSound : ElementalBaseSound
{
	static int[ ] _soundPaths = null;

	protected static void SetSounds()
	{
		if (_soundPaths == null)
		{
			_soundPaths = new int[8]{
				457501
				, 457502
				, 457503
				, 457510
				, 457511
				, 457512
				, 457519
				, 457520
			};
                    
		} // if( _soundPaths == null )
	}

	public static int[] GetSoundPaths()
	{
		SetSounds();
		return _soundPaths;
	}
}
