/// <summary>
/// Adds no behaviour to ProjectileFinishState: each constructor either forwards an owner projectile
/// or uses the parameterless base constructor.
/// </summary>
public class WizardDefaultAttackFinishState : ProjectileFinishState
{
    public WizardDefaultAttackFinishState()
    {
        
    }

    public WizardDefaultAttackFinishState(Projectile owner)
        : base(owner)
    {
        
    }

    public WizardDefaultAttackFinishState(int attackIdx)
    {
        
    }
}
