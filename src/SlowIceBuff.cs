/*
 * SlowBuff variant with no behavior of its own; it passes the stat types through unchanged.
 */
using UnityEngine;
using EventType = Constants.EventType;

public class SlowIceBuff : SlowBuff
{

	public SlowIceBuff ( BuffEvent buffEvent, ObjectBase receiver, ObjectStatusType firstStatType, ObjectStatusType secondStatType = ObjectStatusType.None )
		: base ( buffEvent, receiver, firstStatType, secondStatType )
	{
	}
}
