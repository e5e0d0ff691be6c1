/// <summary>
/// Keeps one shared array of sound path keys, created on the first GetSoundPaths call and returned
/// as the same instance afterwards.
/// </summary>
public class VolcanoLoop_KaiusSound
{
    private static int[] _soundPaths = null;

    private static void SetSounds()
    {
        if(_soundPaths == null)
        {
            _soundPaths = new int[]
            {
                454402,
                454403,
                457200,
                457201,
            };
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
