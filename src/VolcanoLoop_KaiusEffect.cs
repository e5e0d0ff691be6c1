/// <summary>
/// Keeps one shared array of effect path keys, built on the first GetEffectPaths call; every call
/// returns that same array instance.
/// </summary>
public class VolcanoLoop_KaiusEffect
{

    private static int[] _effectPaths = null;

    private static void SetEffects()
    {
        if (_effectPaths == null)
        {
            _effectPaths = new int[]
            {
                1350,
                1351,
                1352,
                1353,
                1357,
            };
        }
    }

    public static int[] GetEffectPaths()
    {
        SetEffects();
        return _effectPaths;
    }
}
