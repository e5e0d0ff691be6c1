/// <summary>
/// Creates one array of sound path keys on first request and returns that same instance every time,
/// so changes to it are shared.
/// </summary>
public class GoldMandrakeSound
{
    private static int[] _soundPaths = null;
    private static void SetSounds()
    {
        if(_soundPaths == null)
        {
            _soundPaths = new int[] {451600, 451601, 451602, 451605, 451606, 455400};
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
