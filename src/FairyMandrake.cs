/// <summary>
/// Looks up effect keys in the fairy table, using GameUtil.IsMarked on the exist type as the boss
/// flag, and falls back to the base lookup on zero.
/// </summary>
public class FairyMandrake : GoldMandrake
{
    public override int GetEffectPathKey(string effectName)
    {
        int pathKey = FairyMandrakeEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
        if (0 < pathKey)
            return pathKey;

        return base.GetEffectPathKey(effectName);
    }
}
