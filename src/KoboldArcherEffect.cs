/// <summary>
/// Name-to-key table for the kobold archer's effects. No file of the tree holds the archer's
/// effect keys (each monster has its own, eye effect included), so the table is empty: every name
/// gives 0 and the callers fall back to the base lookup. Fill it once the keys are known.
/// </summary>
public class KoboldArcherEffect
{
	public static int GetEffectPathKey(string effectName, bool boss = false)
	{
		return 0;
	}
}
