/*
 * Holds lazily built tables of integer resource keys for the skeleton archer: a fixed list of
 * sound keys and two name-to-key effect tables, one used when a boss lookup is asked for and one
 * otherwise. Each public getter first calls its private setter, which fills the static field only
 * while it is still null. Tables are therefore built once on first use and shared by every caller
 * afterwards. Effect lookups return 0 for unknown names, and callers treat 0 as not found.
 */
using System.Collections.Generic;

public class SkeletonArcherSound
{
    /// <summary>
    /// Null until the first GetSoundPaths call; the list includes 455405, the same key
    /// SkeletonArcher.GetDamageSoundPathKey returns.
    /// </summary>
    private static int[] _soundPaths = null;
    private static void SetSounds()
    {
        if(_soundPaths == null)
	    {
	        _soundPaths = new int[]
            {
                455002, 455004, 455005, 455008, 455100, 455101, 455102, 455405
            };
	    }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}

public class SkeletonArcherEffect
{
    /// <summary>
    /// The boss table holds eight fixed names and this one seven; only the boss table has
    /// atk01_link_effect.
    /// </summary>
    protected static Dictionary<string, int> _effectPathKeys = null;
    protected static Dictionary<string, int> _effectPathKeysBoss;

    private static void SetEffects(bool isBoss)
    {
        if (isBoss)
        {
            if (_effectPathKeysBoss == null)
            {
                _effectPathKeysBoss = new Dictionary<string, int>();

                _effectPathKeysBoss.Add("arrow", 560600);
                _effectPathKeysBoss.Add("atk01_effect", 560601);
                _effectPathKeysBoss.Add("atk02_effect", 560603);
                _effectPathKeysBoss.Add("atk02_arrow_tail", 560605);

                _effectPathKeysBoss.Add("atk03", 560604);
                _effectPathKeysBoss.Add("start", 560606);
                _effectPathKeysBoss.Add("atk01_link_effect", 560607);
                _effectPathKeysBoss.Add("atk02_link_effect", 560608);

                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3035);
            }
        }
        else
        {
            if (_effectPathKeys == null)
            {
                _effectPathKeys = new Dictionary<string, int>();

                _effectPathKeys.Add("arrow", 560500);
                _effectPathKeys.Add("atk01_effect", 560501);
                _effectPathKeys.Add("atk02_effect", 560503);
                _effectPathKeys.Add("atk02_arrow_tail", 560505);

                _effectPathKeys.Add("atk03", 560504);
                _effectPathKeys.Add("start", 560506);
                _effectPathKeys.Add("atk02_link_effect", 560507);

                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3035);
            }
        }
    }

    public static int[] GetEffectPaths(bool isBoss)
    {
        SetEffects(isBoss);
        if (isBoss)
        {
            return GenericHelper.DicToArray(_effectPathKeysBoss.Values);
        }
        else
        {
            return GenericHelper.DicToArray(_effectPathKeys.Values);
        }
    }

    public static int GetEffectPathKey(string effectName, bool boss = false)
    {
        SetEffects(boss);
        if (boss)
        {
            return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
        }
        else
        {
            // Missing names give 0; for example atk01_link_effect yields 560607 with boss true but
            // 0 here.
            return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
        }
    }
}
