/// <summary>
/// Builds one static array of sound keys on the first GetSoundPaths call. Every later call returns
/// that same array instance, so all callers share it.
/// </summary>
public class SpiderOrcSound
{
	private static int[] _soundPaths = null;

	private static void SetSounds()
    {
        // The null check keeps the array from being rebuilt once it exists.
        if (_soundPaths == null)
        {
            _soundPaths = new int[]
            {
                452400,
                452401,
                452403,
                452404,
                452405,
                452406,
                452409,
                452410,
                452411,
            };
        }
    }
	
	public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
   
}
