/*
 * Shows queued popups one at a time in a single shared container named by GetDefaultName.
 * AddGamePopupInfo appends an entry and starts Popup only when no container exists. Popup takes
 * the oldest entry, reuses the container for the same path key or rebuilds it as the matching
 * subclass, then runs Init and Open. Opening scales up, a one-second timer closes it, and the
 * close tween calls Popup again, so the chain drains the queue and removes the container when it
 * is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;

public class UIUppercenterPopupBase : UIContainerBase
{
	protected GamePopupInfoBase	_popupInfo;
	protected Transform			_container;

	/// <summary>
	/// Static, so all popups share one FIFO queue; index 0 is the oldest.
	/// </summary>
	protected static List<GamePopupInfoBase> _gamePopupList = new List<GamePopupInfoBase>();

	public static void AddGamePopupInfo(GamePopupInfoBase gamePopupInfo)
	{
		_gamePopupList.Add(gamePopupInfo);

		// If a container exists, its close will call Popup and pick this entry up.
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == false)
		{
			Popup();
		}
	}
	
	protected static GamePopupInfoBase DeQueueGamePopupInfo()
	{
		if (_gamePopupList.Count > 0)
		{
			GamePopupInfoBase gamePopupInfo = _gamePopupList[0];
			_gamePopupList.RemoveAt(0);
			return gamePopupInfo;
		}
		return null;
	}
	
	public static string GetDefaultName()
	{
		return "UIUppercenterPopup";
	}

	protected static void Popup()
	{
		GamePopupInfoBase gamePopupInfo = DeQueueGamePopupInfo();
		
		if (gamePopupInfo == null)
		{
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName(), null);  
			return;
		}
		
		UIUppercenterPopupBase popup = null;
		
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
		{
			popup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIUppercenterPopupBase;
			
			// Same path key reuses the shown popup and only swaps its info; a different key
			// destroys it and creates the matching type.
			if (popup._popupInfo._PathKey != gamePopupInfo._PathKey)
			{
				SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName(), null);
				
				switch (gamePopupInfo._PathKey) 
				{
				case 351127:
					popup = Create<UIItemRootingPopup>(GetDefaultName(), gamePopupInfo._PathKey, false, null);
					break;
				case 331104:
					popup = Create<UIEnterStagePopup>(GetDefaultName(), gamePopupInfo._PathKey, false, null);
					break;
				}
			}
		}
		else
		{
			// Only the two listed keys create a popup; any other key leaves popup null and nothing
			// opens.
			switch (gamePopupInfo._PathKey) 
			{
			case 351127:
				popup = Create<UIItemRootingPopup>(GetDefaultName(), gamePopupInfo._PathKey, false, null);
				break;
			case 331104:
				popup = Create<UIEnterStagePopup>(GetDefaultName(), gamePopupInfo._PathKey, false, null);
				break;
			}
		}
		
		if (popup != null) 
		{
			// Info is set before Init so subclass Init can read it.
			popup._popupInfo = gamePopupInfo;
			popup.Init();
			popup.Open();
		}
	}

	//------------------------------
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}
	
	protected virtual void Init()
	{
		
	}
	
	protected override void OpenProccess()
	{
		// Starts at 60% of the resize ratio and springs to full in 0.1s, e.g. ratio 1 goes from
		// 0.6 to 1.
		Vector3 origin = new Vector3(_resizingRetio, _resizingRetio, _resizingRetio);
		_container.localScale = origin * 0.6f;

		Tweener tweener = HOTween.To(_container, 0.1f,
		                             new TweenParms()
									 .Prop("localScale", new PlugVector3(origin, false))
									 .Ease(EaseType.EaseOutBack)
									 .OnComplete(StartCloseTimer));
		
		_hotweenList.Add(tweener);
	}

	protected void StartCloseTimer()
	{
		StartCoroutine(CloseTimer());
	}

	protected IEnumerator CloseTimer()
	{
		yield return new WaitForSeconds(1f);

		Close();
	}
	
	protected override void CloseProccess()
	{
		// Shrinks to a fixed 0.7 rather than a share of the ratio, then Popup shows the next entry
		// or destroys the container.
		Tweener tweener = HOTween.To(_container, 0.1f,
		                             new TweenParms()
		                             .Prop("localScale", new PlugVector3(new Vector3(0.7f, 0.7f, 0.7f), false))
		                             .Ease(EaseType.Linear)
		                             .OnComplete(Popup));
		
		_hotweenList.Add(tweener);
	}
}
