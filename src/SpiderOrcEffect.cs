/*
 * Static name-to-key table for spider orc effects, shared by all callers. Either public method
 * fills it on first use while it is empty. Because Add throws on a duplicate key, that empty-table
 * check is what stops a second fill. GetEffectPathKey returns 0 for unknown names, which
 * ObdeniaSpiderOrc treats as not found. GetEffectPaths returns every stored key as an array.
 */
using System.Collections.Generic;


public class SpiderOrcEffect
{
    protected static Dictionary<string, int> _effectPathKeys = new Dictionary<string, int>();
    
    private static void SetEffects(bool isBoss)
    {
        _effectPathKeys.Add("target_circle", 560901);
        _effectPathKeys.Add("stone_edge", 560902);
        _effectPathKeys.Add("stone_edge_foot", 560903);
        _effectPathKeys.Add("casting", 560904);
        _effectPathKeys.Add("rock_storm", 560905);
        _effectPathKeys.Add("swing", 560906);
        _effectPathKeys.Add("hookattackeffect", 560909);
        _effectPathKeys.Add("hookattacksmog", 560910);
        _effectPathKeys.Add("attackhand", 560900);
        _effectPathKeys.Add("attack5_hand", 560907);
        _effectPathKeys.Add("attack5_smog", 560908);
        _effectPathKeys.Add("intro", 560912);
        _effectPathKeys.Add("roar_link", 560911);
        _effectPathKeys.Add("fury_eff", 550403);

		// Eye effect keys are added to the same table after the named entries.
		MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3003);
    }

	public static int[] GetEffectPaths(bool isBoss)
	{
        if (_effectPathKeys.Count == 0)
        {
            SetEffects(isBoss);
        }
        return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
	}

	public static int GetEffectPathKey(string effectName, bool boss = false)
	{
        if (_effectPathKeys.Count == 0)
        {
            SetEffects(boss);
        }
        // For example, "intro" returns 560912 and an unlisted name returns 0.
        return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
    }

    
   
	
   
}
