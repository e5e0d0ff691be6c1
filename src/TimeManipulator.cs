/*
 * Estimates the current timestamp as the last value given to SetTimestamp plus the real seconds
 * elapsed since that call, rounded to whole seconds.
 */
using UnityEngine;

public class TimeManipulator : SingletonBase<TimeManipulator>
{
    int _currentTimestamp;
    float _currentTime;

    public int GetCurrentTime()
    {
        // Example: SetTimestamp(1000) at realtime 10.0; a call at 12.6 returns 1000 + round(2.6) =
        // 1003.
        return (_currentTimestamp + Mathf.RoundToInt(Time.realtimeSinceStartup - _currentTime));
    }

    public void SetTimestamp(int timestamp)
    {
        _currentTimestamp = timestamp;
        _currentTime = Time.realtimeSinceStartup;
    }
}
