/*
 * A popup shown once a guild is founded. Create makes the container and calls Setup, which opens
 * it, plays a sound and fills the guild name, member count, emblem and message from the guild
 * manager's current guild info. SetChild resolves the child widgets along a fixed nesting path and
 * wires the OK button's input to OnClickOk. Either the back input or an OK tap ends in Close,
 * whose process closes any open guild info management container and then destroys this one.
 */
using System.Text;
using UnityEngine;

public class UIGuildFoundingComplete : UIContainerBase
{
	//Button
	protected BTButton _btnOutBg;
	protected BTButton _btnfram1;
	protected BTButton _btnfram2;
	protected SimpleSprite _imgEmblem;
	protected SpriteText _txtGuildName;
	protected SpriteText _txtGuildMemCount;
	protected PackedSprite _imgJoinAble;
	protected SpriteText _txtMent;
	protected UIButton _btnOk;
	protected PackedSprite _imgFoundingGuild;
	protected UIButton _btnInputBlock;

	public static string GetDefaultName()
	{
		return "UIGuildFoundingComplete";
	}

	public override void OnInputBack()
	{
		Close();
	}

	protected override void CloseProccess()
	{
		// The management container is closed only if it exists, and this popup is destroyed in
		// every case.
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIGuildInfoManagement.GetDefaultName()) == true)
		{
			SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIGuildInfoManagement.GetDefaultName());
		}
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public static UIGuildFoundingComplete Create()
	{
		var container = Create<UIGuildFoundingComplete>(GetDefaultName(), 567938, false, null);
		container.Setup();
		return container;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_btnOutBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnOutBg");
		// Each lookup searches under the transform found on the line before, so these lines must
		// stay in nesting order.
		_btnfram1 = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btnfram1");
		_btnfram2 = UIContainerRoot.FindChildComponent<BTButton>(_btnfram1.transform, "_btnfram2");
		_imgEmblem = UIContainerRoot.FindChildComponent<SimpleSprite>(_btnfram2.transform, "_imgEmblem");
		_txtGuildName = UIContainerRoot.FindChildComponent<SpriteText>(_btnfram2.transform, "_txtGuildName");
		_txtGuildMemCount = UIContainerRoot.FindChildComponent<SpriteText>(_btnfram2.transform, "_txtGuildMemCount");
		_imgJoinAble = UIContainerRoot.FindChildComponent<PackedSprite>(_btnfram2.transform, "_imgJoinAble");
		_txtMent = UIContainerRoot.FindChildComponent<SpriteText>(_btnfram1.transform, "_txtMent");
		_btnOk = UIContainerRoot.AddInputDelegate<UIButton>(_btnOutBg.transform, "_btnOk", new EZInputDelegate(OnClickOk));
		_imgFoundingGuild = UIContainerRoot.FindChildComponent<PackedSprite>(_btnOutBg.transform, "_imgFoundingGuild");
	}

	public void Setup()
	{
		Open();
		UIContainerRoot.PlayUISound(UIConstants.UISound.effect_vip);

		GuildUtil.GuildInfo guildInfo = SingletonBase<GuildManager>.Instance._guildManagement.GetGuildInfo();
		// With no guild info the popup is already open, so its widgets keep whatever the prefab
		// shows.
		if (guildInfo == null) return;

		_txtGuildName.Text = guildInfo._name;

		var strBuilder = new StringBuilder();
		// Builds "count/max" plus a localized suffix, so 1 member with a maximum of 30 gives
		// "1/30" followed by that suffix.
		strBuilder.Append(guildInfo._memberCount);
		strBuilder.Append("/");
		strBuilder.Append(SingletonBase<GuildManager>.Instance.GetMaxMemberCount());
		strBuilder.Append(LocalizationUtil.GetMent(920275201));		//명


		_txtGuildMemCount.Text = strBuilder.ToString();
		_imgJoinAble.PlayAnim(1); //가입 가능

		// The emblem sprite is swapped, at 80 by 80, only when the emblem code is in the data
		// table.
		if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(guildInfo._emblemCode) == true)
		{
			int icon_img_key			= (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(guildInfo._emblemCode, "icon_img_key");
			ChangeSimpleSprite(_imgEmblem, icon_img_key, 80, 80);
		}

		// The localized message has the guild name substituted into it, and then the colour tag is
		// applied to the result.
		Constants.StringReplace strReplace	= new Constants.StringReplace(LocalizationUtil.GetMent(920275202), new []{guildInfo._name});
		Constants.FontReplace fontRaplace	= new Constants.FontReplace(strReplace._NewText, "[#C0AB84]");

		_txtMent.Text = fontRaplace._NewText;
		_btnOk.Text = LocalizationUtil.GetMent(920275203);
	}

	protected void OnClickOk(ref POINTER_INFO ptr)
	{
		// Only a tap closes the popup, so other pointer events on the button do nothing.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_return);
			Close();
		}
	}
}
