/*
 * Shows a level-up popup for the normal or Paragon level track. It fills in the level text and an
 * optional new-feature description, opens with a scale-in tween, plays a sound and shrinks itself
 * closed three seconds after the open tween ends. Create builds the container and calls Init,
 * which either opens at once or hides the container while a quest chapter start or end container
 * exists. LateUpdate then keeps trying until it can open. Back input, a tap and the auto-close
 * tween all end in OnClickOk and Close, whose CloseProccess destroys the particle, runs the
 * caller's callback and destroys the container.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using OBTARIX;

public class UILevelUnlockPopup : UIContainerBase
{
	private Transform _container;
	private BTButton _imgBg;
	private PackedSprite _imgLine;
	private SpriteText _txtMassege;
	private SpriteText _txtLevel;
	private SpriteText _txtLevelUp;
	private SpriteText _txtNewFunsion;
	private UIButton _btnOk;

	private UIParticleController _uiLevelUnlockPopupParticle;

	private Action _closeCallback;

	private int curLevel;
	private LevelType curLevelType;

	public static string GetDefaultName()
	{
		return "UILevelUnlockPopup";
	}
	
	protected override void SetChild()
	{
		_container = this.transform.FindChild("_container");

		_imgBg = UIContainerRoot.FindChildComponent<BTButton>(_container, "_imgBg");
		_imgLine = UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgLine");
		_txtMassege = UIContainerRoot.FindChildComponent<SpriteText>(_container, "_txtMassege");
		_txtLevel = UIContainerRoot.FindChildComponent<SpriteText>(_container, "_txtLevel");
		_txtLevelUp = UIContainerRoot.FindChildComponent<SpriteText>(_container, "_txtLevelUp");
		_txtNewFunsion = UIContainerRoot.FindChildComponent<SpriteText>(_container, "_txtNewFunsion");
		// The OK button gets its tap handler here and is then deactivated, but OnClickOk and Init
		// still use its transform and text, so the field must stay assigned.
		_btnOk = UIContainerRoot.AddInputDelegate<UIButton>(_container, "_btnOk", ClickOkButton);

		if (_btnOk != null)
		{
			_btnOk.gameObject.SetActive(false);
		}

		_uiLevelUnlockPopupParticle = UIContainerRoot.CreateChild<UIParticleController>(_container, 567705, "UILevelUnlockPopupParticle", new Vector3(0f, 90f, -24f));
		// Records the particle together with the same resource key it was created from, in the
		// base class's collection.
		_UnloadPathKeyParticle.Add(_uiLevelUnlockPopupParticle, 567705);
	
	}
	
	public static UILevelUnlockPopup Create(int level, LevelType levelType, Action closeCallback)
	{
		UILevelUnlockPopup instance = Create<UILevelUnlockPopup>(
			GetDefaultName(),
			351128,
			false);

		instance.Init(level, levelType, closeCallback);

		return instance;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		// Back input takes the same route as a tap, including the click animation and the sound.
		OnClickOk();
	}


	public void Init(int level, LevelType levelType, Action closeCallback)
	{
		curLevel = level;
		curLevelType = levelType;

		StringBuilder _txtDescBuilder = new StringBuilder();
		int _newFunctionDescTextCode = 0;

		// Paragon gets purple colour markup and a localized template with the level substituted
		// into it; every other value, Normal included, falls into the default branch.
		switch (levelType)
		{
			case LevelType.Paragon:
				{
					// The background control is disabled only for Paragon, and the line sprite
					// plays animation "1" here and "0" in the default branch.
					_imgBg.controlIsEnabled = false;
					_imgLine.PlayAnim("1");
					// Because this code is fixed and positive, the Paragon case always shows the
					// new-feature label.
					_newFunctionDescTextCode = 903102001;
					_txtDescBuilder.Append("[#DE62F4]");
					Constants.StringReplace stringLevel =
									new Constants.StringReplace(
											LocalizationUtil.GetMent(920208102), 
											level.ToString()
									);
					_txtDescBuilder.Append(stringLevel._NewText);
					_txtLevel.Text = _txtDescBuilder.ToString();
					_txtDescBuilder.Length = 0; 
					break;
				}
			case LevelType.Normal:	
			default:
				{
					_imgBg.controlIsEnabled = true;
					_imgLine.PlayAnim("0");
					// The table row is found by adding the level to a base, so level 25 reads row
					// 310110025; if that row has no contents_text_code, the code stays 0 and the
					// grey fallback message is shown.
					int levelTable = 310110000 + level;
					if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(levelTable, "contents_text_code"))
					{
						_newFunctionDescTextCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(levelTable, "contents_text_code");
					}
					_txtDescBuilder.Append("[#FFFFFF]");
					// "N0" formats with group separators and no decimals, so 1234 becomes "1,234"
					// under a culture that uses commas.
					_txtDescBuilder.Append(level.ToString("N0"));
					_txtDescBuilder.Append( "  ");
					_txtDescBuilder.Append(LocalizationUtil.GetMent(920208002));
					_txtLevel.Text = _txtDescBuilder.ToString();
					_txtDescBuilder.Length = 0;
					break;
				}
		}


		_closeCallback = closeCallback;
		
		_txtLevelUp.Text = LocalizationUtil.GetMent(920208001);
		// A positive code shows the new-feature label and the looked-up description; zero hides
		// the label and shows a fallback message tinted mid-grey (0.5, 0.5, 0.5).
		if (0 < _newFunctionDescTextCode)
		{
			_txtNewFunsion.gameObject.SetActive(true);
			_txtNewFunsion.Text = LocalizationUtil.GetMent(920208003);
			_txtMassege.Text = LocalizationUtil.GetMent(_newFunctionDescTextCode);
		}
		else
		{
			_txtNewFunsion.gameObject.SetActive(false);
			_txtMassege.Text = LocalizationUtil.GetMent(920208005);
			_txtMassege.SetColor(new Color(0.5f, 0.5f, 0.5f, 1f));
		}
		_btnOk.Text = LocalizationUtil.GetMent(920208004);

		if (_uiLevelUnlockPopupParticle != null)
		{
			// Stop before Play restarts the effect from the beginning even if it is already
			// running.
			_uiLevelUnlockPopupParticle.Stop();
			_uiLevelUnlockPopupParticle.Play();
		}

		// Opening is deferred while a chapter start or end container exists, and the content is
		// hidden so nothing shows until LateUpdate opens it.
		if ((!SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIQuestChapterStart.GetDefaultName()))
			&& (!SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIQuestChapterEnd.GetDefaultName())))
		{
			Open();				
		}
		else
		{
			_container.gameObject.SetActive(false);
		}

		UIContainerRoot.TransformEffect(this.transform, null);
	}

	void LateUpdate()
	{
		// Each frame, while the base class's _isOpened flag is false and neither chapter container
		// exists, this calls Open to finish the open that Init deferred.
		if (_isOpened == false && 
			(!SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIQuestChapterStart.GetDefaultName())) &&
			(!SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIQuestChapterEnd.GetDefaultName())) )
		{
			Open();
		}
	}

	protected override void OpenProccess()
	{
		_container.gameObject.SetActive(true);

		// Starts at 80% scale and tweens to full size over 0.2 seconds with EaseOutBack, which
		// overshoots slightly before settling.
		_container.localScale = new Vector3(0.8f, 0.8f, 1f);

		Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To(_container, 0.2f, 
					new Holoville.HOTween.TweenParms()
										.Prop("localScale", new Vector3(1f, 1f, 1f))
										.Ease(Holoville.HOTween.EaseType.EaseOutBack)
										.OnComplete(OnCompleteOpen));

		_hotweenList.Add(tweener);
	}

	public void OnCompleteOpen()
	{
		UIContainerRoot.PlayUISound(UIConstants.UISound.effect_vip, 1f, false);

		// The three-second auto-close timer starts only once the open tween has completed.
		StartCoroutine(AutoClose());
	}

	IEnumerator AutoClose()
	{
		yield return new WaitForSeconds(3f);

		// Shrinks to zero over 0.6 seconds and then calls OnClickOk, so an auto-close also plays
		// the button click animation and sound.
		Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To(_container, 0.6f, 
			new Holoville.HOTween.TweenParms()
			.Prop("localScale", new Vector3(0f, 0f, 0f))
			.Ease(Holoville.HOTween.EaseType.EaseOutBack)
			.OnComplete(OnClickOk));
		_hotweenList.Add(tweener);
	}

	protected void ClickOkButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Releases other controls' hold on input, keeping only this pointer, before closing.
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			OnClickOk();
		}
	}

	private void OnClickOk()
	{
		UIContainerRoot.PlayClickAction(_btnOk.transform, null);

		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
		
		Close();
		
	}

	protected override void CloseProccess()
	{
		// The particle is destroyed first and the callback runs next, while this container still
		// exists; the container itself is destroyed last.
		if (_uiLevelUnlockPopupParticle != null)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_uiLevelUnlockPopupParticle.gameObject, 0f);
		}

		if (_closeCallback != null)
		{
			_closeCallback();
		}

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(this._name, null);
	}
}
