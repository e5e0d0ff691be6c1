/// <summary>
/// Totem trap that, after base setup, replaces the projectile effect and sound keys.
/// </summary>
public class Totem_Yellow : TotemTrap
{
    public Totem_Yellow()
    {

    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();
        _ProjEffectPathKey = 563700;
        _SoundPathKey = 454412;
    }
}
