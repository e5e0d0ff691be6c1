/*
 * Shows a received party invitation and sends the player's answer to it. Create places the popup
 * in the InvitationTicket group, and Setup stores the invite, fills the title, portrait, name line
 * and description, then opens it. Accept asks the channel protocol to inform the party server. On
 * success with a known party address, it sets friend matching info, replies to the sender with an
 * accept, and shows a wait countdown whose cancel releases the party net manager. Both buttons
 * clear the current received invite and close, and closing destroys the container.
 */
using UnityEngine;
using static ProudNetClient;

public class UIPartyInvitePopup : UIContainerBase
{
	SpriteText _txtTitle;
	PackedSprite _imgPortrait;
	SpriteText _txtName;
	SpriteText _txtDesc;
	UIButton _btnAccept;
	UIButton _btnRefuse;

	/// <summary>
	/// The received invite is kept so that the button handlers can read the sender's seq and the
	/// stage code.
	/// </summary>
	PartyInviteRecvContext.PartyInviteInfoRecv _partyInviteInfo;

	public static string GetDefaultName()
	{
		return "UIPartyInvitePopup";
	}

	public static UIPartyInvitePopup Create(PartyInviteRecvContext.PartyInviteInfoRecv patyInviteInfo)
	{
		UIPartyInvitePopup ui = UIContainerBase.Create<UIPartyInvitePopup>(GetDefaultName(), UIGroupConstants.UIGroup.InvitationTicket);
		ui.Setup(patyInviteInfo);

		return ui;
	}

	void Setup(PartyInviteRecvContext.PartyInviteInfoRecv patyInviteInfo)
	{
		_partyInviteInfo = patyInviteInfo;

		_txtTitle.Text = LocalizationUtil.GetMent(920202701);

		// Class codes 300000001 to 300000005 pick portrait animations 0 to 4; any other code
		// leaves the portrait as it is.
		switch(_partyInviteInfo._sendCharClassCode)
		{
		case 300000001:	_imgPortrait.PlayAnim(0);	break;
		case 300000002:	_imgPortrait.PlayAnim(1);	break;
		case 300000003:	_imgPortrait.PlayAnim(2);	break;
		case 300000004:	_imgPortrait.PlayAnim(3);	break;
		case 300000005:	_imgPortrait.PlayAnim(4);	break;
		}

		// For level 30, paragon 5 and name "Name", this builds "[#ffff00]Lv.30[#de62f4](5)
		// [#ffff00]Name".
		string sendCharInfo = string.Format("[#ffff00]Lv.{0}[#de62f4]({1}) [#ffff00]{2}", _partyInviteInfo._sendCharNormalLevel, _partyInviteInfo._sendCharParagonLevel, _partyInviteInfo._sendCharName);
		_txtName.Text = sendCharInfo;

		Constants.StringReplace strRep = new Constants.StringReplace(LocalizationUtil.GetMent(920202702), new string[]{ _partyInviteInfo._sendCharName });
		_txtDesc.Text = strRep._NewText;

		_btnAccept.Text = LocalizationUtil.GetMent(920202703);
		_btnRefuse.Text = LocalizationUtil.GetMent(920202704);

		Open();
	}

	protected override void SetActivatedInputBack()
	{
		// Will Override (set _IsActivatedInputBack)
		_IsActivatedInputBack = true;
	}

	/// <summary>
	/// Left empty, so the back key does not dismiss the invite; the player has to accept or refuse.
	/// </summary>
	public override void OnInputBack()
	{
	}

	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetChild()
	{
		base.SetChild();

		_txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(this.transform, "_imgBg/_txtTitle");
		_imgPortrait = UIContainerRoot.FindChildComponent<PackedSprite>(this.transform, "_imgBg/_imgContentBg/_imgNameFrame/_imgPortrait");
		_txtName = UIContainerRoot.FindChildComponent<SpriteText>(this.transform, "_imgBg/_imgContentBg/_imgNameFrame/_txtName");
		_txtDesc = UIContainerRoot.FindChildComponent<SpriteText>(this.transform, "_imgBg/_imgContentBg/_txtDesc");

		_btnAccept = UIContainerRoot.AddInputDelegate<UIButton>(this.transform, "_imgBg/_btnAccept", OnClickAccept);
		_btnRefuse = UIContainerRoot.AddInputDelegate<UIButton>(this.transform, "_imgBg/_btnRefuse", OnClickRefuse);
	}

	void OnClickAccept(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) 
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

			// The response lambda runs later, but the invite is cleared and the popup closed right
			// after the request is sent, without waiting for it.
			ProtocolManager.Instance.channelUrlProtocol.RequestInformPartyServer((bool isSuccess) =>
			{
				if(isSuccess)
				{
					// Matching and the accept reply go out only if PartyNetManager holds a
					// non-empty IP and a nonzero port.
					if(!string.IsNullOrEmpty(SingletonGameObjectBase<PartyNetManager>.Instance._Ip) &&
						SingletonGameObjectBase<PartyNetManager>.Instance._Port != 0)
					{
						SingletonGameObjectBase<PartyNetManager>.Instance.SetMatchingInfo(Constants.StagePlayingInfo.StartMatchingType.Friend,
							_partyInviteInfo._stageCode, _partyInviteInfo._sendCharSeq);
						SingletonGameObjectBase<ChannelNetClient>.Instance.RequestPartyFriendInviteResponse(_partyInviteInfo._sendCharSeq, 
							PartyInviteRecvContext.PartyInviteResponse.InviteeAccept);

						// Cancelling the countdown releases the PartyNetManager singleton.
						UIPartyRandomWaitCountdown.Create(LocalizationUtil.GetMent(920202601), () =>
						{
							SingletonGameObjectBase<PartyNetManager>.ReleaseInstance();
						});
					}
				}
			});

			SingletonGameObjectBase<ChannelNetClient>.Instance.ClearCurPartyInviteRecv();
			Close();
		}
	}

	void OnClickRefuse(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) 
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

			// A refusal is sent to the inviter at once as InviteeCancel, with no server round trip
			// first.
			SingletonGameObjectBase<ChannelNetClient>.Instance.RequestPartyFriendInviteResponse(_partyInviteInfo._sendCharSeq, 
				PartyInviteRecvContext.PartyInviteResponse.InviteeCancel);
			SingletonGameObjectBase<ChannelNetClient>.Instance.ClearCurPartyInviteRecv();
			Close();
		}
	}
}
