/// <summary>
/// Builds one static array of sound path keys on the first call. Every GetSoundPaths call returns
/// that same array instance, so all callers share it.
/// </summary>
public class Poison_MandrakeSound 
{
    private static int[] _soundPaths = null;
    
    private static void SetSounds()
    {
        if (Poison_MandrakeSound._soundPaths == null)
        {
            Poison_MandrakeSound._soundPaths = new int[] { 
                451600,
				451601,
                451605,
				451606,
                452100,
				452101,
                455400
           };
        }
    }

    public static int[] GetSoundPaths()
    {
        Poison_MandrakeSound.SetSounds();
        return Poison_MandrakeSound._soundPaths;
    }
}
