/*
 * Maps harpy effect names to resource path keys, with separate tables for the normal and boss
 * versions. Each table is built on the first request for its version and reused afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// [Monster] 하피 - 이펙트
/// </summary>
public class HarpyEffect {
    protected static Dictionary<string, int> _effectPathKeysBoss;

    protected static Dictionary<string, int> _effectPathKeys = null;

	private static void SetEffects(bool isBoss)
	{
        if (isBoss)
        {
            // The null check makes each table fill only once; a second fill would throw, because
            // Dictionary.Add rejects duplicate keys.
            if (_effectPathKeysBoss == null)
            {
                _effectPathKeysBoss = new Dictionary<string, int>();

                _effectPathKeysBoss.Add("atk01", 555801);
                _effectPathKeysBoss.Add("atk02", 555802);
                _effectPathKeysBoss.Add("atk02_hit", 555803);

                _effectPathKeysBoss.Add("target_circle", 555800);

                _effectPathKeysBoss.Add("atk03", 555804);

                // Adds the shared eye-effect entries through the MonsterRootBase helper.
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3005);
            }
        }
        else if (_effectPathKeys == null)
        {
			_effectPathKeys = new Dictionary<string, int>();

			_effectPathKeys.Add("atk01", 555701);
			_effectPathKeys.Add("atk02", 555702);
			_effectPathKeys.Add("atk02_hit", 555703);

			_effectPathKeys.Add("target_circle", 555700);

			_effectPathKeys.Add("atk03", 555704);

			MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3005);
		}
	}

	public static int[] GetEffectPaths(bool isBoss)
	{
		SetEffects(isBoss);

        if (isBoss)
            return GenericHelper.DicToArray<int>(_effectPathKeysBoss.Values);
		return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
	}

	public static int GetEffectPathKey(string effectName, bool boss = false)
	{
		SetEffects(boss);

        // Unknown names return 0, which Harpy.GetEffectPathKey treats as a signal to use the base
        // lookup.
        if (boss)
            return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
        return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}
}
