/*
 * Shows a floating status label over an actor while it has a timed abnormal state, with the
 * state's name, icon and remaining seconds. Update polls the actor every frame. While time
 * remains, it maps the current abnormal type to a data table key through SetDebuff, follows the
 * actor's position and refreshes the time text; once time runs out, it hides the label through
 * Off. _setBuffCode records which key is on screen, so the colour, name and icon are rebuilt only
 * when the state changes. In the last second, the background blinks through a looping fade.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

public class UIDebuff : UIContainerBase
{
	protected Actor _actor;

	protected Vector3 _offSet;

	protected PackedSprite _imgBg;

	protected SimpleSprite _imgDebuff;

	protected SpriteText _txtDebuffName;

	protected SpriteText _txtDebuffTime;

	protected SpriteText _txtDebuffTimeValue;

	protected Constants.AbnormalType _curAbnormal;

	protected int _setBuffCode;

	protected float _curAbnormalTime
	{
		get
		{
			// Reads 0 when there is no actor or its time is not positive, which sends Update down
			// the Off path in both cases.
			if (this._actor != null && this._actor._CurAbnormalTime > 0f)
			{
				return this._actor._CurAbnormalTime;
			}
			return 0f;
		}
	}

	public static string GetDefaultName()
	{
		return "UIDebuff";
	}

	protected override void SetActivatedInputBack()
	{
		base._IsActivatedInputBack = false;
	}

	public static UIDebuff Create(Actor actor)
	{
		UIDebuff ui = UIContainerBase.Create<UIDebuff>(UIDebuff.GetDefaultName(), 351103, false);
		ui.Setup(actor);
		return ui;
	}

	protected override void SetChild()
	{
		base.SetChild();
		this._imgBg = UIContainerRoot.FindChildComponent<PackedSprite>(base.transform, "_imgBg");
		this._imgDebuff = UIContainerRoot.FindChildComponent<SimpleSprite>(this._imgBg.transform, "_imgDebuff");
		this._txtDebuffName = UIContainerRoot.FindChildComponent<SpriteText>(this._imgBg.transform, "_txtDebuffName");
		this._txtDebuffTime = UIContainerRoot.FindChildComponent<SpriteText>(this._imgBg.transform, "_txtDebuffTime");
		this._txtDebuffTimeValue = UIContainerRoot.FindChildComponent<SpriteText>(this._imgBg.transform, "_txtDebuffTimeValue");
		this._imgBg.gameObject.SetActive(false);
	}

	public void Setup(Actor actor)
	{
		this._actor = actor;
		// Anchors the label the actor's height below its transform position, using a negative y.
		this._offSet = new Vector3(0f, -actor._Height, 0f);
		this._txtDebuffTime.Text = LocalizationUtil.GetMent(920405101);
		// 0 means nothing is shown, so the first SetDebuff sets the label up in full.
		this._setBuffCode = 0;
	}

	public void SetDebuff()
	{
		// Abnormal types without a case keep 0, which hides the label.
		int buffCode = 0;
		switch (this._curAbnormal)
		{
		case Constants.AbnormalType.Slow:
			buffCode = 330130003;
			break;
		case Constants.AbnormalType.Slow_Ice:
			buffCode = 330130017;
			break;
		case Constants.AbnormalType.Slow_Tree:
			buffCode = 330130018;
			break;
		case Constants.AbnormalType.Stun:
			buffCode = 330130001;
			break;
		case Constants.AbnormalType.Sleep:
			buffCode = 330130004;
			break;
		case Constants.AbnormalType.Fear:
			buffCode = 330130007;
			break;
		case Constants.AbnormalType.Stone:
			buffCode = 330130008;
			break;
		case Constants.AbnormalType.Frozen:
			buffCode = 330130019;
			break;
		case Constants.AbnormalType.Magnet:
			buffCode = 330130009;
			break;
		}
		if (buffCode > 0)
		{
			// If the key is the same as last frame, nothing is redone here; Update keeps the time
			// text current.
			if (this._setBuffCode != buffCode)
			{
				switch (this._curAbnormal)
				{
				case Constants.AbnormalType.Slow:
					this._txtDebuffName.SetColor(new Color(0.3922f, 0.9608f, 0.6196f));
					break;
				case Constants.AbnormalType.Slow_Ice:
					this._txtDebuffName.SetColor(new Color(0.3922f, 0.9608f, 0.6196f));
					break;
				case Constants.AbnormalType.Slow_Tree:
					this._txtDebuffName.SetColor(new Color(0.3922f, 0.9608f, 0.6196f));
					break;
				case Constants.AbnormalType.Stun:
					this._txtDebuffName.SetColor(new Color(1f, 0.9333f, 0.3765f));
					break;
				case Constants.AbnormalType.Sleep:
					this._txtDebuffName.SetColor(new Color(0.796f, 0.6157f, 1f));
					break;
				case Constants.AbnormalType.Fear:
					this._txtDebuffName.SetColor(new Color(1f, 0.4078f, 0.1176f));
					break;
				case Constants.AbnormalType.Stone:
					this._txtDebuffName.SetColor(new Color(0.8431f, 0.8275f, 0.6941f));
					break;
				case Constants.AbnormalType.Frozen:
					this._txtDebuffName.SetColor(new Color(0.0039f, 0.996f, 0.9843f));
					break;
				case Constants.AbnormalType.Magnet:
					this._txtDebuffName.SetColor(new Color(1f, 0.9333f, 0.3765f));
					break;
				}
				// Restores full opacity in case a blink tween left the background faded.
				this._imgBg.SetColor(new Color(1f, 1f, 1f, 1f));
				this._imgBg.gameObject.SetActive(true);
				int nameCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buffCode, "name_code");
				this._txtDebuffName.Text = LocalizationUtil.GetMent(nameCode);
				this._txtDebuffTimeValue.Text = this._curAbnormalTime.ToString("0.0");
				int iconKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buffCode, "icon_img_key");
				// A non-positive icon key leaves the previous icon in place.
				if (iconKey > 0)
				{
					ChangeSimpleSprite(this._imgDebuff, iconKey, 60, 60, false, null, false);
				}
				this._setBuffCode = buffCode;
				return;
			}
		}
		else
		{
			this.Off();
		}
	}

	protected void UpdatePosition()
	{
		if (this._actor == null)
		{
			return;
		}
		Vector3 position = UIControlManager.PositionToUICoordinate(this._actor.transform.position + this._offSet, this._UIConainerInfo._UILayer);
		base.transform.position = position;
	}

	private void Update()
	{
		if (this._curAbnormalTime > 0f)
		{
			// _curAbnormalTime was positive, so _actor is known to be non-null here.
			this._curAbnormal = this._actor._CurrentAbnormal;
			this.SetDebuff();
			if (this._setBuffCode > 0)
			{
				this.UpdatePosition();
				this._txtDebuffTimeValue.Text = this._curAbnormalTime.ToString("0.0");
				// A state renewed above one second stops the blink. Below one second, a 0.4 second
				// linear fade from opaque to 0.3 alpha is started once, and it restarts endlessly
				// (-1 loops) until killed.
				if (this._curAbnormalTime >= 1f && HOTween.IsTweening(this._imgBg))
				{
					HOTween.Kill(this._imgBg);
				}
				if (!HOTween.IsTweening(this._imgBg) && this._curAbnormalTime < 1f)
				{
					this._imgBg.SetColor(new Color(1f, 1f, 1f, 1f));
					Tweener item = HOTween.To(this._imgBg, 0.4f, new TweenParms().Prop("Color", new PlugColor(new Color(1f, 1f, 1f, 0.3f))).Ease(EaseType.Linear).Loops(-1, LoopType.Restart));
					this._hotweenList.Add(item);
				}
			}
		}
		else
		{
			this.Off();
		}
	}

	protected void Off()
	{
		// Killing the tween and clearing _setBuffCode make the next active state rebuild from
		// scratch with an opaque background.
		HOTween.Kill(this._imgBg);
		this._imgBg.gameObject.SetActive(false);
		this._setBuffCode = 0;
	}
}
