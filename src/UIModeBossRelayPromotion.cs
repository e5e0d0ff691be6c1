/*
 * Congratulates the player on moving up a league. It shows the league's animated emblem and name,
 * a congratulation line and, for the leagues above Junior, an explanation text. Create runs Setup,
 * which fills the texts by league and plays an effect sound and a transform effect. While a given
 * tutorial is active, Setup also keeps the panel's buttons hidden until the tutorial ends.
 * Confirming or pressing back closes the popup and, if a UICommonMode container exists, runs its
 * grade change effect.
 */
using System.Collections;
using UnityEngine;

public class UIModeBossRelayPromotion : UIContainerBase 
{
	protected UIButton		_btnBlock;
	protected BTButton		_btn;
	protected UIButton		_btnOk;
	protected SpriteText	_txtOk;
	protected PackedSprite	_imgLeague;
	protected SpriteText	_txtLeague;
	protected SpriteText	_txtCongraturation;
	protected SpriteText	_txtExplain;

	public static string GetDefaultName()
	{
		return "UIModeBossRelayPromotion";
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		OnClickOk();
	}
	
	protected	override void	_Awake()
	{
		Open();
	}

	protected	override void	CloseProccess()
	{
		base.CloseProccess();

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public static UIModeBossRelayPromotion Create(LeagueType league)
	{
		UIModeBossRelayPromotion container = UIContainerBase.Create<UIModeBossRelayPromotion>(GetDefaultName(), 567741);
		container.Setup(league);

		return container;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_btnBlock						= UIContainerRoot.FindChildComponent<UIButton>(transform, "_btnBlock");
		_btn							= UIContainerRoot.FindChildComponent<BTButton>(transform, "_btn");
		_btnOk							= UIContainerRoot.AddInputDelegate<UIButton>(_btn.transform, "_btnOk", OnClickOk);
		_txtOk							= UIContainerRoot.FindChildComponent<SpriteText>(_btnOk.transform, "_txtOk");
		_imgLeague						= UIContainerRoot.FindChildComponent<PackedSprite>(_btn.transform, "_imgLeague");
		_txtLeague						= UIContainerRoot.FindChildComponent<SpriteText>(_imgLeague.transform, "_txtLeague");
		_txtCongraturation				= UIContainerRoot.FindChildComponent<SpriteText>(_btn.transform, "_txtCongraturation");
		_txtExplain						= UIContainerRoot.FindChildComponent<SpriteText>(_btn.transform,"_txtExplain");
	}
	
	public void Setup(LeagueType league)
	{
		string leagueName	= string.Empty;

		// Each listed league plays the emblem animation named after its enum value and sets the
		// matching localized name. Junior sets no explanation, so _txtExplain keeps its earlier
		// text. A league value not listed leaves the emblem, name and explanation untouched.
		switch(league)
		{
			case LeagueType.Junior:
				{
					_imgLeague.PlayAnim(league.ToString());
					leagueName	= LocalizationUtil.GetMent(920233101);
					_txtLeague.Text		= leagueName;
				}
				break;
			case LeagueType.Veteran:
				{
					_imgLeague.PlayAnim(league.ToString());
					leagueName	= LocalizationUtil.GetMent(920233102);
					_txtLeague.Text		= leagueName;

					// The localized explanation is passed through FontReplace with "[#FFFFFF]",
					// and its _NewText is what gets shown.
					Constants.FontReplace fr = new Constants.FontReplace(LocalizationUtil.GetMent(920235102), "[#FFFFFF]");
					_txtExplain.Text = fr._NewText;
				}
				break;
			case LeagueType.Hero:
				{
					_imgLeague.PlayAnim(league.ToString());
					leagueName	= LocalizationUtil.GetMent(920233103);
					_txtLeague.Text		= leagueName;

					Constants.FontReplace fr = new Constants.FontReplace(LocalizationUtil.GetMent(920235103), "[#FFFFFF]");
					_txtExplain.Text = fr._NewText;
				}
				break;
			case LeagueType.Grand:
				{
					_imgLeague.PlayAnim(league.ToString());
					leagueName	= LocalizationUtil.GetMent(920233104);
					_txtLeague.Text		= leagueName;

					Constants.FontReplace fr = new Constants.FontReplace(LocalizationUtil.GetMent(920235104), "[#FFFFFF]");
					_txtExplain.Text = fr._NewText;
				}
				break;
			case LeagueType.Master:
				{
					_imgLeague.PlayAnim(league.ToString());
					leagueName	= LocalizationUtil.GetMent(920233105);
					_txtLeague.Text		= leagueName;

					Constants.FontReplace fr = new Constants.FontReplace(LocalizationUtil.GetMent(920235105), "[#FFFFFF]");
					_txtExplain.Text = fr._NewText;
				}
				break;
		}

		_txtOk.Text					= LocalizationUtil.GetMent(920800001);
		_txtCongraturation.Text		= LocalizationUtil.GetMent(920235101);

		UIContainerRoot.PlayUISound(UIConstants.UISound.effect_vip, 1.0f);

		// The buttons are hidden only when tutorial 500116001 is present at setup. Otherwise they
		// stay visible from the start.
		if(SingletonGameObjectBase<QuestManager>.Instance.FindTutorial(500116001) != null)
		{
			StartCoroutine(WaitForCompulsionTutorial());
		}

        UIContainerRoot.TransformEffect(transform);
	}

	/// <summary>
	/// Hides the panel and its blocker button, checks for the tutorial once per frame, and shows
	/// both again once FindTutorial returns null. The OK button is therefore out of reach for as
	/// long as the tutorial lasts.
	/// </summary>
	private IEnumerator WaitForCompulsionTutorial()
	{
		_btn.gameObject.SetActive(false);
		_btnBlock.gameObject.SetActive(false);
		while(SingletonGameObjectBase<QuestManager>.Instance.FindTutorial(500116001) != null)
		{
			yield return 0;
		}
		_btn.gameObject.SetActive(true);
		_btnBlock.gameObject.SetActive(true);
	}

	protected void OnClickOk(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
			OnClickOk();
		}
	}

	/// <summary>
	/// Close is called before the common mode lookup, so the grade change effect runs as this popup
	/// closes. When no such container exists, or it is not a UICommonMode, nothing more happens.
	/// </summary>
	private void OnClickOk()
	{
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1.0f);
		Close();

		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICommonMode.GetDefaultName()))
		{
			UICommonMode common	= SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICommonMode.GetDefaultName()) as UICommonMode;
			if(common != null)
			{
				common.GradeChangeEffect();
			}
		}
	}
}
