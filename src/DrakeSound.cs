/// <summary>
/// Keeps a fixed list of thirteen sound path keys. The list is built on the first GetSoundPaths
/// call, and every later call returns that same array instance.
/// </summary>
public class DrakeSound 
{
	
	
	public DrakeSound ()
	{
		
	}
	
	private static int[] _soundPaths = null;
	
	private static void SetSounds()
	{
		if(_soundPaths == null)
		{
			_soundPaths = new int[]{ 
				450500,
				450501,
				450502,
				450503,
				450504,
				450505,
				450506,
				450507,
				450509,
				450510,
				450511,
				450512,
				455403,
			};
		}
	}
	
	public static int[] GetSoundPaths()
	{
		SetSounds ();
		
		// Callers share this array, so writing into it changes the keys for every later caller.
		return _soundPaths;
	}
}
