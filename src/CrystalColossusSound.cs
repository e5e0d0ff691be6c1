/// <summary>
/// Sound table for this colossus that holds no sounds; GetSoundPaths returns an empty array,
/// created on first call and cached.
/// </summary>
public class CrystalColossusSound : ElementalBaseSound
{
    private static int[] _soundPaths = null;

    private static void SetSounds()
    {
        if (_soundPaths == null)
        {
            // 사운드 사용하지 않음.
            _soundPaths = new int[0];
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();

        return _soundPaths;
    }
}
