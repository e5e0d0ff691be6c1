/*
 * Two lazily built static tables map effect names to numeric path keys: one for boss and one for
 * normal. Each public method builds the requested table on its first call and then reads from it.
 * Unknown names give 0, which GreatSeedShooter treats as a signal to use its base lookup. The boss
 * table has one extra entry, "atk4_casting", that the normal table lacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class GreatSeedShooterEffect {
	protected static Dictionary<string, int> _effectPathKeysBoss;
	protected static Dictionary<string, int> _effectPathKeys = null;

	/// <summary>
	/// Each table is filled only while it is null, so later calls never Add a duplicate key.
	/// </summary>
	private static void SetEffects(bool isBoss) {
		if (isBoss) {
			if (_effectPathKeysBoss == null) {
				_effectPathKeysBoss = new Dictionary<string, int>();
				_effectPathKeysBoss.Add("start", 555407);
				_effectPathKeysBoss.Add("1_smoke", 555500);
				_effectPathKeysBoss.Add("bobble_start", 555402);
				_effectPathKeysBoss.Add("bobble", 555400);
				_effectPathKeysBoss.Add("bobble_hit", 555401);
				_effectPathKeysBoss.Add("2_smoke", 555501);
				_effectPathKeysBoss.Add("spit", 555502);
				_effectPathKeysBoss.Add("target", 555403);
				_effectPathKeysBoss.Add("atk3_start", 555404);
				_effectPathKeysBoss.Add("atk3_seed_drop", 555406);
				_effectPathKeysBoss.Add("atk3_seed_boom", 555405);
				// The normal table has no "atk4_casting", so a non-boss lookup of that name
				// returns 0.
				_effectPathKeysBoss.Add("atk4_casting", 555503);
			}
		} else if (_effectPathKeys == null) {
			_effectPathKeys = new Dictionary<string, int>();
			_effectPathKeys.Add("start", 555307);
			_effectPathKeys.Add("1_smoke", 555600);
			_effectPathKeys.Add("bobble_start", 555302);
			_effectPathKeys.Add("bobble", 555300);
			_effectPathKeys.Add("bobble_hit", 555301);
			_effectPathKeys.Add("2_smoke", 555601);
			_effectPathKeys.Add("spit", 555602);
			_effectPathKeys.Add("target", 555303);
			_effectPathKeys.Add("atk3_start", 555304);
			_effectPathKeys.Add("atk3_seed_drop", 555306);
			_effectPathKeys.Add("atk3_seed_boom", 555305);
		}
	}

	public static int[] GetEffectPaths(bool isBoss) {
		SetEffects(isBoss);
		if (isBoss)
			return GenericHelper.DicToArray<int>(_effectPathKeysBoss.Values);

		return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
	}

	/// <summary>
	/// For example, "bobble" gives 555400 with boss true, 555300 with the default false, and
	/// "atk4_casting" without boss gives 0.
	/// </summary>
	public static int GetEffectPathKey(string effectName, bool boss = false) {
		SetEffects(boss);
		if (boss)
			return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;

		return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}
}
