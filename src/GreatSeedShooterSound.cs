/// <summary>
/// Holds a fixed table of sound path keys. The table is built on the first GetSoundPaths call, and
/// every caller then gets the same static array.
/// </summary>
public class GreatSeedShooterSound
{
    public GreatSeedShooterSound()
    {}

    private static int[] _soundPaths;

    private static void SetSounds ()
    {
        if (_soundPaths == null)
        {
            _soundPaths = new int[]{
                452306,
                452303,
                452302,
                452300,
                452304,
                452301,
                455404,
            };
        }
    }

    public static int[] GetSoundPaths ()
    {
        SetSounds();
        return _soundPaths;
    }
}
