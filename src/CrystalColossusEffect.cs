/*
 * Static lookup from colossus effect names to numeric effect keys, built on first use.
 * GetEffectPathKey returns 0 for an unknown name, and GetEffectPaths returns all keys as an array.
 */
using System.Collections.Generic;

public class CrystalColossusEffect : ElementalBaseEffect
{
    protected static Dictionary<string, int> _effectPathKeys = null;

    private static void SetEffects()
    {
        // The table is filled only while it is null, so repeated calls reuse it; every public
        // method calls this first.
        if (_effectPathKeys == null)
        {
            _effectPathKeys = new Dictionary<string, int>();

            _effectPathKeys.Add("die", 568481);
			_effectPathKeys.Add("roar", 568482);
			_effectPathKeys.Add("skill01", 568483);
			_effectPathKeys.Add("skill02", 568484);
			_effectPathKeys.Add("skill02_ground", 568485);
			_effectPathKeys.Add("skill02_indicator", 568486);
			_effectPathKeys.Add("skill03", 568487);
			_effectPathKeys.Add("skill03_link", 568488);
			_effectPathKeys.Add("skill03_soul", 568489);
			_effectPathKeys.Add("skill03_soul_ex", 568490);
			_effectPathKeys.Add("start", 568491);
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
