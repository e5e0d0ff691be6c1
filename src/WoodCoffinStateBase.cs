/*
 * Gives coffin states a typed _woodcoffin reference, which is null when the owner is not a
 * WoodCoffin.
 */
using UnityEngine;

public class WoodCoffinStateBase : StageObjectStateBase
{
    protected WoodCoffin _woodcoffin;

    public WoodCoffinStateBase(StageObjectBase owner)
        : base(owner)
    {
        _woodcoffin = owner as WoodCoffin;
    }
}
