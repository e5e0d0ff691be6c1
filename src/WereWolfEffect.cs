/*
 * Maps effect names to effect table keys in two static tables, one for bosses and one for other
 * monsters. Each table is built on its first use and then kept. Both public methods call
 * SetEffects first, so either may be called first.
 */
using UnityEngine;
using System.Collections.Generic;

public class WereWolfEffect
{
	protected static Dictionary<string, int>		_effectPathKeysBoss = null;
	protected static Dictionary<string, int>		_effectPathKeys = null;

	//일반몬스터 효과 이름키와 이펙트 테이블 ID //중첩되지않는규칙으로 적용
	static void SetEffects(bool isBoss)
	{
		// A table is filled only while it is null, so each table is built at most once.
		if(isBoss)
		{
			if(_effectPathKeysBoss == null)
			{
				_effectPathKeysBoss = new Dictionary<string, int>();
				_effectPathKeysBoss.Add("1_start", 562302);
				_effectPathKeysBoss.Add("1_loop",  562301);
				_effectPathKeysBoss.Add("1_end",   562300);
				_effectPathKeysBoss.Add("1_lhand", 562400);
				_effectPathKeysBoss.Add("1_rhand", 562401);
				_effectPathKeysBoss.Add("2",       562303);
				_effectPathKeysBoss.Add("2_lhand", 562500);
				_effectPathKeysBoss.Add("2_rhand", 562501);
				_effectPathKeysBoss.Add("3",       562304);
				_effectPathKeysBoss.Add("atk04a",  562305);
				_effectPathKeysBoss.Add("atk04b",  562306);
				_effectPathKeysBoss.Add("atk04a_lhand",  562600);
				_effectPathKeysBoss.Add("atk04a_rhand",  562601);
				_effectPathKeysBoss.Add("atk04b_lhand",  562602);

				// Eye-effect entries are added through MonsterRootBase after the fixed entries.
				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3030);
			}
		}
		else
		{
			if(_effectPathKeys == null)
			{
				// This table has no "atk04a" or "atk04b" entries, so those names give 0 without
				// the boss flag.
				_effectPathKeys = new Dictionary<string, int>();
				_effectPathKeys.Add("1_start", 562202);
				_effectPathKeys.Add("1_loop",  562201);
				_effectPathKeys.Add("1_end",   562200);
				_effectPathKeys.Add("1_lhand", 562700);
				_effectPathKeys.Add("1_rhand", 562701);
				_effectPathKeys.Add("2",       562203);
				_effectPathKeys.Add("2_lhand", 562800);
				_effectPathKeys.Add("2_rhand", 562801);
				_effectPathKeys.Add("3",       562204);
				_effectPathKeys.Add("atk04a_lhand",  562900);
				_effectPathKeys.Add("atk04a_rhand",  562901);
				_effectPathKeys.Add("atk04b_lhand",  562902);

				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3030);
			}
		}
	}

	// 이 몬스터가 사용하는 이펙트 테이블 키값을 받아온다
	public static int[] GetEffectPaths(bool isBoss)
	{
		SetEffects(isBoss);
		// Returns every key in the chosen table, including the eye-effect entries.
		if(isBoss)
			return GenericHelper.DicToArray(_effectPathKeysBoss.Values); // _effectPathKeysBoss.Values.ToArray() 가 iphone 에서 뻑난다
		return GenericHelper.DicToArray(_effectPathKeys.Values);	// _effectPathKeys.Values.ToArray() 도 마찬가지로 iphone에서 뻑난다
	}

	// 이펙트 이름을 가지고 이펙트 테이블 키값을 받아온다
	public static int GetEffectPathKey(string effectName, bool boss = false)
	{
		SetEffects(boss);

		// A missing name returns 0, which the callers treat as not found and then use the base
		// class key.
		if(boss)
			return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
		return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}
}
