/// <summary>
/// Creates its six sound path keys once and returns that same array to every caller, so any change
/// to it is shared.
/// </summary>
public class FairyMandrakeSound
{
    private static int[] _soundPaths = null;
    private static void SetSounds()
    {
        if (_soundPaths == null)
        {
            _soundPaths = new int[] { 451600, 451601, 451602, 451605, 451606, 455400 };
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
