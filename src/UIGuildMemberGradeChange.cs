/*
 * Shows a popup for changing a guild member's grade. Setup stores the target member, and it
 * returns without opening unless the caller is Master or ViceMaster. It adds one selectable slot
 * per offered grade, and the change button stays disabled until SetSelect. SetGrade records the
 * chosen grade, and OnClickChange branches on it: ask for confirmation, block the change, or send
 * it. RequestChangeGrade sends the change through GuildManager. On success it closes the popup,
 * shows a notice and requests the member list again.
 */
using UnityEngine;
using m_UIContainerRoot = UIContainerRoot;
using System;
using System.Collections.Generic;


public class UIGuildMemberGradeChange : UIContainerBase
{
	protected UIButton _btnOutRange;

	protected BTButton _btOut;

	protected BTButton _btIn;

	protected UIScrollList _scrListGrade;

	protected UIButton _btnChange;

	protected SpriteText _txtChange;

	protected UIButton _btnClose;

	protected SpriteText _txtTitle;

	/// <summary>
	/// Holds the slot components created for this popup so that SetSelect can highlight one of
	/// them; Setup clears it.
	/// </summary>
	private List<UIGuildMemberGradeChangeSlotBase> slotBaseList = new List<UIGuildMemberGradeChangeSlotBase>();

	private GuildUtil.GradeType	_myGradeType;
	/// <summary>
	/// Only SetGrade sets this field. SetSelect changes the highlight but not this value, and
	/// OnClickChange acts on whatever it holds.
	/// </summary>
	private GuildUtil.GradeType	_targetGradeType;
	private GuildUtil.MemberInfo _targetMemberInfo;

	public UIGuildMemberGradeChange()
	{
	}
	public static string GetDefaultName()
	{
		return "UIGuildMemberGradeChange";
	}
	public static UIGuildMemberGradeChange Create( GuildUtil.MemberInfo targetMemberInfo, GuildUtil.GradeType myGradeType)
	{
		UIGuildMemberGradeChange _container = UIContainerBase.Create<UIGuildMemberGradeChange>(GetDefaultName(), 4315, false, null);

		if (null == _container)
			return null;
		
		_container.Setup( targetMemberInfo, myGradeType );

		return _container;
	}
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}
	public override void OnInputBack()
	{
		Close();
	}
	protected override void CloseProccess()
	{
		// The base close runs first, and then the container is destroyed by name.
		base.CloseProccess();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	protected override void SetChild()
	{
		base.SetChild();

		_btOut = m_UIContainerRoot.FindChildComponent<BTButton>(this.transform, "_btOut");
		
		_btIn = m_UIContainerRoot.FindChildComponent<BTButton>(_btOut.transform, "_btIn");
		_scrListGrade = m_UIContainerRoot.FindChildComponent<UIScrollList>(_btIn.transform, "_scrListGrade");

		_btnChange = m_UIContainerRoot.AddInputDelegate<UIButton>(_btOut.transform, "_btnChange", OnClickChange);
		_txtChange = m_UIContainerRoot.FindChildComponent<SpriteText>(_btnChange.transform, "_txtChange");

		_btnClose = m_UIContainerRoot.AddInputDelegate<UIButton>(_btOut.transform, "_btnClose", OnClickClose);

		_txtTitle = m_UIContainerRoot.FindChildComponent<SpriteText>(_btOut.transform, "_txtTitle");
	}
	
	public void Setup( GuildUtil.MemberInfo targetMemberInfo, GuildUtil.GradeType myGradeType )
	{
		// For any other grade the container stays created but is neither filled nor opened.
		if( GuildUtil.GradeType.Master != myGradeType
		    && GuildUtil.GradeType.ViceMaster != myGradeType)
			return;
		
		_targetMemberInfo = targetMemberInfo;
		_myGradeType = myGradeType;

		slotBaseList.Clear();

		// The Master slot depends on the local member's grade in GuildManager, not on the
		// myGradeType argument. A Master sees Master, ViceMaster and Member slots, while a
		// ViceMaster sees only the last two.
		if(SingletonBase<GuildManager>.Instance._guildManagement.GetMemberInfo().GetGrade() == GuildUtil.GradeType.Master)
		{
			CreateSlot(GuildUtil.GradeType.Master);
		}

		CreateSlot(GuildUtil.GradeType.ViceMaster);
		CreateSlot(GuildUtil.GradeType.Member);

		// The change button stays disabled until a grade is selected.
		SetActiveChangeBtn( false );
		
		for( int i = 0; i < slotBaseList.Count; ++i )
		{
			slotBaseList[i].SetSelect(false);
		}

		_txtTitle.Text =  LocalizationUtil.GetMent( UIConstants.GuildCodeOffset.UIGuildMemberGradeChange + 9 );
		_txtChange.Text =  LocalizationUtil.GetMent( UIConstants.GuildCodeOffset.UIGuildMemberGradeChange + 14 );

		Open();

		UIContainerRoot.TransformEffect( this.transform );
	}
	public void CreateSlot (GuildUtil.GradeType grade )
	{
		UIGuildMemberGradeChangeSlotRoot _slot = UIGuildMemberGradeChangeSlotRoot.Create (_scrListGrade);
		
		UIGuildMemberGradeChangeSlotBase _base = _slot._itemSlot;
		
		// If the new root has no item slot, a second root is created once and its item slot is
		// used without a further check.
		if(null == _base)
		{
			_slot = UIGuildMemberGradeChangeSlotRoot.Create( _scrListGrade );
			_base = _slot._itemSlot;
		}
		
		_base.InsertItem(grade );
		
		slotBaseList.Add(_base);
	}
	public void SetGrade( GuildUtil.GradeType gradeType )
	{
		_targetGradeType = gradeType;
	}
	public void SetSelect( GuildUtil.GradeType selectedGradeType )
	{
		SetActiveChangeBtn(true);

		for( int i = 0; i < slotBaseList.Count; ++i )
		{
			// Only the slot whose _curGrade equals the selected grade is highlighted.
			slotBaseList[i].SetSelect(slotBaseList[i]._curGrade == selectedGradeType);
		}
	}

	private void SetActiveChangeBtn( bool isActive )
	{
		_btnChange.controlIsEnabled = isActive;
	}

	protected void OnClickChange( ref POINTER_INFO ptr )
	{
		if( POINTER_INFO.INPUT_EVENT.TAP != ptr.evt )
			return;
		
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f);

		switch(_targetGradeType)
		{
			case GuildUtil.GradeType.Master:
			{
				// The target member's name is passed to the confirmation popup as its substitution
				// text.
				string[] texts = new string[1];
				texts[0] = _targetMemberInfo._name;
				UISystemPopUp.Show( new SystemPopupInfo(920875031, () => 
				{
					RequestChangeGrade( _targetMemberInfo._characterSeq, _targetGradeType, (isSuccess) =>
					{
						if(true == isSuccess)
						{
							// After the mastership change succeeds, the management screen is
							// closed. Then UIGuild is either reset to its info tab or created on
							// it.
							SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIGuildManagement.GetDefaultName());

							if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIGuild.GetDefaultName()))
							{
								UIGuild _guild = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIGuild>(UIGuild.GetDefaultName());
								if (_guild)
									_guild.Setup(GuildUtil.eGuildTab.GuildInfo);
							}
							else
							{
								UIGuild.Create(GuildUtil.eGuildTab.GuildInfo);
							}
						}
					});
				}, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, texts) { _isDynamicFont = true});
			}
			break;

			case GuildUtil.GradeType.ViceMaster:
			{
				// A ViceMaster change is sent only if the cached member list holds no ViceMaster.
				// If one is found, notice 920875033 is shown instead.
				GuildUtil.MemberInfo _viceMsater = null;
				List<GuildUtil.MemberInfo> list = SingletonBase<GuildManager>.Instance._guildMember.GetList();
				
				for( int i = 0; i < list.Count; ++i)
				{
					if( list[i].GetGrade() == GuildUtil.GradeType.ViceMaster)
					{
						_viceMsater = list[i];
						break;
					}
				}

				if(null == _viceMsater)
				{
					RequestChangeGrade( _targetMemberInfo._characterSeq, _targetGradeType );
				}
				else
				{
					UISystemPopUp.Show(new SystemPopupInfo(920875033));
				}
			}
			break;

			default:
			{
				// Member and any other grade are sent without confirmation.
				RequestChangeGrade( _targetMemberInfo._characterSeq, _targetGradeType );
			}
			break;
		}
	}

	private void RequestChangeGrade( int charSeq, GuildUtil.GradeType targetGradeType, Action<bool> afterEvent = null )
	{
		SingletonBase<GuildManager>.Instance.RequestMemberChangeGrade( charSeq, (int)targetGradeType, (isSuccess) =>
		{
			if(true == isSuccess)
			{
				// Close runs before afterEvent, so the Master branch's follow-up happens after
				// this popup has closed.
				Close();
				UISystemPopUp.Show(new SystemPopupInfo(920875032));
				SingletonBase<GuildManager>.Instance.RequestGuildMembers(null);
			}

			// afterEvent is called on both success and failure.
			if(null != afterEvent)
				afterEvent( isSuccess );
		});
	}

	protected void OnClickClose( ref POINTER_INFO ptr )
	{
		if( POINTER_INFO.INPUT_EVENT.TAP != ptr.evt )
			return;
		
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_return, 1f);
		
		Close();
	}


}
