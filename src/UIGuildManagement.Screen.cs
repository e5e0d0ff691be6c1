/*
 * Runs the guild management screen, which has two tabs: guild members and guild offers.
 * SetFromState swaps in a per-tab strategy object (iuiGuildOfficials), highlights the matching tab
 * and asks the strategy for its list. The strategy's success callback calls RefreshGuildMemberList
 * or RefreshGuildOfferList. Those methods rebuild the scroll list from GuildManager's cached data,
 * then update the page arrows and the member count. Page arrow taps are also handed to the current
 * strategy. Setup writes into widgets found by SetChild, and it sets _concatGuild before
 * SetMemberCount reads it.
 */
using UnityEngine;
using m_UIContainerRoot = UIContainerRoot;
using System.Collections.Generic;
using System.Text;
using Holoville.HOTween;


// ClassBuildCode:920275300
public partial class UIGuildManagement : UIContainerBase
{
	//=========================================================================
	// data member
	//=========================================================================
	#region DATA MEMBER
	
	protected BTButton _btMemberBg; 
	protected SpriteText _txtMember;
	protected SpriteText _txtMemberValue;
	
	protected BTButton _btnListOutBg; 
	
	protected BTButton _btnListInBg; 
	protected PackedSprite _imgPageBg;
	protected UIButton _btnLeft;
	protected SpriteText _txtPage;
	protected UIButton _btnRight;
	
	protected PackedSprite _imgLine;
	
	protected SpriteText _txtWarning;
	
	protected SpriteText _txtNotice;
	
	/// <summary>
	/// _tabCount is set from TabCount in SetChild and sizes _uiTab. Index 0 is the member tab and
	/// index 1 the offer tab.
	/// </summary>
	protected int						_tabCount;
	protected UITab[]					_uiTab;
	protected UICommonBase _uiTitle;
	protected string					_concatGuild;

	/// <summary>
	/// _curSlotType starts at Count, which neither tab uses, so the first SetFromState call always
	/// gets past its equality guard.
	/// </summary>
	protected GuildUtil.eGuildSlotType	_curSlotType = GuildUtil.eGuildSlotType.Count;

	protected bool _isRefresh;

	protected string				_guildNotice;
	protected string				_offerGuildNotice;

	private const int				TabCount = 2;

	protected UIScrollList			_scrList;

	/// <summary>
	/// iuiGuildOfficials stays null until the first SetFromState; GetList and MovePage call through
	/// it.
	/// </summary>
	private IUIGuildOfficialsAction<UIGuildManagement> iuiGuildOfficials;

	#endregion




	//=========================================================================
	// function pointer
	//=========================================================================
	#region FUNCTION POINTER

	public UIGuildManagement()
	{
	}

	public static string GetDefaultName()
	{
		return "UIGuildManagement";
	}

	public static UIGuildManagement Create()
	{
		// Create returns null when the container cannot be created, and Setup is then skipped.
		UIGuildManagement _container = UIContainerBase.Create<UIGuildManagement>(GetDefaultName(), 4283, false, null);

		if (null == _container)
			return null;

		_container.Setup();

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
	
	protected override void _Awake()
	{
		this.BackStepUI();
	}
	
	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	
	protected override void SetChild()
	{
		base.SetChild();

		_btnListOutBg = m_UIContainerRoot.FindChildComponent<BTButton>(this.transform, "_btnListOutBg");

		_btnListInBg = m_UIContainerRoot.FindChildComponent<BTButton>(_btnListOutBg.transform, "_btnListInBg");
		_imgPageBg = m_UIContainerRoot.FindChildComponent<PackedSprite>(_btnListInBg.transform, "_imgPageBg");
		_btnLeft = m_UIContainerRoot.AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnLeft", this.OnClickPageLeft);
		_txtPage = m_UIContainerRoot.FindChildComponent<SpriteText>(_imgPageBg.transform, "_txtPage");
		_btnRight = m_UIContainerRoot.AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnRight", this.OnClickPageRight);

		_btMemberBg = m_UIContainerRoot.FindChildComponent<BTButton>(_btnListOutBg.transform, "_btMemberBg");
		_txtMember = m_UIContainerRoot.FindChildComponent<SpriteText>(_btMemberBg.transform, "_txtMember");
		_txtMemberValue = m_UIContainerRoot.FindChildComponent<SpriteText>(_btMemberBg.transform, "_txtMemberValue");

		_imgLine = m_UIContainerRoot.FindChildComponent<PackedSprite>(_btnListInBg.transform, "_imgLine");
		_txtWarning = m_UIContainerRoot.FindChildComponent<SpriteText>(_btnListInBg.transform, "_txtWarning");
		_txtNotice = m_UIContainerRoot.FindChildComponent<SpriteText>(_btnListInBg.transform, "_txtNotice");
		_scrList = m_UIContainerRoot.FindChildComponent<UIScrollList>(_btnListInBg.transform, "_scrList");

		// The handler order matches the tab index: tab 0 uses OnClickGuildMember and tab 1 uses
		// OnClickGuildOffer.
		EZInputDelegate[] _IEventHandler = new EZInputDelegate[]
		{
			new EZInputDelegate( OnClickGuildMember ),
			new EZInputDelegate( OnClickGuildOffer ),
		};

		StringBuilder _sb = new StringBuilder();
		_tabCount = TabCount;
		_uiTab = new UITab[_tabCount];
		// UITab is a struct, so the loop writes through _uiTab[i] in place; copying an element to
		// a local would change only the copy.
		for( int i = 0; i < _tabCount; ++i )
		{
			_uiTab[i].SetPage( 1, 1 );
			
			// This builds the names "_btnTab1" and "_btnTab2". Resetting _sb.Length below clears
			// the builder for the next pass.
			_sb.Append("_btnTab");
			_sb.Append(i+1);
			_uiTab[i]._btnTab = m_UIContainerRoot.FindChildComponent<UIButton>(_btnListOutBg.transform, _sb.ToString());
			_uiTab[i]._btnTab.SetInputDelegate( _IEventHandler[i] );
			_sb.Length = 0;
			
			_uiTab[i]._imgTab = m_UIContainerRoot.FindChildComponent<PackedSprite>(_uiTab[i]._btnTab.transform, "_imgTab");
			_uiTab[i]._txtTab = m_UIContainerRoot.FindChildComponent<SpriteText>(_uiTab[i]._imgTab.transform, "_txtTab");
		}
	}
	
	public void Setup()
	{
		// The title bar is created only once, so calling Setup again does not stack a second
		// title.
		if( null == _uiTitle )
		{
			_uiTitle = UICommonBase.CreateFromCode( UIConstants.TitleUI.UIGuildManagement,
		                                        920275301,
		                                        UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.HeroCoin );
		}

		_uiTab[0]._txtTab.Text = LocalizationUtil.GetMent( 920275901 );
		_uiTab[1]._txtTab.Text =  LocalizationUtil.GetMent( 920275902 );
		_txtMember.Text =  LocalizationUtil.GetMent( 920275903 );

		// _concatGuild must be loaded here, before SetMemberCount appends it as the member-count
		// suffix.
		_concatGuild = LocalizationUtil.GetMent( 920275904 );

		_guildNotice = LocalizationUtil.GetMent( 920275908 );
		_offerGuildNotice = LocalizationUtil.GetMent( 920275932 );

		SetMemberCount();
		// The screen always starts on the member tab. The list request is asynchronous, so Open
		// below runs before the data arrives.
		SetFromState(GuildUtil.eGuildSlotType.GuildMember);

		Open();
	}

	public void SetFromState( GuildUtil.eGuildSlotType state )
	{
		// Tapping the tab that is already selected does nothing and does not fetch the list again.
		if( _curSlotType == state )
			return;

		_curSlotType = state;

		// A new strategy object is created on every tab switch and bound back to this screen.
		SetGuildActionInstance( _curSlotType );

		TabSetup( _curSlotType );

		GetList();
	}

	public void TabSetup( GuildUtil.eGuildSlotType slotState )
	{
		// Any slot type other than the two tabs falls back to highlighting tab 0.
		int curSelectTab = 0;

		switch( slotState )
		{
			case GuildUtil.eGuildSlotType.GuildMember:
				curSelectTab = 0;
			break;

			case GuildUtil.eGuildSlotType.GuildOffer:
				curSelectTab = 1;
			break;
		}

		for( int i = 0; i < _uiTab.Length; ++i )
		{
			bool bSelect = (i == curSelectTab);

			if( true == bSelect )
			{
				// Animation "1" is the selected tab frame and "0" the unselected one.
				_uiTab[i]._imgTab.PlayAnim("1");
				_uiTab[i]._txtTab.SetColor(UIConstants.UIConst.UITabSelect);
			}
			else
			{
				_uiTab[i]._imgTab.PlayAnim("0");
				_uiTab[i]._txtTab.SetColor(UIConstants.UIConst.UITabEnable);
			}
		}
	}


	public void GetList()
	{
		// The list arrives through the strategy's callback, and the screen is refreshed only when
		// the request succeeds.
		iuiGuildOfficials.GetList();
	}
	public void RefreshGuildMemberList()
	{
		SetGuildScroll(GuildUtil.eGuildSlotType.GuildMember);
		// Page numbers are read from GuildManager's member data; UITab's own page fields are not
		// used here.
		int curPage = SingletonBase<GuildManager>.Instance._guildMember._curPage;
		int maxPage = SingletonBase<GuildManager>.Instance._guildMember._totalPage;
		SetPageBtn( curPage, maxPage );
	}

	public void RefreshGuildOfferList()
	{
		SetGuildScroll(GuildUtil.eGuildSlotType.GuildOffer);
		int curPage = SingletonBase<GuildManager>.Instance._guildOffer._curPage;
		int maxPage = SingletonBase<GuildManager>.Instance._guildOffer._totalPage;
		SetPageBtn( curPage, maxPage );
	}

	/// <summary>
	/// A slot type other than GuildMember or GuildOffer leaves the previous strategy in place.
	/// </summary>
	private void SetGuildActionInstance( GuildUtil.eGuildSlotType slotType )
	{
		switch (slotType)
		{
			case GuildUtil.eGuildSlotType.GuildMember:
				iuiGuildOfficials = new UIGuildMemberManagement();
			break;
			
			case GuildUtil.eGuildSlotType.GuildOffer:
				iuiGuildOfficials = new UIGuildOfferManagement();
			break;
		}
		
		
		iuiGuildOfficials.SetInstance( this );
	}

	/// <summary>
	/// With 12 members and a maximum of 30, the text is "12 / 30" plus _concatGuild. With no guild
	/// info it becomes " / 30" plus the suffix.
	/// </summary>
	private void SetMemberCount()
	{
		GuildUtil.GuildInfo _guildInfo = SingletonBase<GuildManager>.Instance._guildManagement.GetGuildInfo();
		StringBuilder _sb = new StringBuilder();

		if( null != _guildInfo)
		{
			_sb.Append(_guildInfo._memberCount);
		}

		_sb.Append(" / ");
		_sb.Append(SingletonBase<GuildManager>.Instance.GetMaxMemberCount());
		_sb.Append(_concatGuild);

		_txtMemberValue.Text = _sb.ToString();
		
		_sb.Length = 0;
	}

	private void SetGuildScroll( GuildUtil.eGuildSlotType slotType )
	{
		// Old slots are cleared before the new page is added, so a refresh replaces the rows
		// rather than appending to them.
		_scrList.ClearList(true);

		List<GuildUtil.MemberInfo> _list = null;

		switch (slotType)
		{
			case GuildUtil.eGuildSlotType.GuildMember:
				_list = SingletonBase<GuildManager>.Instance._guildMember.GetList();
				break;
				
			case GuildUtil.eGuildSlotType.GuildOffer:
				_list = SingletonBase<GuildManager>.Instance._guildOffer.GetList();
				break;
		}

		int maxCount = _list.Count;

		if( maxCount > 0 )
		{
			for( int i = 0; i < maxCount; ++i )
			{
				// One slot is created per list entry. Entries whose slot or _itemSlot is null are
				// skipped, so fewer rows than entries can appear.
				UIGuildManagementSlotRoot _slot = UIGuildManagementSlotRoot.Create(_scrList);
				
				if((null != _slot) && (null != _slot._itemSlot))
				{
					_slot._itemSlot.InsertItem(slotType, _list[i]);
				}
			}
		}
	}

	protected void OnClickPageLeft( ref POINTER_INFO ptr )
	{
		if( POINTER_INFO.INPUT_EVENT.TAP != ptr.evt )
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow, 1f);
		// The left arrow's press effect scales from 0.9 back to 1.
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform, new Vector3(0.9f, 0.9f, 1f), new Vector3(1f, 1f, 1f));
		
		MovePage(false, _curSlotType);
	}
	
	protected void OnClickPageRight( ref POINTER_INFO ptr )
	{
		if( POINTER_INFO.INPUT_EVENT.TAP != ptr.evt )
			return;
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow, 1f);
		// The right arrow uses the same press scales as the left, but with x negated.
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform, new Vector3(-0.9f, 0.9f, 1f), new Vector3(-1f, 1f, 1f));
		
		MovePage(true, _curSlotType);
	}

	private void MovePage( bool isNext, GuildUtil.eGuildSlotType tab )
	{
		// This only forwards to the current strategy. The strategy's MovePage does not itself
		// request or refresh the list.
		iuiGuildOfficials.MovePage( isNext );
	}
	
	private void SetPageBtn( int curPage, int maxPage )
	{
		// Both arrows start disabled and are switched on only where a move is possible. At page 1
		// of 3 only right is on, at 3 of 3 only left is on, and at 2 of 3 both are on. When
		// maxPage is 0 the page text is blank and both stay off.
		_btnLeft.controlIsEnabled = false;
		_btnRight.controlIsEnabled = false;
		
		if( 0 == maxPage )
		{
			_txtPage.Text = string.Empty;
		}
		else
		{
			StringBuilder _sb = new StringBuilder();
			_sb.Append(curPage.ToString());
			_sb.Append("/");
			_sb.Append(maxPage.ToString());
			_txtPage.Text = _sb.ToString();
			
			if(curPage > 1)
			{
				_btnLeft.controlIsEnabled = true;
			}
			
			if(curPage < maxPage)
			{
				_btnRight.controlIsEnabled = true;
			}
		}
		
		// Every list refresh also rebuilds the member-count text.
		SetMemberCount();
	}

	protected void OnClickGuildMember( ref POINTER_INFO ptr )
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
			return;
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f);
		
		// SetFromState ignores this when the member tab is already selected.
		SetFromState(GuildUtil.eGuildSlotType.GuildMember);
	}

	protected void OnClickGuildOffer( ref POINTER_INFO ptr )
	{
		if( POINTER_INFO.INPUT_EVENT.TAP != ptr.evt )
			return;
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f);
		
		// Switching to offers replaces the strategy and requests the offer list.
		SetFromState(GuildUtil.eGuildSlotType.GuildOffer);
	}

	#endregion
}
