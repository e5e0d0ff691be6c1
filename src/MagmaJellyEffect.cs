/*
 * Lazily builds two static tables that map effect names to keys for the magma jelly, one for boss
 * actors and one for normal actors. Each table is filled only on the first request for it.
 * GetEffectPathKey returns 0 for a name not in the chosen table, which callers read as not found.
 * GetEffectPaths returns all keys of one table.
 */
using System.Collections.Generic;

public class MagmaJellyEffect
{
    protected static Dictionary<string, int> _effectPathKeys = null;
	protected static Dictionary<string, int> _effectPathKeysBoss;
    
	/// <summary>
	/// Each table is built once and then reused, and AddEyeEffectPathkey adds to it after the named
	/// entries.
	/// </summary>
	static void SetEffects(bool isBoss)
    {
		if (isBoss)
		{
			if (_effectPathKeysBoss == null)
			{
				_effectPathKeysBoss = new Dictionary<string, int>();
				_effectPathKeysBoss.Add("1", 1225);
				_effectPathKeysBoss.Add("2", 1226);
				_effectPathKeysBoss.Add("2_exp", 1227);
				_effectPathKeysBoss.Add("3", 1228);
				_effectPathKeysBoss.Add("3_boom", 1229);
				_effectPathKeysBoss.Add("die", 1230);
				_effectPathKeysBoss.Add("3_continuetile", 1356);
				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3047);
			}
		}
		else
		{
			if (_effectPathKeys == null)
			{
				_effectPathKeys = new Dictionary<string, int>();
				_effectPathKeys.Add("1", 1231);
				_effectPathKeys.Add("2", 1232);
				_effectPathKeys.Add("2_exp", 1233);
				_effectPathKeys.Add("3", 1234);
				_effectPathKeys.Add("3_boom", 1235);
				_effectPathKeys.Add("die", 1236);
				_effectPathKeys.Add("3_continuetile", 1355);
				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3047);
			}
		}
    }
	
    public static int[] GetEffectPaths(bool isBoss)
    {
        SetEffects(isBoss);
		if( isBoss )
			return GenericHelper.DicToArray(_effectPathKeysBoss.Values);
        return GenericHelper.DicToArray(_effectPathKeys.Values);
    }
    //이펙트 패스키 얻기
    public static int GetEffectPathKey(string effectName, bool boss = false)
    {
        SetEffects(boss);

		// ContainsKey is checked before indexing, so a missing name yields 0 instead of a
		// KeyNotFoundException.
		if( boss )
			return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;	

		return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;			
    }
}
