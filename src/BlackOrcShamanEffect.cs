/*
 * Holds the shaman's effect-name-to-key tables, one normal and one boss, each built lazily on
 * first request and extended with eye effect keys. Lookups return 0 for unknown names, which
 * callers treat as a miss.
 */
using System.Collections.Generic;

public class BlackOrcShamanEffect
{
	#region Variable
	protected static Dictionary<string, int> _effectPathKeys = null;				//!< 이펙트 파일 패스
	protected static Dictionary<string, int> _effectPathKeysBoss = null;		//!< 이펙트 파일 패스

	#endregion

	#region Method
	/// <summary>
	/// Each table is built once while its field is null; later calls with the same flag do nothing.
	/// </summary>
	private static void SetEffects(bool isBoss)
	{
		if (isBoss)
		{
			if (_effectPathKeysBoss == null)
			{
				_effectPathKeysBoss = new Dictionary<string, int>
				{
					{"1", 559300},
					{"2_casting_head", 559301},
					{"2_casting_weapon", 559400},
					{"2_bottom", 559302},
					{"ghost_ball", 559303},

					{"link_ghost_ball", 559401},
				};

				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3022);
			}
		}
		else
		{
			if (_effectPathKeys == null)
			{
				_effectPathKeys = new Dictionary<string, int>
				{
					{"1", 559200},
					{"2_casting_head", 559201},
					{"2_casting_weapon", 559500},
					{"2_bottom", 559202},
					{"ghost_ball", 559203},

					{"link_ghost_ball", 559501},
				};

				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3022);
			}
		}
	}

	/// <summary>
	/// Returns every key of the chosen table, eye keys included, as an array.
	/// </summary>
	public static int[] GetEffectPaths(bool isBoss)
	{
		SetEffects(isBoss);

		if (isBoss)
		{
			return GenericHelper.DicToArray<int>(_effectPathKeysBoss.Values);
		}
		return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
	}

	public static int GetEffectPathKey(string effectName, bool boss = false)
	{
		SetEffects(boss);

		if (boss)
		{
			// ContainsKey guards the indexer, which would throw on a missing name.
			return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
		}
		return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}

	#endregion
}
