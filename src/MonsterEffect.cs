/*
 * Holds static, lazily built key tables for the swordsman: one array of sound keys and two
 * name-to-effect-key dictionaries, one for the normal variant and one for the boss variant. Each
 * getter builds its table on first use and then returns that same shared instance to every caller.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

public class HobGoblin_SwordmanSound
{
    static int[] _soundPaths = null;

    static void SetSounds()
    {
		if (_soundPaths == null)
		{      
            _soundPaths = new int[] {};
			
            List<int> remains = new List<int>(new int[] {450804, 
                                                         450805,  
                                                         450800, 
                                                         450801, 
                                                         450807, 
                                                         450806, 
                                                         450802, 
                                                         455401});

            // After this assignment _soundPaths is non-null, so later calls skip building the
            // array.
            _soundPaths = remains.ToArray();
		}
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        // The static array itself is returned, so every caller shares one instance.
        return _soundPaths;
    }
}

public class HobGoblin_SwordmanEffect
{
	
	static protected Dictionary<string, int> _effectPathKeys = null;
	static protected Dictionary<string, int> _effectPathKeysBoss;
	
	static void SetEffects(bool isBoss)
	{
        // Only the requested table is built; the other stays null until it is asked for.
        if (isBoss)
        {
            if (_effectPathKeysBoss == null)
            {
                _effectPathKeysBoss = new Dictionary<string, int>();
                _effectPathKeysBoss.Add("atk01", 556600);
                _effectPathKeysBoss.Add("atk02_start", 556603);
                _effectPathKeysBoss.Add("atk02_loop", 556602);
                _effectPathKeysBoss.Add("atk02_end", 556601);
                _effectPathKeysBoss.Add("atk03", 556604);
                // Eye-effect entries are added to each table by MonsterRootBase with the same
                // argument.
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3038);
            }
        }
        else if (_effectPathKeys == null)
        {
            _effectPathKeys = new Dictionary<string, int>();
            _effectPathKeys.Add("atk01", 556500);
            _effectPathKeys.Add("atk02_start", 556503);
            _effectPathKeys.Add("atk02_loop", 556502);
            _effectPathKeys.Add("atk02_end", 556501);
            _effectPathKeys.Add("atk03", 556504);
			MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3038);
        }
	}

    public static int[] GetEffectPaths(bool isBoss)
	{
		SetEffects(isBoss);
        if (isBoss)
            return GenericHelper.DicToArray(_effectPathKeysBoss.Values);

		return GenericHelper.DicToArray(_effectPathKeys.Values);
	}

    public static int GetEffectPathKey(string effectName, bool boss = false)
    {
		SetEffects(boss);
        if (boss)
            return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;

		return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
    }
}
