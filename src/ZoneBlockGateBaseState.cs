/*
 * Gives gate states a typed _zoneBlockGate reference, which is null when the owner is not a
 * ZoneBlockGate.
 */
using UnityEngine;

public class ZoneBlockGateBaseState : StageObjectStateBase
{
    protected ZoneBlockGate _zoneBlockGate;

	public ZoneBlockGateBaseState (StageObjectBase owner) : base( owner )
	{
		_zoneBlockGate = owner as ZoneBlockGate;
	}
}
