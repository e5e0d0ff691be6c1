/*
 * Loading screen that shows a step counter, downloaded megabytes, two progress bars and a random
 * tip that changes every five seconds. Callers push state in through SetMent, SetLoading,
 * SetDownloadByte, SetDownloading and SetUnPacking. SetLoading rebuilds the status text only when
 * the counts change, and Update also rebuilds it at most every half second. Both stop after
 * FinishDownload switches the text to a fixed completion message in a different colour and size.
 */
using OBTARIX;
using UnityEngine;

public class UILoadingState : UIContainerBase
{
	private static readonly float ChangeTipTime = 5f;

	private PackedSprite _imgLoadingBg;
	private PackedSprite _imgLoading;
	private UIProgressBar _progressLoading;
	private SpriteText _txtLoading;
	private UIProgressBar _progressCurrDownload;
	private PackedSprite _imgTipBg;
	private SpriteText _txtTip;

	private string _ment;

	private int _totalLoading;
	private int _curLoading;
	private int _tipCode = 0;
	private float _curChangeTipTime;

	private int _currentDownloadByte = 0;
	private int _totalDownloadByte = 0;
	private bool _finishDownload = false;

	private float _elapsedTime;

	public static string GetDefaultName()
	{
		return "UILoadingState";
	}

	public static UILoadingState Create()
	{
		UILoadingState instance =
			UIContainerBase.Create<UILoadingState>(
				GetDefaultName(),
				351129,
				false);

		instance.Setup();

		return instance;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_imgLoadingBg =
			UIContainerRoot.FindChildComponent<PackedSprite>(this.transform, "_imgLoadingBg");
		_imgLoading =
			UIContainerRoot.FindChildComponent<PackedSprite>(_imgLoadingBg.transform, "_imgLoading");
		_progressLoading =
			UIContainerRoot.FindChildComponent<UIProgressBar>(_imgLoading.transform, "_progressLoading");
		_txtLoading =
			UIContainerRoot.FindChildComponent<SpriteText>(_progressLoading.transform, "_txtLoading");
		_progressCurrDownload =
			UIContainerRoot.FindChildComponent<UIProgressBar>(_imgLoadingBg.transform, "_progressCurrDownload");
		_imgTipBg =
			UIContainerRoot.FindChildComponent<PackedSprite>(_imgLoadingBg.transform, "_imgTipBg");
		_txtTip =
			UIContainerRoot.FindChildComponent<SpriteText>(_imgTipBg.transform, "_txtTip");
	}

	public void Setup()
	{
		// Anchor
		SetAchorPos(_imgLoadingBg.transform, UIConstants.Anchor.Lower_Center);

		_progressCurrDownload.Value = 0;
		_progressLoading.Value = 0;

		// The text materials draw one queue step after the tip background, so the text renders on
		// top of it.
		int val = _imgTipBg.renderer.material.renderQueue + 1 ;
		_txtLoading.renderer.material.renderQueue = val;
		_txtTip.renderer.material.renderQueue = val ;
	}

	private void Update()
	{
		// The timer starts at 0, so the first Update with a positive deltaTime goes below zero and
		// shows a tip straight away.
		_curChangeTipTime -= Time.deltaTime;
		if (_curChangeTipTime < 0f)
		{
			SetLoadingTip();
		}

		if (_finishDownload == false)
		{
			_elapsedTime += Time.deltaTime;

			// Limits rebuilds to about two per second; "Downloading", 3/10 and 5242880 of 10485760
			// bytes give "Downloading (3/10) 5.0/10.0MB".
			if( _elapsedTime > 0.5 )
			{
				_txtLoading.Text = _ment + " (" + _curLoading + "/" + _totalLoading + ")" + " " +
					GetDownloadBtyteToString(_currentDownloadByte) + "/" + GetDownloadBtyteToString(_totalDownloadByte) + "MB";
				_elapsedTime = 0.0f;
			}
		}
	}

	private void SetAchorPos(Transform target, UIConstants.Anchor anchor)
	{
		// Saves the local x and y offset with z zeroed, anchors the target, then applies that
		// offset again with Translate, which works in the target's own local axes by default.
		var newPos = target.localPosition;
		newPos.z = 0;
		SetAnchorPosition(target, anchor);
		target.Translate(newPos);
	}

	private void SetLoadingTip()
	{
		Constants.FontReplace fontReplace =
			new Constants.FontReplace(StringConstants.StringConst.LoadingTips[Random.Range(0, StringConstants.StringConst.LoadingTips.Length)], "[#ffffff]");

		_txtTip.Text = fontReplace._NewText;

		SetChangeTipTime(ChangeTipTime);
	}

	private void SetChangeTipTime(float time)
	{
		_curChangeTipTime = time;
	}

	public void SetMent(string ment)
	{
		_ment = ment;
	}

	public void FinishDownload()
	{
		_finishDownload = true;
		_txtLoading.Text = LocalizationUtil.GetMent(920103009);
		// The byte values are divided by 255 to get Unity's 0–1 colour range.
		_txtLoading.SetColor(new Color(0x64 / 255f, 0x5a / 255f, 0x3c / 255f));
		_txtLoading.SetCharacterSize(20.0f);
	}

	public void ClearDownloadByte()
	{
		_currentDownloadByte = 0;
		_totalDownloadByte = 0;
	}

	public void SetDownloadByte(int current, int total)
	{
		_currentDownloadByte = current;
		_totalDownloadByte = total;
	}

	public void SetLoading(int curNum, int totalNum)
	{
		// The early exit skips the rebuild for unchanged counts; the counts are still stored after
		// FinishDownload even though the text no longer changes.
		if (_curLoading == curNum && _totalLoading == totalNum)
		{
			return;
		}

		if(_finishDownload == false)
		{
			_txtLoading.Text = _ment + " (" + curNum + "/" + totalNum + ")" + " " +
				GetDownloadBtyteToString(_currentDownloadByte) + "/" + GetDownloadBtyteToString(_totalDownloadByte) + "MB";
			_txtLoading.SetCharacterSize(23.0f);
		}

		_curLoading = curNum;
		_totalLoading = totalNum;
	}

	public void SetDownloading(float percent)
	{
		// Values sent while the bar is inactive in the hierarchy are dropped, not kept for later.
		if (_progressLoading != null && _progressLoading.gameObject.activeInHierarchy)
		{
			_progressLoading.Value = percent;
		}
	}

	public void SetLoading(int curNum)
	{
		SetLoading(curNum, _totalLoading);
	}

	public void SetUnPacking(float percent)
	{
		if (_progressCurrDownload != null && _progressCurrDownload.gameObject.activeInHierarchy)
		{
			_progressCurrDownload.Value = percent;
		}
	}

	private string GetDownloadBtyteToString(int DownloadByte)
	{
		// Converts bytes to mebibytes with one decimal, so 1572864 bytes becomes "1.5".
		float DownloadByteMB = (float)DownloadByte / (1024.0f * 1024.0f);
		return DownloadByteMB.ToString("0.0");
	}
}
