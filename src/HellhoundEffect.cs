/*
 * Lazily built static lookup from effect names to integer path keys, kept as two tables, one
 * normal and one boss. Each table is filled once on first use with a "tooth" entry plus the eye
 * entries MonsterRootBase adds, and both public methods build the requested table before reading
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// HellhoundEffect 커스텀 레이어 클래스
/// </summary>
public class HellhoundEffect
{
    /// <summary> 캐릭터 Effect path </summary>
    protected static Dictionary<string, int> _effectPathKeys = null;
    protected static Dictionary<string, int> _effectPathKeysBoss;
    
    /// <summary>
    /// [InitCharacterCommon] 캐릭터 Effect 초기화
    /// </summary>
    static void SetEffects(bool isBoss)
    {
        // Only the requested variant is built; the other table stays null until it is asked for.
        if (isBoss)
        {
            if (_effectPathKeysBoss == null)
            {
                _effectPathKeysBoss = new Dictionary<string, int>();
                _effectPathKeysBoss.Add("tooth", 556000);
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3013);
            }
        }
        else
        {
            if (_effectPathKeys == null)
            {
                _effectPathKeys = new Dictionary<string, int>();
                _effectPathKeys.Add("tooth", 555900);
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3013);
            }
        }        
    }

    /// <summary>
    /// [InitCharacterCommon] Effect path 리스트 얻기
    /// </summary>
    public static int[] GetEffectPaths(bool isBoss)
    {
        SetEffects(isBoss);

        if (isBoss)
            return GenericHelper.DicToArray<int>(_effectPathKeysBoss.Values);
        return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
    }


    /// <summary>
    /// 이펙트경로키를 구합니다.
    /// </summary>
    public static int GetEffectPathKey(string effectName, bool boss = false)
    {
        SetEffects(boss);
        if (boss)
        {
            return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
        }
        // A missing name yields 0, which Hellhound.GetEffectPathKey treats as a miss and forwards
        // to the base lookup.
        return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
    }
}
