/*
 * Slides a mission success or failure banner in from the left edge, holds it, then slides it back
 * out. Create calls Setup, which anchors the container at middle left, moves it left by half the
 * background width, picks the animation and text, and opens. OpenProccess and CloseProccess each
 * move it one full background width, with a 1.5-second CloseTimer between them, and the close
 * tween destroys the container.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections;
using UnityEngine;

public class UIFieldMissionResult : UIContainerBase
{
	protected Transform _middleLeftContainer;

	protected PackedSprite _imgBg;

	protected PackedSprite _imgResult;

	protected SpriteText _txtName;

	public static string GetDefaultName()
	{
		return "UIFieldMissionResult";
	}

	public static UIFieldMissionResult Create(bool isSuccess)
	{
		UIFieldMissionResult ui = UIContainerBase.Create<UIFieldMissionResult>(UIFieldMissionResult.GetDefaultName(), 351116, false, null);
		ui.Setup(isSuccess);
		return ui;
	}

	protected override void SetActivatedInputBack()
	{
		this._IsActivatedInputBack = false;
	}

	protected override void OpenProccess()
	{
		Vector3 localPosition = this._middleLeftContainer.localPosition;
		// With a width of 400, Setup leaves the container at anchor − 200; this slides it to
		// anchor + 200 over 1 second.
		localPosition.x += this._imgBg.width;
		Tweener item = HOTween.To(this._middleLeftContainer, 1f, new Holoville.HOTween.TweenParms().Prop("localPosition", localPosition).Ease(EaseType.EaseInOutQuart).OnComplete(new TweenDelegate.TweenCallback(this.StartCloseTimer)));
		this._hotweenList.Add(item);
	}

	protected void StartCloseTimer()
	{
		base.StartCoroutine(this.CloseTimer());
	}

	protected IEnumerator CloseTimer()
	{
		yield return new WaitForSeconds(1.5f);
		this.Close();
		yield break;
	}

	protected override void CloseProccess()
	{
		Vector3 localPosition = this._middleLeftContainer.localPosition;
		// Moving back by the full width returns it to anchor − 200, where it started.
		localPosition.x -= this._imgBg.width;
		Tweener item = HOTween.To(this._middleLeftContainer, 1f, new Holoville.HOTween.TweenParms().Prop("localPosition", localPosition).Ease(EaseType.EaseInOutQuart).OnComplete(delegate
		{
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIFieldMissionResult.GetDefaultName(), null);
		}));
		this._hotweenList.Add(item);
	}

	protected override void SetChild()
	{
		base.SetChild();
		this._middleLeftContainer = base.transform.FindChild("_middleLeftContainer");
		this._imgBg = UIContainerRoot.FindChildComponent<PackedSprite>(this._middleLeftContainer, "_imgBg");
		this._imgResult = UIContainerRoot.FindChildComponent<PackedSprite>(this._imgBg.transform, "_imgResult");
		this._txtName = UIContainerRoot.FindChildComponent<SpriteText>(this._imgBg.transform, "_txtName");
	}

	public void Setup(bool isSuccess)
	{
		UIContainerBase.SetAnchorPosition(this._middleLeftContainer, UIConstants.Anchor.Middle_Left);
		this._middleLeftContainer.localPosition = new Vector3(this._middleLeftContainer.localPosition.x - this._imgBg.width * 0.5f, this._middleLeftContainer.localPosition.y, this._middleLeftContainer.localPosition.z);
		// Success uses animation 1 and the first text code; failure uses animation 0 and the
		// second.
		int anim = isSuccess ? 1 : 0;
		int code = isSuccess ? 920247101 : 920247102;
		this._imgBg.PlayAnim(anim);
		this._imgResult.PlayAnim(anim);
		this._txtName.Text = LocalizationUtil.GetMent(code);
		this.Open();
	}
}
