/// <summary>
/// Lazily creates one shared array of effect path keys, holding the same key Tombstone uses as its
/// crash effect.
/// </summary>
public class TombstoneEffect
{
    private static int[] _effectPaths = null;

    private static void SetEffects()
    {
        if (null == _effectPaths)
        {
            _effectPaths = new int[]
            {
                567895
            };
        }
    }
    public static int[] GetEffectPaths()
    {
        SetEffects();
        return _effectPaths;
    }
}
