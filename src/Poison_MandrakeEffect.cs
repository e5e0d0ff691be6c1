/*
 * Holds two lazily built static tables mapping effect names to path keys, one for boss mandrakes
 * and one for all others. Each public call first runs SetEffects for the requested variant, which
 * fills that table only on its first use, and then reads it. GetEffectPathKey returns the key, or
 * 0 for an unknown name; GetEffectPaths returns every value in the table as an array.
 */
using System.Collections.Generic;

public class Poison_MandrakeEffect
{
    protected static Dictionary<string, int> _effectPathKeys = null;
	
	protected static System.Collections.Generic.Dictionary<string, int> _effectPathKeysBoss;
	
	/// <summary>
	/// The null check guards the whole fill, so each table is built, and AddEyeEffectPathkey runs,
	/// once. The literal names within a table are all distinct, so the Add calls meet no duplicate
	/// key.
	/// </summary>
	private static void SetEffects(bool isBoss)
    {
		if (isBoss == true)
		{
			if (Poison_MandrakeEffect._effectPathKeysBoss == null)
			{
				Poison_MandrakeEffect._effectPathKeysBoss = new Dictionary<string, int>();
				
				// Only the boss table has "range"; a non-boss lookup of it returns 0.
				Poison_MandrakeEffect._effectPathKeysBoss.Add("range",	559701);
				Poison_MandrakeEffect._effectPathKeysBoss.Add("spit",		559800);
				
				Poison_MandrakeEffect._effectPathKeysBoss.Add("spit_long", 559801);
				Poison_MandrakeEffect._effectPathKeysBoss.Add("belch",	559702);
				Poison_MandrakeEffect._effectPathKeysBoss.Add("floor",	559703);
				Poison_MandrakeEffect._effectPathKeysBoss.Add("target",	559704);
				Poison_MandrakeEffect._effectPathKeysBoss.Add("die",	559705);

				Poison_MandrakeEffect._effectPathKeysBoss.Add("tooth",	559700);
				

				Poison_MandrakeEffect._effectPathKeysBoss.Add("atk4_smog", 559706);


				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3019);
				
			}
		}
		else
        {
		if (Poison_MandrakeEffect._effectPathKeys == null)
        {
            Poison_MandrakeEffect._effectPathKeys = new Dictionary<string, int>();
			
			Poison_MandrakeEffect._effectPathKeys.Add("spit",		559900);

			Poison_MandrakeEffect._effectPathKeys.Add("spit_long", 559901);
			Poison_MandrakeEffect._effectPathKeys.Add("belch",	559601);
			Poison_MandrakeEffect._effectPathKeys.Add("floor",	559602);
			Poison_MandrakeEffect._effectPathKeys.Add("target",	559603);
			Poison_MandrakeEffect._effectPathKeys.Add("die",	559604);
			
			Poison_MandrakeEffect._effectPathKeys.Add("tooth",	559600);

			Poison_MandrakeEffect._effectPathKeys.Add("atk4_smog", 559605);

			MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3019);
		}
		}
    }
    
    public static int[] GetEffectPaths(bool isBoss)
    {
        Poison_MandrakeEffect.SetEffects(isBoss);
        
		if (isBoss == true)
		{
			return GenericHelper.DicToArray(_effectPathKeysBoss.Values);
		}
		
		return GenericHelper.DicToArray(_effectPathKeys.Values);
    }
    
    public static int GetEffectPathKey(string effectName, bool boss = false)
    {
        Poison_MandrakeEffect.SetEffects(boss);

		if (boss == true)
		{
			return Poison_MandrakeEffect._effectPathKeysBoss.ContainsKey(effectName) ? Poison_MandrakeEffect._effectPathKeysBoss[effectName] : 0;
		}
		
		
        // A result of 0 means not found, and ObdeniaPoison_Mandrake.GetEffectPathKey then falls
        // back to its base class.
        return Poison_MandrakeEffect._effectPathKeys.ContainsKey(effectName) ? Poison_MandrakeEffect._effectPathKeys[effectName] : 0;
    }
}
