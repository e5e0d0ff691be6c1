/// <summary>
/// Lazily builds one shared seven-key Imp sound array. Every call returns the same instance, and
/// its first key equals Imp.GetDamageSoundPathKey.
/// </summary>
public class ImpSound
{
    private static int[] _soundPaths = null;
    private static void SetSounds()
    {
        if (_soundPaths == null)
            _soundPaths = new int[7] { 455400, //피격 0
                                       456300, 456301, 456302, 456303, 456304, 456305, //공격
                                     }; 
           
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }

}
