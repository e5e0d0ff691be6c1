/*
 * Another SlowBuff variant that adds nothing and forwards its stat types unchanged.
 */
using UnityEngine;
using EventType = Constants.EventType;

public class SlowTreeBuff : SlowBuff
{
	public SlowTreeBuff(BuffEvent buffEvent, ObjectBase receiver, ObjectStatusType firstStatType, ObjectStatusType secondStatType = ObjectStatusType.None)
		:base(buffEvent, receiver, firstStatType, secondStatType)
	{
	}
}
