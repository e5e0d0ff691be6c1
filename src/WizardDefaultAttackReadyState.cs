/// <summary>
/// Adds no behaviour to ProjectileReadyState: each constructor either forwards an owner projectile
/// or uses the parameterless base constructor.
/// </summary>
public class WizardDefaultAttackReadyState : ProjectileReadyState
{
    public WizardDefaultAttackReadyState()
    {
        
    }

    public WizardDefaultAttackReadyState(Projectile owner)
        : base(owner)
    {
        
    }

    public WizardDefaultAttackReadyState(int attackIdx)
    {
        
    }
}
