using System.Collections.Generic;

/// <summary>
/// Shows queued popups (level up, chapter reward and intro) one at a time, in the order they were
/// added, once the current scene has loaded. The shown popup calls PopupShowEnd when it closes,
/// which lets the next one show.
/// </summary>
public class PopupManager : SingletonGameObjectBase<PopupManager>
{
	private Queue<PopupInfo> _popupInfos = new Queue<PopupInfo>();
	private bool _isShowing = false;

	public void AddPopupInfo(PopupInfo info)
	{
		if (info == null)
			return;

		_popupInfos.Enqueue(info);
	}

	public void PopupShowEnd()
	{
		_isShowing = false;
	}

	public void Update()
	{
		if (_isShowing || _popupInfos.Count == 0)
			return;

		if (SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene == false)
			return;

		PopupInfo info = _popupInfos.Dequeue();
		if (info._ShowAction == null)
			return;

		_isShowing = true;
		info._ShowAction();
	}

	public override void Release()
	{
		_popupInfos.Clear();
		_isShowing = false;
	}
}
