/*
 * Plays an "Open" animation with a localized description. On the first frame that animation is no
 * longer playing, it runs the callback given to Create and closes. Back input is disabled, so it
 * cannot be dismissed early.
 */
using UnityEngine;

public class UIGetRedTicket : UIContainerBase
{
	Animation _animation;
	PackedSprite _imgBg;
	SpriteText _txtDesc;

	System.Action _onTweenEnd;

	public static string GetDefaultName()
	{
		return "UIGetRedTicket";
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	public static UIGetRedTicket Create(System.Action onTweenEnd)
	{
		UIGetRedTicket ui = UIContainerBase.Create<UIGetRedTicket>(GetDefaultName(), UIContainerBase.ContainerIndex.FrontUI);
		ui.Setup(onTweenEnd);

		return ui;
	}

	void Setup(System.Action onTweenEnd)
	{
		// The callback is stored before the animation starts so Update can find it.
		_onTweenEnd = onTweenEnd;

		_txtDesc.Text = LocalizationUtil.GetMent(920254410);
		animation.Play("Open");

		Open();
	}

	protected override void SetChild()
	{
		base.SetChild();

		_animation = GetComponent<Animation>();
		_imgBg = FindChildComponent<PackedSprite>(transform, "_imgBg");
		_txtDesc = FindChildComponent<SpriteText>(transform, "_imgBg/_txtDesc");
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();
		UIControlManager.Instance.DestroyUIContainer(_name);
	}

	public void Update()
	{
		// The callback is invoked before Close; a null callback is skipped.
		if (animation.isPlaying == false)
		{
			if (_onTweenEnd != null)	_onTweenEnd();

			Close();
		}
	}

}
