/*
 * Maps effect names to numeric effect path keys for the fire golem, with one table for normal and
 * one for boss variants. Both tables are static and built lazily on the first request for their
 * variant, so all instances share them. GetEffectPathKey answers single lookups and GetEffectPaths
 * returns every key of a variant.
 */
using System.Collections.Generic;

public class FiregolemEffect
{
	public FiregolemEffect()
	{
	}
	
	/// <summary>
	/// Normal and boss tables use the same effect names with different keys; each stays null until
	/// first requested.
	/// </summary>
	protected static Dictionary<string, int> _effectPathKeys;
	protected static Dictionary<string, int> _effectPathKeysBoss;
	
	private static void SetEffects(bool isBoss)
	{
		// Each branch builds its table only while it is still null, so later calls reuse the
		// filled dictionary and Add never meets a name twice.
		if (!isBoss)
		{
			if (FiregolemEffect._effectPathKeys == null)
			{
				FiregolemEffect._effectPathKeys = new Dictionary<string, int>();
				FiregolemEffect._effectPathKeys.Add("start", 552707);
				FiregolemEffect._effectPathKeys.Add("start_link_l", 553400);
				FiregolemEffect._effectPathKeys.Add("start_link_r", 553401);
				FiregolemEffect._effectPathKeys.Add("atk_idle_link_l_1", 553200);
				FiregolemEffect._effectPathKeys.Add("atk_idle_link_l_2", 553201);
				FiregolemEffect._effectPathKeys.Add("atk_idle_link_r_1", 553202);
				FiregolemEffect._effectPathKeys.Add("atk_idle_link_r_2", 553203);
				FiregolemEffect._effectPathKeys.Add("die_link", 553301);
				FiregolemEffect._effectPathKeys.Add("die_link_l", 553300);
				FiregolemEffect._effectPathKeys.Add("die_link_r", 553302);
				FiregolemEffect._effectPathKeys.Add("attack_01", 552700);
				FiregolemEffect._effectPathKeys.Add("attack_02_start", 552703);
				FiregolemEffect._effectPathKeys.Add("attack_02_loop", 552702);
				FiregolemEffect._effectPathKeys.Add("attack_02_end", 552701);
				FiregolemEffect._effectPathKeys.Add("attack_03", 552704);
				FiregolemEffect._effectPathKeys.Add("attack_04_loop", 552706);
				FiregolemEffect._effectPathKeys.Add("attack_04_end", 552705);
				// The table is handed to the shared eye-effect helper with 3032 once the golem's
				// own entries are in.
				MonsterRootBase.AddEyeEffectPathkey(FiregolemEffect._effectPathKeys, 3032);
			}
		}
		else if (FiregolemEffect._effectPathKeysBoss == null)
		{
			FiregolemEffect._effectPathKeysBoss = new Dictionary<string, int>();
			FiregolemEffect._effectPathKeysBoss.Add("start", 552807);
			FiregolemEffect._effectPathKeysBoss.Add("start_link_l", 553100);
			FiregolemEffect._effectPathKeysBoss.Add("start_link_r", 553101);
			FiregolemEffect._effectPathKeysBoss.Add("atk_idle_link_l_1", 552900);
			FiregolemEffect._effectPathKeysBoss.Add("atk_idle_link_l_2", 552901);
			FiregolemEffect._effectPathKeysBoss.Add("atk_idle_link_r_1", 552902);
			FiregolemEffect._effectPathKeysBoss.Add("atk_idle_link_r_2", 552903);
			FiregolemEffect._effectPathKeysBoss.Add("die_link", 553001);
			FiregolemEffect._effectPathKeysBoss.Add("die_link_l", 553000);
			FiregolemEffect._effectPathKeysBoss.Add("die_link_r", 553002);
			FiregolemEffect._effectPathKeysBoss.Add("attack_01", 552800);
			FiregolemEffect._effectPathKeysBoss.Add("attack_02_start", 552803);
			FiregolemEffect._effectPathKeysBoss.Add("attack_02_loop", 552802);
			FiregolemEffect._effectPathKeysBoss.Add("attack_02_end", 552801);
			FiregolemEffect._effectPathKeysBoss.Add("attack_03", 552804);
			FiregolemEffect._effectPathKeysBoss.Add("attack_04_loop", 552806);
			FiregolemEffect._effectPathKeysBoss.Add("attack_04_end", 552805);
			MonsterRootBase.AddEyeEffectPathkey(FiregolemEffect._effectPathKeysBoss, 3032);
		}
	}
	
	public static int[] GetEffectPaths(bool isBoss)
	{
		// SetEffects must run first so the requested table exists before its values are read.
		FiregolemEffect.SetEffects(isBoss);
		if (isBoss)
		{
			return GenericHelper.DicToArray<int>(FiregolemEffect._effectPathKeysBoss.Values);
		}
		return GenericHelper.DicToArray<int>(FiregolemEffect._effectPathKeys.Values);
	}
	
	public static int GetEffectPathKey(string effectName, bool boss = false)
	{
		FiregolemEffect.SetEffects(boss);
		if (boss)
		{
			// Unknown names give 0 rather than throwing: ("attack_01", true) returns 552800,
			// ("attack_01", false) returns 552700 and ("missing", true) returns 0, which Firegolem
			// takes as a cue to ask its base class.
			return (!FiregolemEffect._effectPathKeysBoss.ContainsKey(effectName)) ? 0 : FiregolemEffect._effectPathKeysBoss[effectName];
		}
		return (!FiregolemEffect._effectPathKeys.ContainsKey(effectName)) ? 0 : FiregolemEffect._effectPathKeys[effectName];
	}
}
