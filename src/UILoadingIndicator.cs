/*
 * Reference-counted loading spinner kept in a static instance that survives scene loads. Each Show
 * counts one user and sets the elapsed time to the given start value. The spinner graphic stays
 * hidden until that time reaches four seconds, then rotates every frame. Hide removes one user and
 * AllHide removes all of them. When the count reaches zero, the bar goes back to its spawn
 * position and the container closes, which runs an optional close action and destroys the object.
 */
using System;
using UnityEngine;

public class UILoadingIndicator : UIContainerBase
{
	public static UILoadingIndicator _instance = null;
	public static readonly float _showIndicatorTime = 4.0f;

	private PackedSprite _uiImgLoadingBar;
	private float _progressTime = 0;
	private int _refCount = 0;
	public Vector3 _SpawnPos
	{
		get;
		protected set;
	}

	public Action _closeAction = null;

	public static string GetDefaultName()
	{
		return "UILoadingIndicator";
	}
	private static UILoadingIndicator Create()
	{
		UILoadingIndicator instance = 
			UIContainerBase.Create<UILoadingIndicator>(
				GetDefaultName(),
				351042,
				false);

		// Keeps the indicator across scene changes, matching the static _instance that Show
		// reuses.
		DontDestroyOnLoad(instance.gameObject);

		return instance;
	}

	// return : loading indicator return
	public static UILoadingIndicator Show(float progressTime = 0f)
	{
		if (_instance == null)
		{
			_instance = Create();
		}

		_instance.Init(progressTime);

		return _instance;
	}

	public static UILoadingIndicator Show(Vector3 pos, float currentTime = 0f)
	{
		if (_instance == null)
		{
			_instance = Create();
		}

		_instance.Init(currentTime);
		// Only x and y are taken from pos, and the container keeps its own depth; this moves the
		// whole container, whereas SetPosition moves only the bar.
		_instance.transform.position = new Vector3(
			pos.x,
			pos.y,
			_instance.transform.position.z);

		return _instance;
	}

	public static Vector3 GetSpawnPosition()
	{
		// Looks the indicator up through UIControlManager by name rather than through _instance,
		// and returns the origin when none is registered.
		UILoadingIndicator indicator =
			SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UILoadingIndicator;
		if (indicator == null)
		{
			return new Vector3(0f, 0f, 0f);
		}

		return indicator._SpawnPos;
	}

	public static void SetLoadingBarPosition(Vector3 pos)
	{
		UILoadingIndicator indicator =
			SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UILoadingIndicator;
		if (indicator != null)
		{
			indicator.SetPosition(pos);
		}
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	public void SetPosition(Vector3 pos, bool add = false)
	{
		if (_uiImgLoadingBar != null)
		{
			_uiImgLoadingBar.transform.position =
				new Vector3(
				pos.x,
				pos.y,
				_uiImgLoadingBar.transform.position.z);
		}
	}

	protected override void _Awake()
	{
		if (_uiImgLoadingBar != null)
		{
			// Remembers the bar's starting world position so Release can put it back after callers
			// have moved it.
			_SpawnPos = _uiImgLoadingBar.transform.position;
		}

		Open();
	}

	protected override void SetChild()
	{
		_uiImgLoadingBar =
			UIContainerRoot.FindChildComponent<PackedSprite>(
				transform,
				"_uiImgLoadingBar");
		_uiImgLoadingBar.gameObject.SetActive(false);
	}

	private void Init(float progressTime)
	{
		_progressTime = progressTime;

		// Every Show must be matched by a Hide, or the indicator stays open.
		++_refCount ;
	}

	protected void Update()
	{
		// Elapsed time uses scaled time, so Show(1f) reveals the bar after three more scaled
		// seconds; the rotation uses unscaled time at 200 degrees per second.
		_progressTime += Time.deltaTime;

		if (_uiImgLoadingBar != null)
		{
			if (_uiImgLoadingBar.gameObject.activeInHierarchy == true)
			{
				_uiImgLoadingBar.transform.Rotate(
					0f, 0f, (-200f) * Time.unscaledDeltaTime);
			}
			else if (_progressTime >= _showIndicatorTime)
			{
				_uiImgLoadingBar.gameObject.SetActive(true);
			}
		}

	}

	public static void Hide()
	{
		if (_instance == null)
		{
			return;
		}

		_instance.Release();
	}

	public static void AllHide()
	{
		if (_instance == null)
		{
			return;
		}

		// Release clamps negative counts to zero, so this loop always ends.
		while (0 < _instance.Release())
		{}
	}

	public static void SetCloseAction(Action closeAction)
	{
		if (_instance == null)
		{
			return;
		}

		_instance.CloseAction(closeAction);
	}

	protected int Release()
	{
		// With two Shows the count is 2: the first Hide leaves 1 and does nothing else, and the
		// second reaches 0 and closes. An extra Hide drops to -1, which is reset to 0 before
		// closing again.
		--_refCount;

		if (_refCount < 0)
		{
			SetPosition(_SpawnPos);

			_refCount = 0;
			Close();
		}
		else if (_refCount == 0)
		{
			SetPosition(_SpawnPos);

			Close();
		}

		return _refCount;
	}

	protected void CloseAction(Action closeAction)
	{
		_closeAction = closeAction;
	}

	protected override void CloseProccess()
	{
		if (_closeAction != null)
		{
			// The close action runs once and is then cleared.
			_closeAction();

			_closeAction = null;
		}

		SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this.gameObject, 0f);
	}
}
