/// <summary>
/// Builds the purple worm's three sound keys on first use and returns that same array on every
/// call.
/// </summary>
public class PetPurpleWormSound
{
    private static int[] _soundPaths = null;

    // 총 사운드 사이즈를 알기위해서 String으로 가져온다.
    private static void SetSounds()
    {
        if (_soundPaths == null)
        {
            _soundPaths = new int[]
            {
                453400,
                453401,
                453402
            };
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();

        return _soundPaths;
    }
}
