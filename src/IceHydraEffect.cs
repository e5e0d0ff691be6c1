/*
 * Maps ice hydra effect names to numeric path keys in a static dictionary that is built on the
 * first call to either method and shared by all instances. GetEffectPathKey returns 0 for a name
 * that is not present, and IceHydra treats 0 as a cue to use the base lookup. GetEffectPaths
 * returns every key as an array.
 */
using Constants;
using UnityEngine;
using System.Collections.Generic;

public class IceHydraEffect : HydraBaseEffect
{
    public IceHydraEffect() : base()
    {
    }

    protected static Dictionary<string, int> _effectPathKeys = null;

    static void SetEffects()
    {
        // The null check means the entries are added only once. A second build would throw on the
        // duplicate Add calls.
        if (_effectPathKeys == null)
        {
            _effectPathKeys = new Dictionary<string, int>();

            _effectPathKeys.Add("skill01_boom", 568450);
            _effectPathKeys.Add("skill01_ball", 568451);
            _effectPathKeys.Add("skill01_linkhead", 568452);
            _effectPathKeys.Add("skill02", 568453);
            _effectPathKeys.Add("skill03_end", 568454);
            _effectPathKeys.Add("skill03_loop", 568455);
            _effectPathKeys.Add("skill03_start", 568456);
            _effectPathKeys.Add("roar", 568457);
            _effectPathKeys.Add("start", 568458);
            _effectPathKeys.Add("startsmoke", 568459);
        }
    }

    public static int[] GetEffectPaths()
    {
        SetEffects();
        return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
    }

    public static int GetEffectPathKey(string effectName)
    {
        SetEffects();
        return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
    }
}
