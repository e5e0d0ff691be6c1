/*
 * Drives a stack of auto-play listeners from a per-frame Update. Only the most recently added
 * listener is polled. Once its IWaitTime has passed in real time since _checkTime, it gets
 * IAutoAction if IUserPlayCheck is false, otherwise INextAction. The shared timer restarts after
 * each action, after each removal and on every frame the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoPlayListenerController 
{
    private List<IAutoPlayListener> _listenerList = new List<IAutoPlayListener>();

    private float             _checkTime = 0;

    public AutoPlayListenerController()
    {
    }

    public void Add(IAutoPlayListener listener)
    {
        // Duplicates are ignored, so a listener appears at most once.
        if (!_listenerList.Contains(listener))
        {
            _listenerList.Add(listener);
        }
    }
    public void Remove(IAutoPlayListener listener)
    {
        if (_listenerList.Contains(listener))
        {
            _listenerList.Remove(listener);
            // Restarting the timer makes the listener that is now last wait its full IWaitTime.
            _checkTime = Time.realtimeSinceStartup;
        }
    }

    public void Clean()
    {
        _listenerList.Clear();
    }

    public void Update()
    {
        if (_listenerList.Count > 0)
        {
            int lastIndex = _listenerList.Count - 1;
            // A null entry, or one whose ToString gives "null" as a destroyed Unity object does,
            // is dropped; returning lets the next listener be handled on a later frame.
            if (_listenerList[lastIndex] == null || _listenerList[lastIndex].ToString().CompareTo("null") == 0)
            {
                Remove(_listenerList[lastIndex]);
                return;
            }
            
            // Example: _checkTime 10 and IWaitTime 2 act once real time passes 12. The listener
            // stays in the list and is polled again after another wait.
            if (Time.realtimeSinceStartup > (_checkTime + _listenerList[lastIndex].IWaitTime))
            {
                if (!_listenerList[lastIndex].IUserPlayCheck())
                {
                    _listenerList[lastIndex].IAutoAction();
                }
                else
                {
                    _listenerList[lastIndex].INextAction();
                }

                _checkTime = Time.realtimeSinceStartup;
            }
        }
        else
        {
            _checkTime = Time.realtimeSinceStartup;
        }
    }
}
