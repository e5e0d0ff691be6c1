/*
 * Qualification that completes when the target zone reaches the condition chosen in _State, which
 * defaults to WakeUp. Init, WakeUp and Close read the zone's matching flags, and Clear uses
 * IsComplete. A null zone never completes.
 */
using UnityEngine;

public class Qualification_ZoneState : QualificationBase
{
	public ZoneController _TargetZone;
	public enum CheckState
	{
		Init,
		WakeUp,
		Clear,
		Close,
	}
	public CheckState _State = CheckState.WakeUp;

	protected override void CheckQualification()
	{
		if (_TargetZone == null)
		{
			return;
		}

		switch(_State)
		{
			case CheckState.Init:
				if (_TargetZone._IsInit)
				{
					Complete();
				}
				break;

			case CheckState.WakeUp:
				if (_TargetZone._IsWakeUp)
				{
					Complete();
				}
				break;

			case CheckState.Clear:
				if (_TargetZone.IsComplete())
				{
					Complete();
				}
				break;

			case CheckState.Close:
				if (_TargetZone._IsZoneClose)
				{
					Complete();
				}
				break;
		}
	}

}
