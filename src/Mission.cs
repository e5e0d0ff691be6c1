/*
 * Tracks completion of a fixed set of indexed missions for subclasses to drive. MissionClear and
 * MissionFail change a flag only when it actually flips, so _currentClearCount always equals the
 * number of true flags. Each flip re-runs the all-clear check.
 */
using UnityEngine;

public class Mission
{
	protected bool _isAllClear = false;
	protected bool[] _mission;
	protected int _clearCount = 0;
	protected int _currentClearCount = 0;
	
	public System.Action AllClearEfterEvent;
	
	protected void MissionClear(int missionType)
	{
		// Out-of-range indices are ignored, so _clearCount also bounds the usable slots of
		// _mission.
		if ( missionType < 0 || missionType >= _clearCount )
		{
			return ;
		}
		
		if ( _mission[missionType] == true )
		{
			return ;
		}
		
		_mission[missionType] = true;
		_currentClearCount++;
		
		CheckMissionAllClear();
	}
	protected void MissionFail(int missionType)
	{
		if ( missionType < 0 || missionType >= _clearCount )
		{
			return ;
		}
		
		if ( _mission[missionType] == false )
		{
			return ;
		}
		
		_mission[missionType] = false;
		_currentClearCount--;
		
		CheckMissionAllClear();
	}
	
	protected void CheckMissionAllClear()
	{
		// The event fires on every flip that leaves the count met, for example 3 of 3. A fail
		// followed by a re-clear raises it again.
		if ( _clearCount <= _currentClearCount )
		{
			_isAllClear = true;
			
			if ( AllClearEfterEvent != null )
			{
				AllClearEfterEvent.Invoke();
			}
		}
		else
		{
			_isAllClear = false;
		}
	}
	
	public virtual void OnMessage( Object sender, BaseEvent evt )
	{
		
	}
	
}
