/*
 * Shows a logo that fades in and out on a timer, then hands control back. Create builds the
 * container and calls Setup, which chains one HOTween Sequence: open, wait the start delay, fade
 * in, hold, fade out, then run the caller's action and Close. CloseProccess then destroys the
 * container by its name.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;

public class UIBraranoLogo : UIContainerBase
{
	#region Inspector

	protected PackedSprite _imgBg;
	protected PackedSprite _imgLogo;
	#endregion


	public static string GetDefaultName() { return "UIBraranoLogo"; }
	private float _animTime;

	protected override void CloseProccess()
	{
		base.CloseProccess();

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public static UIBraranoLogo Create(float startDelayTime, float animTime, System.Action completeAction)
	{
		UIBraranoLogo ui = Create<UIBraranoLogo>(GetDefaultName(), 351079);
		ui.Setup(startDelayTime, animTime, completeAction);

		return ui;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_imgBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgBg");
		_imgLogo = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBg.transform, "_imgLogo");
	}

	public void Setup(float startDelayTime, float animTime, System.Action completeAction)
	{
		// Alpha starts at zero, so the first tween fades the logo in instead of it appearing at
		// once.
		_imgLogo.Color = new Color(1f, 1f, 1f, 0f);

		// For animTime 2: fade in takes 1s, the hold lasts 1s, and the fade out takes 0.5s.
		float halfTime = animTime * 0.5f;

		Sequence seq = new Sequence();
		seq.AppendCallback(Open);

		seq.AppendInterval(startDelayTime);

		Tweener tweener = HOTween.To(_imgLogo, halfTime, new TweenParms().Prop("Color", new Color(1f, 1f, 1f, 1f)));
		_hotweenList.Add(tweener);
		seq.Append(tweener);

		seq.AppendInterval(halfTime);

		tweener = HOTween.To(_imgLogo, (halfTime * 0.5f), new TweenParms().Prop("Color", new Color(1f, 1f, 1f, 0f)));
		_hotweenList.Add(tweener);
		seq.Append(tweener);

		// The caller's action runs before Close, while the container is still alive; a null action
		// is skipped.
		seq.AppendCallback(() => {
			if (completeAction != null)
			{
				completeAction();
			}

			Close();
		});

		seq.Play();
	}
}
