/// <summary>
/// Lazily creates one shared two-key sound array; its first key equals Tombstone's damage sound
/// key.
/// </summary>
public class TombstoneSound
{
    private static int[] _soundPaths = null;

    private static void SetSounds()
    {
        if (null == _soundPaths)
        {
            //떨어지는 소리 + 충돌 소리
            _soundPaths = new int[]
            {
                454216,
                454215
            };
        }
    }
    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
