/*
 * Fades a colored overlay button to opaque and back by tweening its Color with HOTween. Create
 * builds the container and passes a UIFadeInfo to Setup, which stores it and applies its color as
 * the starting color. In tweens alpha to 1 and Out tweens it to 0, each after its own delay, and
 * the start and complete callbacks come from the info. InOut chains Out after In through _inOut,
 * OutComplete closes the fade when autoDestroy is set, and CloseProccess destroys the container by
 * name.
 */
using System;
using UnityEngine;

public class UIFade : UIContainerBase
{
	/// <summary>
	/// Timings and callbacks for one fade; the shorter constructors use 1-second durations, no
	/// start actions and transparent black.
	/// </summary>
	public class UIFadeInfo
	{
		public float _inDuration;

		public float _outDuration;

		public float _inDelay;

		public float _outDelay;

		public Action _inStartAction;

		public Action _inCompleteAction;

		public Action _outStartAction;

		public Action _outCompleteAction;

		public Color _color;

		public UIFadeInfo(Action inCompleteAction, Action outCompleteAction)
		{
			// Zero delays: the tween begins as soon as In or Out is called.
			this.Setup(1f, 1f, 0f, 0f, null, inCompleteAction, null, outCompleteAction, new Color(0f, 0f, 0f, 0f));
		}

		public UIFadeInfo(float inDelay, float outDelay, Action inCompleteAction, Action outCompleteAction = null)
		{
			this.Setup(1f, 1f, inDelay, outDelay, null, inCompleteAction, null, outCompleteAction, new Color(0f, 0f, 0f, 0f));
		}

		public UIFadeInfo(float inDuration, float outDuration, float inDelay, float outDelay, Action inCompleteAction, Action outCompleteAction, Color color)
		{
			this.Setup(inDuration, outDuration, inDelay, outDelay, null, inCompleteAction, null, outCompleteAction, color);
		}

		public UIFadeInfo(float inDuration, float outDuration, float inDelay, float outDelay, Action inStartAction, Action inCompleteAction, Action outStartAction, Action outCompleteAction, Color color)
		{
			this.Setup(inDuration, outDuration, inDelay, outDelay, inStartAction, inCompleteAction, outStartAction, outCompleteAction, color);
		}

		public void Setup(float inDuration, float outDuration, float inDelay, float outDelay, Action inStartAction, Action inCompleteAction, Action outStartAction, Action outCompleteAction, Color color)
		{
			this._inDuration = inDuration;
			this._outDuration = outDuration;
			this._inDelay = inDelay;
			this._outDelay = outDelay;
			this._inStartAction = inStartAction;
			this._inCompleteAction = inCompleteAction;
			this._outStartAction = outStartAction;
			this._outCompleteAction = outCompleteAction;
			this._color = color;
		}
	}

	private UIFade.UIFadeInfo _info;

	private bool _autoDestroy;

	private UIButton _btnFade;

	/// <summary>
	/// Set only by InOut and never cleared, so once set, every later In also runs Out when it
	/// completes.
	/// </summary>
	private Action _inOut;

	public static string GetDefaultName()
	{
		return "UIFade";
	}

	public static UIFade Create(UIFade.UIFadeInfo info, bool autoDestroy = true)
	{
		UIFade ui = UIContainerBase.Create<UIFade>(UIFade.GetDefaultName(), 351114, false, null);
		ui.Setup(info, autoDestroy);
		return ui;
	}

	protected override void SetActivatedInputBack()
	{
		// The back input is disabled, so the fade cannot be dismissed with back.
		this._IsActivatedInputBack = false;
	}

	protected override void _Awake()
	{
		this.Open();
	}

	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(this._name, null);
	}

	protected override void SetChild()
	{
		base.SetChild();
		this._btnFade = UIContainerRoot.FindChildComponent<UIButton>(this.transform, "_btnFade");
	}

	public void Setup(UIFade.UIFadeInfo info, bool autoDestroy)
	{
		this._info = info;
		this._autoDestroy = autoDestroy;
		// Requires SetChild to have found _btnFade; the info color's alpha is the fade's starting
		// value.
		this._btnFade.Color = this._info._color;
	}

	public void In()
	{
		// Keeps the info color's RGB and targets alpha 1; with the default info it goes from
		// (0,0,0,0) to (0,0,0,1) over 1 second.
		Holoville.HOTween.Tweener item = Holoville.HOTween.HOTween.To(this._btnFade, this._info._inDuration, new Holoville.HOTween.TweenParms().Prop("Color", new Color(this._info._color.r, this._info._color.g, this._info._color.b, 1f)).Delay(this._info._inDelay).OnStart(new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.InStart)).OnComplete(new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.InComplete)));
		this._hotweenList.Add(item);
	}

	public void Out()
	{
		// Same RGB, alpha 0 after _outDelay, over _outDuration.
		Holoville.HOTween.Tweener item = Holoville.HOTween.HOTween.To(this._btnFade, this._info._outDuration, new Holoville.HOTween.TweenParms().Prop("Color", new Color(this._info._color.r, this._info._color.g, this._info._color.b, 0f)).Delay(this._info._outDelay).OnStart(new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.OutStart)).OnComplete(new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.OutComplete)));
		this._hotweenList.Add(item);
	}

	private void InStart()
	{
		if (this._info._inStartAction != null)
		{
			this._info._inStartAction();
		}
	}

	/// <summary>
	/// The user callback runs before the chained Out starts.
	/// </summary>
	private void InComplete()
	{
		if (this._info._inCompleteAction != null)
		{
			this._info._inCompleteAction();
		}
		if (this._inOut != null)
		{
			this._inOut();
		}
	}

	private void OutStart()
	{
		if (this._info._outStartAction != null)
		{
			this._info._outStartAction();
		}
	}

	private void OutComplete()
	{
		if (this._info._outCompleteAction != null)
		{
			this._info._outCompleteAction();
		}
		// Without autoDestroy the container stays open at alpha 0 after fading out.
		if (this._autoDestroy)
		{
			this.Close();
		}
	}

	public void InOut()
	{
		this._inOut = new Action(this.InOutAction);
		this.In();
	}

	private void InOutAction()
	{
		this.Out();
	}
}
