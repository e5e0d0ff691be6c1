/// <summary>
/// Holds a fixed list of sound path keys, built on the first GetSoundPaths call; every later call
/// returns that same shared array.
/// </summary>
public class KoboldHallebardierSound
{
    public KoboldHallebardierSound()
    {
    }

    private static int[] _soundPaths = null;

    private static void SetSounds()
    {
        if (_soundPaths == null)
        {
            _soundPaths = new int[] {
                451403,
                451406,
                451407,
                451300,
                451301,
                451302,
                455401,
             };
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
