/*
 * Shows a popup confirming that the player has joined a guild. Create builds the container and
 * calls Setup straight away, so callers get a popup that is already open. Setup fills the popup
 * from GuildManager's current guild info. SetChild finds the widgets by name along a nested chain:
 * out background, then frame 1, then frames 2 and 3. Each lookup needs its parent to have been
 * found first. The OK tap and BackStepUI both end in Close, and CloseProccess destroys the
 * container through UIControlManager.
 */
using UnityEngine;
using m_UIContainerRoot = UIContainerRoot;
using System.Text;
using Holoville.HOTween;

// ClassBuildCode:920275600
public class UIGuildJoinComplete : UIContainerBase
{

	//=========================================================================
	// data member
	//=========================================================================
	#region DATA MEMBER

	protected BTButton _btnOutBg;

	protected SpriteText _txtTitle;

	protected BTButton _btnfram1;

	protected BTButton _btnfram2;

	protected SimpleSprite _imgEmblem;

	protected SpriteText _txtGuildName;

	protected SpriteText _txtGuildMemCount;

	protected PackedSprite _imgJoinAble;

	protected SpriteText _txtJoinMent;

	protected BTButton _btnfram3;

	protected SpriteText _txtWelcome;

	protected SpriteText _txtWelcomeMent;
		
	protected UIButton _btnOk;

	protected UIButton _btnInputBlock;

	#endregion







	//=========================================================================
	// function pointer
	//=========================================================================
	#region FUNCTION POINTER

	public UIGuildJoinComplete()
	{
	}

	public static string GetDefaultName()
	{
		return "UIGuildJoinComplete";
	}

	public static UIGuildJoinComplete Create()
	{
		UIGuildJoinComplete _container = UIContainerBase.Create<UIGuildJoinComplete>(GetDefaultName(), 567952, false, null);
		_container.Setup();

		return _container;
	}

	protected override void BackStepUI()
	{
		Close();
	}

	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_btnOutBg = m_UIContainerRoot.FindChildComponent<BTButton>(this.transform, "_btnOutBg");
		_txtTitle = m_UIContainerRoot.FindChildComponent<SpriteText>(_btnOutBg.transform, "_txtTitle");
		_btnOk = m_UIContainerRoot.AddInputDelegate<UIButton>(_btnOutBg.transform, "_btnOk", OnClickOk);
		_btnfram1 = m_UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btnfram1");
		// _btnfram2 is looked up under _btnfram1, so _btnfram1 must be resolved before this line
		// and before every lookup below that uses either frame.
		_btnfram2 = m_UIContainerRoot.FindChildComponent<BTButton>(_btnfram1.transform, "_btnfram2");
		_imgEmblem = m_UIContainerRoot.FindChildComponent<SimpleSprite>(_btnfram2.transform, "_imgEmblem");
		_txtGuildName = m_UIContainerRoot.FindChildComponent<SpriteText>(_btnfram2.transform, "_txtGuildName");
		_txtGuildMemCount = m_UIContainerRoot.FindChildComponent<SpriteText>(_btnfram2.transform, "_txtGuildMemCount");
		_imgJoinAble = m_UIContainerRoot.FindChildComponent<PackedSprite>(_btnfram2.transform, "_imgJoinAble");

		// The join message and frame 3 sit directly under frame 1, not under frame 2 like the
		// guild name, count and emblem.
		_txtJoinMent = m_UIContainerRoot.FindChildComponent<SpriteText>(_btnfram1.transform, "_txtJoinMent");

		_btnfram3 = m_UIContainerRoot.FindChildComponent<BTButton>(_btnfram1.transform, "_btnfram3");
		_txtWelcome = m_UIContainerRoot.FindChildComponent<SpriteText>(_btnfram3.transform, "_txtWelcome");
		_txtWelcomeMent = m_UIContainerRoot.FindChildComponent<SpriteText>(_btnfram3.transform, "_txtWelcomeMent");

	}
	public void Setup()
	{
		// The popup opens and plays its sound before guild info is checked. With no guild info it
		// stays open and keeps whatever text the prefab has.
		Open();

		UIContainerRoot.PlayUISound(UIConstants.UISound.effect_vip, 1f);

		GuildUtil.GuildInfo _guildInfo = SingletonBase<GuildManager>.Instance._guildManagement.GetGuildInfo();

		if (null == _guildInfo)
			return;

		// Localized texts come from offsets on UIGUILDJOINCOMPLETE: +1 is the title, +4 the OK
		// label, +2 the join message template and +3 the welcome heading.
		_txtTitle.Text = LocalizationUtil.GetMent(UIConstants.GuildCodeOffset.UIGUILDJOINCOMPLETE + 1);
		_btnOk.Text = LocalizationUtil.GetMent(UIConstants.GuildCodeOffset.UIGUILDJOINCOMPLETE + 4);

		_txtGuildName.Text = _guildInfo._name;
		StringBuilder _sb = new StringBuilder();
		
		// For a guild with 12 members and a maximum of 30, this builds "12/30" and then appends
		// the localized suffix from code 920275201.
		_sb.Append(_guildInfo._memberCount);
		_sb.Append("/");
		_sb.Append(SingletonBase<GuildManager>.Instance.GetMaxMemberCount());
		_sb.Append(LocalizationUtil.GetMent(920275201));
		_txtGuildMemCount.Text = _sb.ToString();

		// The join-state animation is selected directly by the guild's _state value.
		_imgJoinAble.PlayAnim(_guildInfo._state);

		// The emblem is only replaced when the data table knows the emblem code. Otherwise the
		// prefab sprite stays, and a known emblem is drawn at 88 by 88.
		if (true == SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(_guildInfo._emblemCode))
		{
			int _imgKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_guildInfo._emblemCode, "icon_img_key");
			ChangeSimpleSprite(_imgEmblem, _imgKey, 88, 88, false);
		}

		// The join message is the localized template combined with the guild name by
		// StringReplace. FontReplace then applies the colour tag to the result.
		Constants.StringReplace _sr = new Constants.StringReplace(LocalizationUtil.GetMent(UIConstants.GuildCodeOffset.UIGUILDJOINCOMPLETE + 2), _guildInfo._name);
		Constants.FontReplace _fp = new Constants.FontReplace(_sr._NewText, "[#C0AB84]");
		_txtJoinMent.Text = _fp._NewText;

		_txtWelcome.Text = LocalizationUtil.GetMent(UIConstants.GuildCodeOffset.UIGUILDJOINCOMPLETE + 3);
		// The welcome text is shown exactly as stored in the guild info, with no localization.
		_txtWelcomeMent.Text = _guildInfo._welcome;

	}

	protected void OnClickOk(ref POINTER_INFO ptr)
	{
		// Only a tap closes the popup; every other pointer event is ignored.
		if (POINTER_INFO.INPUT_EVENT.TAP != ptr.evt)
			return;

		UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_return, 1f);
		
		Close();
	}

	#endregion




}
