/// <summary>
/// Supplies ten integer sound path keys from a static array that is built on the first
/// GetSoundPaths call and returned on every later call.
/// </summary>
public class FireHydraSound : HydraBaseSound
{
	static int[ ] _soundPaths = null;

	protected static void SetSounds()
	{
		if (_soundPaths == null)
		{
			_soundPaths = new int[10]{
				457600
				, 457601
				, 457602
				, 457603
				, 457604
				, 457605
				, 457606
				, 457607
				, 457608
				, 457619
			};
                    
		} // if( _soundPaths == null )
	}

	public static int[] GetSoundPaths()
	{
		SetSounds();
		return _soundPaths;
	}
}
