//-----------------------------------------------------------------------------------------------
public class P2PPuppetQuakeSkill : QuakeSkill
{
    /// <summary>
    /// Only forwards to the base QuakeSkill constructor and adds no behaviour.
    /// </summary>
    public P2PPuppetQuakeSkill() : base()
    {
    }
}
