using System.Collections.Generic;

/// <summary>
/// Holds the IListener objects that want to hear that the stage data changed; Refresh calls each
/// of them once.
/// </summary>
public class EventListener
{
	private List<IListener> _listenerList = new List<IListener>();

	public void Add(IListener listener)
	{
		if (!_listenerList.Contains(listener))
		{
			_listenerList.Add(listener);
		}
	}

	public void Remove(IListener listener)
	{
		_listenerList.Remove(listener);
	}

	public void Clean()
	{
		_listenerList.Clear();
	}

	public void Refresh()
	{
		// A listener may remove itself while refreshing, so a copy is walked.
		List<IListener> listeners = new List<IListener>(_listenerList);
		for (int i = 0; i < listeners.Count; i++)
		{
			if (listeners[i] != null)
			{
				listeners[i].IRefreshListener();
			}
		}
	}
}
