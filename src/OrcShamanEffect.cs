/*
 * Holds two static effect-key tables for the shaman, normal and boss, and builds each one only on
 * the first request for that kind. Both tables carry the same effect names with different keys,
 * plus the eye effect keys added by MonsterRootBase.AddEyeEffectPathkey.
 */
using System.Collections.Generic;

using Random = UnityEngine.Random;

public class OrcShamanEffect
{
	public OrcShamanEffect() { }
	protected static Dictionary<string, int> _effectPathKeys = null;
	protected static Dictionary<string, int> _effectPathKeysBoss = null;
	/// <summary>
	/// Builds only the requested table and does nothing once that table exists.
	/// </summary>
	private static void SetEffects(bool isBoss)
	{
		if (isBoss)
		{
			if (_effectPathKeysBoss == null)
			{
				_effectPathKeysBoss = new Dictionary<string, int>();
				_effectPathKeysBoss.Add("1", 559300);
				_effectPathKeysBoss.Add("2_casting_head", 559301);
				_effectPathKeysBoss.Add("2_casting_weapon", 559400);
				_effectPathKeysBoss.Add("2_bottom", 559302);
				_effectPathKeysBoss.Add("ghost_ball", 559303);
				_effectPathKeysBoss.Add("link_ghost_ball", 559401);
				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3018);
			}
		}
		else if (_effectPathKeys == null)
		{
			_effectPathKeys = new Dictionary<string, int>();

			_effectPathKeys.Add("1", 559200);
			_effectPathKeys.Add("2_casting_head", 559201);
			_effectPathKeys.Add("2_casting_weapon", 559500);
			_effectPathKeys.Add("2_bottom", 559202);
			_effectPathKeys.Add("ghost_ball", 559203);

			_effectPathKeys.Add("link_ghost_ball", 559501);
			MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3018);
		}
	}
	/// <summary>
	/// Returns every key in the chosen table, building the table first if needed.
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
	/// <summary>
	/// Unknown names return 0, which callers such as OrcShaman.GetEffectPathKey treat as not found.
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
