/// <summary>
/// Totem trap whose setup, after the base, assigns its own projectile effect and sound keys.
/// </summary>
public class Totem_Blue : TotemTrap
{
    public Totem_Blue()
    {

    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();
        _ProjEffectPathKey = 563701;
        _SoundPathKey = 454410;
    }
}
