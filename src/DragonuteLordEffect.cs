/*
 * Holds two lazily built static tables that map effect names to path keys for the dragonute lord:
 * one for Elite (boss) instances and one for normal ones. Both tables hold the names "1", "2",
 * "3", "3_casting" and "4", plus the entries added by MonsterRootBase.AddEyeEffectPathkey.
 * GetEffectPathKey and GetEffectPaths each build the requested table on first use, then read from
 * it.
 */
using System.Collections.Generic;

/// <summary>
/// 드라곤 로드 몬스터 이펙트
/// </summary>
public class DragonuteLordEffect
{
	/// <summary>
	/// 이펙트 패스키 딕셔너리
	/// </summary>
	protected static Dictionary<string, int> _effectPathKeys = null;
	/// <summary>
	/// 이펙트 패스키 딕셔너리 보스
	/// </summary>
	protected static Dictionary<string, int> _effectPathKeysBoss = null;

	/// <summary>
	/// 이펙트 패스키 세팅
	/// </summary>
	private static void SetEffects(bool isBoss)
	{
        if (isBoss)
        {
            // Each table is built once, and only when first requested, so the other table stays
            // null until a call asks for it.
            if (_effectPathKeysBoss == null)
            {
                _effectPathKeysBoss = new Dictionary<string, int>();
                _effectPathKeysBoss.Add("1", 1100);
                _effectPathKeysBoss.Add("2", 1101);
                _effectPathKeysBoss.Add("3", 1102);
                _effectPathKeysBoss.Add("3_casting", 1103);
                _effectPathKeysBoss.Add("4", 1104);
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3044);
            }
        }
        else if (_effectPathKeys == null)
        {
            _effectPathKeys = new Dictionary<string, int>();
            _effectPathKeys.Add("1", 1105);
            _effectPathKeys.Add("2", 1106);
            _effectPathKeys.Add("3", 1107);
            _effectPathKeys.Add("3_casting", 1108);
            _effectPathKeys.Add("4", 1109);
            MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3044);
        }
    }
	/// <summary>
	/// 사용하는 이펙트 리스트
	/// </summary>
	public static int[] GetEffectPaths(bool isBoss)
	{
		SetEffects(isBoss);

        if (isBoss)
		    return GenericHelper.DicToArray(_effectPathKeysBoss.Values);
        else
            return GenericHelper.DicToArray(_effectPathKeys.Values);
    }

  	/// <summary>
	/// 이펙트 패스 키 얻기
	/// </summary>
    public static int GetEffectPathKey(string effectName, bool boss = false)
	{
		SetEffects(boss);
        if(boss)
        {
            // Returns 0 for an unknown name, which DragonuteLord.GetEffectPathKey treats as a
            // miss.
            return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
        }
        else
        {
            return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
        }
	}	
}
