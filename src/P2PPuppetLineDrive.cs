/*
 * Puppet variant of LineDrive that adds nothing beyond calling the base constructor.
 */
using UnityEngine;//-----------------------------------------------------------------------------------------------
public class P2PPuppetLineDrive : LineDrive
{
    //-----------------------------------------------------------------------------------------------
    public P2PPuppetLineDrive() : base()
    {
    }
}
