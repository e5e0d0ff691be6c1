/*
 * Shows a GM message banner that closes itself after HoldTime seconds. Create reuses a live
 * instance, so a new message replaces the text and restarts the five-second timer instead of
 * stacking popups. A new instance is moved 150 units down, scaled by the resize ratio.
 */
using UnityEngine;
using HS.Framework;

public class UIGMNotice : UIContainerBase
{
	protected PackedSprite _imgBg;
	protected float _currTime;

	protected SpriteText _txtNotice;

	private static readonly float HoldTime = 5f;

	public static string GetDefaultName()
	{
		return "UIGMNotice";
	}

	public static UIGMNotice Create(string message)
	{
		// 기존에 팝업이 실행중일 경우를 대비해서.
		if (UIControlManager.Instance.IsExistUIContainer(UIGMNotice.GetDefaultName()))
		{
			UIGMNotice ui1 = UIControlManager.Instance.GetUIContainerBase(UIGMNotice.GetDefaultName()) as UIGMNotice;
			ui1.Setup(message);

			return ui1;
		}

		UIGMNotice ui = UIContainerBase.Create<UIGMNotice>(GetDefaultName(), UIContainerBase.ContainerIndex.PopupUI);
		ui.Setup(message);

		// 크기 확정 안되었으니 위치 고정.
		Vector3 pos = ui.gameObject.transform.localPosition;
		ui.gameObject.transform.localPosition = new Vector3(pos.x, pos.y - 150 * UIContainerBase._resizingRetio, pos.z);

		return ui;
	}


	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_imgBg = FindChildComponent<PackedSprite>(transform, "_imgBg");
		_txtNotice = FindChildComponent<SpriteText>(_imgBg.transform, "_txtNotice");
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();
		UIControlManager.Instance.DestroyUIContainer(_name);
	}

	public void Setup(string message)
	{
		_currTime = HoldTime;
		_txtNotice.Text = message;

		// Open runs only if the popup is not yet open, so reuse just resets the timer.
		if (!_isOpened)
		{
			Open();
		}
	}

	void Update()
	{
		_currTime -= Time.deltaTime;

		// Counts down each frame; at 60 frames per second the timer passes zero after about 300
		// frames.
		if (_currTime < 0)
		{
			Close();
		}
	}
}
