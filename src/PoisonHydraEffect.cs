/*
 * Maps poison hydra effect names to numeric path keys in a static dictionary that is built on the
 * first call to either method and shared by all instances. GetEffectPathKey returns 0 for a name
 * that is not present, and PoisonHydra treats 0 as a cue to use the base lookup. GetEffectPaths
 * returns every key as an array.
 */
using Constants;
using UnityEngine;
using System.Collections.Generic;

public class PoisonHydraEffect : HydraBaseEffect
{
    public PoisonHydraEffect() : base()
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

            _effectPathKeys.Add("skill01_boom", 568460);
            _effectPathKeys.Add("skill01_ball", 568462);
            _effectPathKeys.Add("skill01_linkhead", 568461);
            _effectPathKeys.Add("skill02", 568463);
            _effectPathKeys.Add("skill03_end", 568464);
            _effectPathKeys.Add("skill03_loop", 568465);
            _effectPathKeys.Add("skill03_start", 568466);
            _effectPathKeys.Add("roar", 568467);
            _effectPathKeys.Add("start", 568468);
            _effectPathKeys.Add("startsmoke", 568469);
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
