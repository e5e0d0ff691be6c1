/*
 * Computes a monster stat from its level.
 */
using UnityEngine;

public class MonsterStatCalculator
{
    public enum MonsterStatType
    {
        Hp,
        Attack,
        Def,
    }

    public MonsterStatCalculator()
    {

    }

    /// <summary>
    /// Every type uses value + increaseCorrect × (level − 1)^valueCorrect. For level 5, value 100,
    /// increaseCorrect 10 and valueCorrect 2, the result is 100 + 10 × 16 = 260. At level 1 with a
    /// positive exponent it is just value.
    /// </summary>
    public static float GetStat(int level, float value, float increaseCorrect, float valueCorrect, MonsterStatType statType)
    {
        float statRes = 0f;

        switch (statType)
        {
            case MonsterStatType.Def:
                statRes = value + increaseCorrect * Mathf.Pow((float)(level - 1), valueCorrect);
                break;
            case MonsterStatType.Attack:
                statRes = value + increaseCorrect * Mathf.Pow((float)(level - 1), valueCorrect);
                break;
            case MonsterStatType.Hp:
                statRes = value + increaseCorrect * Mathf.Pow((float)(level - 1), valueCorrect);
                break;
        }

        return statRes;
    }
}
