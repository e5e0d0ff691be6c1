/// <summary>
/// Holds the worm's sound path keys, building the static array on the first GetSoundPaths call and
/// returning that same array to every later caller.
/// </summary>
public class PurpleWormSound
{
    private static int[] _soundPaths = null;
    private static void SetSounds()
    {
        if ( _soundPaths == null ) {
            _soundPaths = new int[] {
				452213,
				452215,
				452214,
				452211,
				452212,
				452200,
				452201,
				452203,
				452204,
				452202,
				452207,
				452208,
				452206,
				452205,
				452209,
				452210
			};
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();

        return _soundPaths;
    }
}
