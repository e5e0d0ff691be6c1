/*
 * Root event class whose CommonEventType tag only subclasses can set.
 */
using UnityEngine;

public class BaseEvent
{
	public BaseEvent() { }

	public CommonEventType _commonEventType { get; protected set; }
}
