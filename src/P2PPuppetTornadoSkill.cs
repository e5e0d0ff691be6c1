//-----------------------------------------------------------------------------------------------
public class P2PPuppetTornadoSkill : TornadoSkill
{
    /// <summary>
    /// Only forwards to the base TornadoSkill constructor and adds no behaviour.
    /// </summary>
    public P2PPuppetTornadoSkill()
        : base()
    {
    }
}
