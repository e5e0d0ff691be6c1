using UnityEngine;
using System.Collections.Generic;
using Proud;
using Cs;
using OBTARIX;
using IFacebook;

/// <summary>
/// Gives static lookups from effect names to path keys, with separate boss and non-boss tables.
/// Each table is built on its first request and reused after that, and both tables use the same set
/// of names. MagmaLavaSound does the same for a fixed list of sound keys.
/// </summary>
public class MagmaLavaEffect
{
    protected static Dictionary<string, int> _effectPathKeysBoss;
    protected static Dictionary<string, int> _effectPathKeys = null;

    /// <summary>
    /// Builds only the table that is asked for, and only while it is still null. Later calls leave
    /// the existing dictionary as it is.
    /// </summary>
    static void SetEffects(bool isBoss)
    {
        if (isBoss)
        {
            if (null == _effectPathKeysBoss)
            {
                _effectPathKeysBoss = new Dictionary<string, int>();
                _effectPathKeysBoss.Add("start", 1261);
                _effectPathKeysBoss.Add("start_step2", 1260);
                _effectPathKeysBoss.Add("roar", 1258);
                _effectPathKeysBoss.Add("idle", 1259);
                _effectPathKeysBoss.Add("1_start", 1237);
                _effectPathKeysBoss.Add("2", 1239);
                _effectPathKeysBoss.Add("3_start", 1242);
                _effectPathKeysBoss.Add("3_end", 1240);
                _effectPathKeysBoss.Add("3_hole", 1241);
                _effectPathKeysBoss.Add("4_start", 1247);
                _effectPathKeysBoss.Add("4_loop", 1243);
                _effectPathKeysBoss.Add("4_rain", 1244);
                _effectPathKeysBoss.Add("hole_stone", 1257);
                _effectPathKeysBoss.Add("tempcircle", 1248);
                _effectPathKeysBoss.Add("5_launch", 1252);
                _effectPathKeysBoss.Add("5_start", 1251);
                _effectPathKeysBoss.Add("5_continuetile", 1250);
                _effectPathKeysBoss.Add("die", 1256);
            }
        }
        else
        {
            if (null == _effectPathKeys)
            {
                _effectPathKeys = new Dictionary<string, int>();
                _effectPathKeys.Add("start", 1288);
                _effectPathKeys.Add("start_step2", 1287);
                _effectPathKeys.Add("roar", 1285);
                _effectPathKeys.Add("idle", 1286);
                _effectPathKeys.Add("1_start", 1264);
                _effectPathKeys.Add("2", 1266);
                _effectPathKeys.Add("3_start", 1269);
                _effectPathKeys.Add("3_end", 1267);
                _effectPathKeys.Add("3_hole", 1268);
                _effectPathKeys.Add("4_start", 1274);
                _effectPathKeys.Add("4_loop", 1270);
                _effectPathKeys.Add("4_rain", 1271);
                _effectPathKeys.Add("hole_stone", 1284);
                _effectPathKeys.Add("tempcircle", 1275);
                _effectPathKeys.Add("5_launch", 1279);
                _effectPathKeys.Add("5_start", 1278);
                _effectPathKeys.Add("5_continuetile", 1277);
                _effectPathKeys.Add("die", 1283);
            }
        }
    }

    /// <summary>
    /// Returns every key in the selected table as an array and builds the table first if needed.
    /// </summary>
    public static int[] GetEffectPaths(bool isBoss)
    {
        SetEffects(isBoss);
        if (isBoss)
            return GenericHelper.DicToArray<int>(_effectPathKeysBoss.Values);
        return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
    }

    /// <summary>
    /// Unknown names return 0 rather than throwing. Callers such as
    /// ObdeniaMagmaJelly.GetEffectPathKey treat any value of 0 or below as "not found" and use
    /// their own fallback.
    /// </summary>
    public static int GetEffectPathKey(string effectName, bool boss = false)
    {
        SetEffects(boss);
        if (boss)
        {
            return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
        }
        return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
    }
}

/// <summary>
/// Lazily built list of sound path keys.
/// </summary>
public class MagmaLavaSound
{
    static int[] _soundPaths = null;

    static void SetSounds()
    {
        if (null == _soundPaths)
        {
            _soundPaths = new int[]
            {
                455402,
                457300,
                457301,
                457302,
                457303,
                457304,
                457305,
                457306,
                457307,
                457308,
                457309,
                457310,
                457311,
                457312,
                457313
            };
        }
    }

    /// <summary>
    /// Returns the same array instance on every call, so any change a caller makes to it is seen by
    /// all later callers.
    /// </summary>
    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
