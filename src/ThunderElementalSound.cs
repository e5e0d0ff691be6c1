/// <summary>
/// Supplies eight integer sound path keys held in a static array that is built on the first
/// GetSoundPaths call and reused afterward.
/// </summary>
public class ThunderElementalSound : ElementalBaseSound
{
	static int[ ] _soundPaths = null;

	protected static void SetSounds()
	{
		if (_soundPaths == null)
		{
			_soundPaths = new int[8]{
				457513
				, 457514
				, 457515
				, 457516
				, 457517
				, 457518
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
