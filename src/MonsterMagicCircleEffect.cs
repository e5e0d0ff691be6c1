/// <summary>
/// Lazily builds one shared three-entry array of effect keys, and every caller gets that same
/// instance.
/// </summary>
public class MonsterMagicCircleEffect
{
    private static int[] _effectPaths = null;

    private static void SetEffects()
    {
        if (_effectPaths == null)
        {
            _effectPaths = new int[] { 550150, 550151, 550152 };
        }
    }

    public static int[] GetEffectPaths()
    {
        SetEffects();
        return _effectPaths;
    }
}
