/*
 * Maps the purple worm's effect names to effect keys in a static table that is filled on the first
 * call to either getter. GetEffectPaths returns every key, and GetEffectPathKey returns one key or
 * 0.
 */
using System.Collections.Generic;

public class PetPurpleWormEffect
{
    protected static Dictionary<string, int> _effectPathKeys = new Dictionary<string, int>();

    // 총 효과 사이즈를 구하기 위해서, Effect이름을 String으로 가져온다.
    private static void SetEffects()
    {
        _effectPathKeys.Add("spawn", 564807);
        _effectPathKeys.Add("start_hole", 564803);
        _effectPathKeys.Add("swing", 564805);
        _effectPathKeys.Add("stone", 564802);
    }

    public static int[] GetEffectPaths()
    {
        // The Count check keeps SetEffects from running twice; a second run would throw on the
        // duplicate keys passed to Dictionary.Add.
        if (_effectPathKeys.Count == 0)
        {
            SetEffects();
        }
        return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
    }

    public static int GetEffectPathKey(string effectName)
    {
        if (_effectPathKeys.Count == 0)
        {
            SetEffects();
        }

        // 0 means "not this pet's effect", and PetPurpleWorm.GetEffectPathKey then falls back to
        // the base lookup.
        return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
    }
}
