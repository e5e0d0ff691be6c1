/*
 * Drives the asynchronous PvP screen. It finds its child widgets by name, fills a player panel
 * (name, thumbnail, VIP level, grade, rank, record, points) and three tabbed scroll lists, all
 * from data held by AsyncPvpManager. Setup draws default text, asks the manager for list data and
 * opens the container without waiting for the reply. SetFromState, reached from tab taps or
 * through CallSetFromState, highlights one tab and resizes that tab's list to the data count
 * before filling each slot in order. The static Call* helpers reach the open instance through
 * UIControlManager by its default name and do nothing when no instance exists; timer text, daily
 * counts and the grade change blink arrive this way. A Refresh while the object is inactive is
 * held in a flag until OnEnable.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using OBTARIX;
using Holoville.HOTween;

public class UIAsyncPvp : UIContainerBase
{
	/// <summary>
	/// Per-tab widget group; its index in _uiTab is the int value of AsyncPvpInfo.InfoType, so tab
	/// 0 is the challenge list and 1 and 2 are the paged ranker lists.
	/// </summary>
	public class UITab
	{
		public UIButton _btnTab = null;
		public PackedSprite _imgTab = null;
		public SpriteText _txtTab = null;
		public UIScrollList _scrList = null;
		/// <summary>
		/// Paging state used only by the League and Friend tabs: GetRankerList writes both values
		/// through out parameters and SetPageBtn clamps _CurPage into the range 1 to _MaxPage
		/// before showing it.
		/// </summary>
		public int _CurPage = 0;
		public int _MaxPage = 0;
	}
	
	/// <summary>
	/// Info panel widgets; SetChild resolves them in parent-before-child order because each lookup
	/// searches under the transform of an earlier result.
	/// </summary>
	protected BTButton _btnInfoOutBg = null;
	protected BTButton _btInfoInBg = null;
	protected SpriteText _txtName = null;
	protected UIButton _btnVip = null;
	protected SpriteText _txtVip = null;
	protected PackedSprite _imgHs = null;
	protected SpriteText _txtHs = null;
	protected SimpleSprite _imgThumbnail = null;
	protected UIButton _btnRewardList = null;
	protected SpriteText _txtRewardList = null;
	protected UIButton _btnExplain = null;
	protected SpriteText _txtExplain = null;
	protected UIButton _btnMoveDailyShop = null;
	protected SpriteText _txtDesc = null;
	
	/// <summary>
	/// List panel widgets; the pager (_imgPageBg) and the refresh button share this panel, and only
	/// one of them is shown at a time.
	/// </summary>
	protected BTButton _btnListOutBg = null;
	protected BTButton _btnListInBg = null;
	protected PackedSprite _imgPageBg = null;
	protected UIButton _btnLeft = null;
	protected SpriteText _txtPage = null;
	protected UIButton _btnRight = null;
	protected PackedSprite _imgLine = null;
	protected SpriteText _txtWarning = null;
	protected UIButton _btnRefresh = null;
	protected SpriteText _txtRefresh = null;
	protected SpriteText _txtRefreshTime = null;
	protected SpriteText _txtNotice = null;
	protected BTButton _btCountBg = null;
	protected SpriteText _txtChallengeCount = null;
	protected SpriteText _txtChallengeCountTime = null;
	protected SpriteText _txtChallengeCountValue = null;
	protected SpriteText _txtChallengeWaitTime = null;
	protected BTButton _btMyInfoBg = null;
	protected SimpleSprite _imgLeagueGrade = null;
	protected SpriteText _txtLeague = null;
	protected SpriteText _txtChallengeRecord = null;
	protected SpriteText _txtChallengeRecordValue = null;
	protected SpriteText _txtMyRank = null;
	protected SpriteText _txtMyRankPercent = null;
	protected SpriteText _txtMyRankValue = null;
	protected SpriteText _txtMyScore = null;
	protected SpriteText _txtMyScoreValue = null;
	
	/// <summary>
	/// Length in seconds of each colour tween in GradeChangeEffect and also of the pause between
	/// them, so the default 0.1 gives a 0.3 second blink.
	/// </summary>
	public float _hotweenDelay = 0.1f;
	
	protected UIParticleController _particleDown = null;
	protected UIParticleController _particleUp = null;
	
	/// <summary>
	/// Size of _uiTab and of the setup loop in SetChild; the handler array there and DefaultTxt
	/// both cover exactly indices 0 to 2, so this value has to stay in step with them.
	/// </summary>
	protected int _tabCount = 3;
	protected UITab[] _uiTab = null;
	
	protected UICommonBase _uiTitle = null;
	
	/// <summary>
	/// Selected tab; cast to int it indexes _uiTab, which requires the enum values to be the tab
	/// indices in the order of the handlers bound in SetChild.
	/// </summary>
	protected AsyncPvpInfo.InfoType _curTab = AsyncPvpInfo.InfoType.Challenge;
	
	/// <summary>
	/// Set by Refresh when the object is not active in the hierarchy, and cleared by OnEnable after
	/// it runs the deferred Refresh.
	/// </summary>
	protected bool _isRefresh = false;
	
	protected bool _ChallengeRemain = false;
	protected bool _RenewRemain = false;
	protected bool _CountRemain = false;
	
	/// <summary>
	/// Filled by SetDailyInfo from LocalizationUtil.GetValue lookups.
	/// </summary>
	protected float _ChallengeTime = 0.0f;
	protected float _RenewTime = 0.0f;
	protected float _CountTime = 0.0f;
	
	#region UIContainerBase Base
	//virtual
	public static string GetDefaultName()
	{
		// Name used both to create the container and to find the open instance in every static
		// Call* helper.
		return "UIAsyncPvp";
	}
	
	protected override void SetActivatedInputBack()
	{
		// Marks the container as taking the back input, so OnInputBack runs and closes it.
		_IsActivatedInputBack = true;
	}
	
	public override void OnInputBack()
	{
		Close();
	}
	
	//virtual
	protected override void _Awake()
	{
		BackStepUI();
	}
	
	protected override void CloseProccess()
	{
		// The base close runs first; the grade is then recorded through the manager before the
		// container is destroyed, and SetMyInfo later compares GetSavedAsyncGrade with
		// GetCurAsyncGrade to decide whether to play the grade change blink.
		base.CloseProccess();
		
		//Destroy - UI
		SingletonGameObjectBase<AsyncPvpManager>.Instance.SetSaveAsyncGrade();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
		SingletonGameObjectBase<AlertManager>.Instance.OnCloseContent(Constants.AlertType.AsyncPVP);
	}
	
	public static UIAsyncPvp Create(AsyncPvpInfo.InfoType tabState = AsyncPvpInfo.InfoType.Challenge)
	{
		// Builds the container under its default name and then runs Setup, which also opens it, so
		// callers get a screen that is already open and waiting for data.
		UIAsyncPvp ui = UIContainerBase.Create<UIAsyncPvp>(GetDefaultName(), 4673, false);
		ui.Setup(tabState);
		
		return ui;
	}
	
	//ceate children - search
	//virtual
	protected override void SetChild ()
	{
		// After the base lookups this resolves every widget and wires the buttons; _btnLeft and
		// _btnRight share OnClickPageBtn, which tells them apart by GameObject name. At the end
		// only the challenge list gets repositionOnEnable set to false, so it does not reposition
		// its items when TapSetup enables it again.
		base.SetChild ();
		
		_btnInfoOutBg = UIContainerRoot.FindChildComponent<BTButton> (transform, "_btnInfoOutBg");
		_btInfoInBg = UIContainerRoot.FindChildComponent<BTButton> (_btnInfoOutBg.transform, "_btInfoInBg");
		_txtName = UIContainerRoot.FindChildComponent<SpriteText> (_btInfoInBg.transform, "_txtName");
		_btnVip = UIContainerRoot.AddInputDelegate<UIButton> (_btInfoInBg.transform, "_btnVip", OnClickVip);
		_txtVip = UIContainerRoot.FindChildComponent<SpriteText> (_btnVip.transform, "_txtVip");
		_imgHs = UIContainerRoot.FindChildComponent<PackedSprite> (_btInfoInBg.transform, "_imgHs");
		_txtHs = UIContainerRoot.FindChildComponent<SpriteText> (_imgHs.transform, "_txtHs");
		_imgThumbnail = UIContainerRoot.FindChildComponent<SimpleSprite> (_btInfoInBg.transform, "_imgThumbnail");
		_btnRewardList = UIContainerRoot.AddInputDelegate<UIButton> (_btnInfoOutBg.transform, "_btnRewardList", OnClickRewardList);
		_txtRewardList = UIContainerRoot.FindChildComponent<SpriteText> (_btnRewardList.transform, "_txtRewardList");
		_btnExplain = UIContainerRoot.AddInputDelegate<UIButton> (_btnInfoOutBg.transform, "_btnExplain", OnClickExplain);
		_txtExplain = UIContainerRoot.FindChildComponent<SpriteText> (_btnExplain.transform, "_txtExplain");
		_btnMoveDailyShop = UIContainerRoot.AddInputDelegate<UIButton> (_btnInfoOutBg.transform, "_btnMoveDailyShop", OnClickMoveDailyShop);
		_txtDesc = UIContainerRoot.FindChildComponent<SpriteText> (_btnMoveDailyShop.transform, "_txtDesc");
		
		_btnListOutBg = UIContainerRoot.FindChildComponent<BTButton> (transform, "_btnListOutBg");
		_btnListInBg = UIContainerRoot.FindChildComponent<BTButton> (_btnListOutBg.transform, "_btnListInBg");
		_imgPageBg = UIContainerRoot.FindChildComponent<PackedSprite> (_btnListInBg.transform, "_imgPageBg");
		_btnLeft = UIContainerRoot.AddInputDelegate<UIButton> (_imgPageBg.transform, "_btnLeft", OnClickPageBtn);
		_txtPage = UIContainerRoot.FindChildComponent<SpriteText> (_imgPageBg.transform, "_txtPage");
		_btnRight = UIContainerRoot.AddInputDelegate<UIButton> (_imgPageBg.transform, "_btnRight", OnClickPageBtn);
		_imgLine = UIContainerRoot.FindChildComponent<PackedSprite> (_btnListInBg.transform, "_imgLine");
		_txtWarning = UIContainerRoot.FindChildComponent<SpriteText> (_btnListInBg.transform, "_txtWarning");
		_btnRefresh = UIContainerRoot.AddInputDelegate<UIButton> (_btnListInBg.transform, "_btnRefresh", OnClickRenew);
		_txtRefresh = UIContainerRoot.FindChildComponent<SpriteText> (_btnRefresh.transform, "_txtRefresh");
		_txtRefreshTime = UIContainerRoot.FindChildComponent<SpriteText> (_btnRefresh.transform, "_txtRefreshTime");
		
		_txtNotice = UIContainerRoot.FindChildComponent<SpriteText> (_btnListOutBg.transform, "_txtNotice");
		
		//Tab
		_uiTab = new UITab[_tabCount];
		
		// Handlers in tab order; entry i is bound to the button named _btnTab plus (i + 1), so the
		// array order must match the enum order used by _curTab.
		EZInputDelegate[] btnTab = new EZInputDelegate[]{
			OnClickTabChallenge,
			OnClickTabLeague,
			OnClickTabFriend,
		};
		
		// One builder is reused for every generated name; setting Length to 0 after each ToString
		// empties it, so for i = 0 the names are "_btnTab1" and then "_scrListLeague1" rather than
		// a joined string.
		StringBuilder sbName = new StringBuilder();
		for(int i = 0; i < _tabCount; ++i)
		{
			_uiTab[i] = new UITab();
			
			sbName.Append("_btnTab");			
			sbName.Append(i + 1);
			_uiTab[i]._btnTab = UIContainerRoot.FindChildComponent<UIButton> (_btnListOutBg.transform, sbName.ToString());
			sbName.Length = 0;
			_uiTab[i]._imgTab = UIContainerRoot.FindChildComponent<PackedSprite> (_uiTab[i]._btnTab.transform, "_imgTab");
			_uiTab[i]._txtTab = UIContainerRoot.FindChildComponent<SpriteText> (_uiTab[i]._imgTab.transform, "_txtTab");
			
			sbName.Append("_scrListLeague");			
			sbName.Append(i + 1);
			_uiTab[i]._scrList = UIContainerRoot.FindChildComponent<UIScrollList> (_btnListInBg.transform, sbName.ToString());
			sbName.Length = 0;
			
			_uiTab[i]._btnTab.SetInputDelegate(btnTab[i]);
		}
		
		//Bottom
		_btCountBg = UIContainerRoot.FindChildComponent<BTButton> (_btInfoInBg.transform, "_btCountBg");
		// The challenge counter widgets hang under _btCountBg, which sits inside the info panel
		// rather than the list panel.
		_txtChallengeCount = UIContainerRoot.FindChildComponent<SpriteText> (_btCountBg.transform, "_txtChallengeCount");
		_txtChallengeCountTime = UIContainerRoot.FindChildComponent<SpriteText> (_btCountBg.transform, "_txtChallengeCountTime");
		_txtChallengeCountValue = UIContainerRoot.FindChildComponent<SpriteText> (_txtChallengeCountTime.transform, "_txtChallengeCountValue");
		_txtChallengeWaitTime = UIContainerRoot.FindChildComponent<SpriteText> (_btCountBg.transform, "_txtChallengeWaitTime");
		
		// The rank and score widgets live under _btMyInfoBg; SetMyInfo positions _txtMyRankValue
		// relative to _txtMyRankPercent, its parent.
		_btMyInfoBg = UIContainerRoot.FindChildComponent<BTButton> (_btInfoInBg.transform, "_btMyInfoBg");
		_imgLeagueGrade = UIContainerRoot.FindChildComponent<SimpleSprite> (_btMyInfoBg.transform, "_imgLeagueGrade");
		_txtLeague = UIContainerRoot.FindChildComponent<SpriteText> (_imgLeagueGrade.transform, "_txtLeague");
		_txtChallengeRecord = UIContainerRoot.FindChildComponent<SpriteText> (_btMyInfoBg.transform, "_txtChallengeRecord");
		_txtChallengeRecordValue = UIContainerRoot.FindChildComponent<SpriteText> (_btMyInfoBg.transform, "_txtChallengeRecordValue");
		_txtMyRank = UIContainerRoot.FindChildComponent<SpriteText> (_btMyInfoBg.transform, "_txtMyRank");
		_txtMyRankPercent = UIContainerRoot.FindChildComponent<SpriteText> (_btMyInfoBg.transform, "_txtMyRankPercent");
		_txtMyRankValue = UIContainerRoot.FindChildComponent<SpriteText> (_txtMyRankPercent.transform, "_txtMyRankValue");		
		_txtMyScore = UIContainerRoot.FindChildComponent<SpriteText> (_btMyInfoBg.transform, "_txtMyScore");
		_txtMyScoreValue = UIContainerRoot.FindChildComponent<SpriteText> (_btMyInfoBg.transform, "_txtMyScoreValue");
		
		// Set Challeng Slot (Challenge)
		_uiTab[0]._scrList.repositionOnEnable = false;
	}
	
	/// <summary>
	/// Prepares a fresh screen: the title container is created only once, so a repeated Setup does
	/// not add a second one. Refresh button, pager and both particle effects start hidden, static
	/// text and hero info are drawn, and then the data request goes out. Open runs right away,
	/// before any reply.
	/// </summary>
	public void Setup(AsyncPvpInfo.InfoType tabState)
	{
		//타이틀 컨테이너
		if( _uiTitle == null )
			_uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIAsyncPvp, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.AsyncLeagueCoin);

		//Set Initialize
		_btnRefresh.gameObject.SetActive(false);
		_imgPageBg.gameObject.SetActive(false);
		DisplayUpEffect(false);
		DisplayDownEffect(false);
		SetVipLevel();
		DefaultTxt();
		SetDefaultCharInfo();

		//Request Server
		RequestAsyncInfo(tabState, (bool isSuccess) => {
			// DefaultTxt has already drawn the notice with the remaining days known before this
			// request, so a successful reply redraws it with the manager's updated _RemainDay; a
			// failed reply leaves the earlier text.
			if (isSuccess == true)
			{
				Constants.StringReplace txt = new Constants.StringReplace(LocalizationUtil.GetMent(920291010), SingletonGameObjectBase<AsyncPvpManager>.Instance._RemainDay.ToString());
				_txtNotice.Text = txt._NewText;
			}
		});
		
		Open();
	}
	
	/// <summary>
	/// Writes the fixed labels from localization codes; tab labels go to indices 0, 1 and 2 in the
	/// same order as the tabs.
	/// </summary>
	public void DefaultTxt()
	{
		_uiTab[0]._txtTab.Text = LocalizationUtil.GetMent(920291002);
		_uiTab[1]._txtTab.Text = LocalizationUtil.GetMent(920291003);
		_uiTab[2]._txtTab.Text = LocalizationUtil.GetMent(920291004);
		_txtExplain.Text = LocalizationUtil.GetMent(920291011);
		_txtRewardList.Text = LocalizationUtil.GetMent(920291012);
		_txtMyRank.Text = LocalizationUtil.GetMent(920291014);
		_txtMyScore.Text = LocalizationUtil.GetMent(920291016);
		_txtChallengeRecord.Text = LocalizationUtil.GetMent(920291018);
		_txtChallengeCount.Text = LocalizationUtil.GetMent(920291020);
		_txtDesc.Text = LocalizationUtil.GetMent(920254704);
		
		Constants.StringReplace txt = new Constants.StringReplace(LocalizationUtil.GetMent(920291010), SingletonGameObjectBase<AsyncPvpManager>.Instance._RemainDay.ToString());
		_txtNotice.Text = txt._NewText;
	}
	
	void SetDefaultCharInfo()
	{		
		// The thumbnail key comes from the data table row for the hero's class code and is drawn
		// at 128 by 128.
		ChangeSimpleSprite(_imgThumbnail, (int)SingletonGameObjectBase<DataTable>.Instance.GetData(CharacterManager.Instance._Hero._Info._CharacterClassCode, "thumbnail_key"), 128, 128);
		
		_txtName.Text = CharacterManager.Instance._Hero._Info._Name;
	}
	
	public static void CallSetMyInfo()
	{
		// Static entry point; it does nothing when no container with the default name exists or
		// when the one found is not a UIAsyncPvp.
		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == true )
		{
			UIAsyncPvp ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIAsyncPvp;
			
			if( ui != null )
			{
				ui.SetMyInfo();
			}
		}
	}
	
	/// <summary>
	/// Redraws the player panel from the manager: power value, grade image, rank with percentile,
	/// win and loss record, and battle points. It also starts the grade blink when the stored grade
	/// differs from the current one.
	/// </summary>
	public void SetMyInfo()
	{
		StringBuilder sb = new StringBuilder();
		
		_txtHs.Text = CharacterManager.Instance._Hero._Info._Gs._Value.ToString("N0");
		
		// The image is first drawn from the saved grade, so on a change the player sees the old
		// grade before GradeChangeEffect swaps it to the current one.
		int savedGrade = SingletonGameObjectBase<AsyncPvpManager>.Instance.GetSavedAsyncGrade();
		SetGradeImg(savedGrade);
		
		int curGrade = SingletonGameObjectBase<AsyncPvpManager>.Instance.GetCurAsyncGrade();
		if (savedGrade != curGrade) GradeChangeEffect();
		
		int curRank = SingletonGameObjectBase<AsyncPvpManager>.Instance._CurRank;
		// A rank of 0 or less counts as unranked, and the fallback text is shown with no
		// percentage.
		if (curRank > 0)
		{
			sb.Append(curRank);
			sb.Append(LocalizationUtil.GetMent(920291015));
			_txtMyRankValue.Text = sb.ToString();
			sb.Length = 0;
			
			int participant = SingletonGameObjectBase<AsyncPvpManager>.Instance._Participant;
			if (participant > 0)
			{
				// Example: rank 25 of 200 gives 0.125, shown as "(12.5%)"; the clamp turns a rank
				// greater than the participant count into "(100.0%)".
				float percent = (float)curRank / (float)participant;
				if (percent > 1.0f) percent = 1.0f;
				
				sb.Append("(");
				sb.Append((percent * 100.0f).ToString("0.0"));
				sb.Append("%)");
				_txtMyRankPercent.Text = sb.ToString();
				sb.Length = 0;
			}
			else
			{
				_txtMyRankPercent.Text = string.Empty;
			}
			
		}
		else
		{
			_txtMyRankValue.Text = LocalizationUtil.GetMent(920233206);
			_txtMyRankPercent.Text = string.Empty;
		}
		
		// Width left beside the label is split 60/40 between the percent and value texts, which
		// are sized by AutoChangeSpriteText. Example: a label 100 wide leaves 170, so the limits
		// are 102 and 68. The value is then placed left of the percent by the percent's width plus
		// 5.
		float myRankW = 270 - _txtMyRank.TotalWidth;
		GameUtil.AutoChangeSpriteText(_txtMyRankPercent, myRankW * 0.6f, 24.0f, 1.0f);
		GameUtil.AutoChangeSpriteText(_txtMyRankValue, myRankW * 0.4f, 32.0f, 1.0f);
		_txtMyRankValue.transform.localPosition = new Vector3(-5.0f - _txtMyRankPercent.TotalWidth, 0.0f, -10.0f);
		
		int win = SingletonGameObjectBase<AsyncPvpManager>.Instance._Win;
		int lose = SingletonGameObjectBase<AsyncPvpManager>.Instance._Lose;
		// The template receives total games and then wins; 7 wins and 3 losses pass "10" and "7".
		Constants.StringReplace strReplace = new Constants.StringReplace(LocalizationUtil.GetMent(920291019), (win + lose).ToString(), win.ToString());
		_txtChallengeRecordValue.Text = strReplace._NewText;
		
		sb.Append(SingletonGameObjectBase<AsyncPvpManager>.Instance._BattlePoint);
		sb.Append(LocalizationUtil.GetMent(920291017));
		_txtMyScoreValue.Text = sb.ToString();
		sb.Length = 0;
	}
	
	/// <summary>
	/// For a positive grade code the tier image and name come from that code's data table row. When
	/// the row has no image key the sprite is cleared while the name is still shown. The label sits
	/// at -65 beneath the image, but for a grade of 0 or less it moves up to -25 with fallback
	/// text.
	/// </summary>
	public void SetGradeImg(int gradeCode)
	{
		if (gradeCode > 0)
		{
			int gradeImgKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(gradeCode, "tier_img_key");
			if (gradeImgKey > 0)
			{
				ChangeSimpleSprite(_imgLeagueGrade, gradeImgKey, 100, 100, false);
			}
			else
			{
				ClearSimpleSprite(_imgLeagueGrade);
			}
			
			int nameCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(gradeCode, "name_code");
			_txtLeague.transform.localPosition = new Vector3(0.0f, -65.0f, -10.0f);
			_txtLeague.Text = LocalizationUtil.GetName(nameCode);
		}
		else
		{
			ClearSimpleSprite(_imgLeagueGrade);
			_txtLeague.transform.localPosition = new Vector3(0.0f, -25.0f, -10.0f);
			_txtLeague.Text = LocalizationUtil.GetMent(920291013);
		}
	}
	
	public static void CallSetFromState(AsyncPvpInfo.InfoType tabState)
	{
		// Static entry point for other code to switch tabs; it is a no-op when the screen is not
		// open.
		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == true )
		{
			UIAsyncPvp ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIAsyncPvp;
			
			if( ui != null )
			{
				ui.SetFromState(tabState);
			}
		}
	}
	
	public void SetFromState(AsyncPvpInfo.InfoType state)
	{
		// There is no early return for the tab already selected, so calling this again refills the
		// list and repeats CheckReward; the tab tap handlers filter that case themselves.
		_curTab = state;
		
		// Only the selected tab plays its "1" animation and shows its scroll list; every other tab
		// is set to "0" and hidden.
		for(int i = 0; i < _tabCount; ++i)
		{			
			if (i == (int)_curTab)
			{
				TapSetup(true, i);
			}
			else
			{
				TapSetup(false, i);
			}
		}
		
		// The challenge tab pairs with the refresh button, while League and Friend pair with the
		// pager; each list is filled before its button row is laid out.
		switch(_curTab)
		{
		case AsyncPvpInfo.InfoType.Challenge:
			GetChallengeList();
			SetRefreshBtn();
			break;
		case AsyncPvpInfo.InfoType.League:
			GetRankerList(AsyncPvpInfo.InfoType.League);
			SetPageBtn();
			break;
		case AsyncPvpInfo.InfoType.Friend:
			GetRankerList(AsyncPvpInfo.InfoType.Friend);
			SetPageBtn();
			break;
		}
		
		SingletonGameObjectBase<AsyncPvpManager>.Instance.CheckReward();
	}
	
	public void TapSetup(bool isOn, int tapIndex)
	{
		if (isOn)
		{
			_uiTab[tapIndex]._imgTab.PlayAnim("1");
			_uiTab[tapIndex]._scrList.gameObject.SetActive(true);
		}
		else
		{
			_uiTab[tapIndex]._imgTab.PlayAnim("0");
			_uiTab[tapIndex]._scrList.gameObject.SetActive(false);
		}
	}
	
	public void GetChallengeList()
	{
		// Challenge data is read without paging; the list is read from _uiTab[(int)_curTab], so
		// this expects _curTab to be Challenge, as SetFromState ensures.
		List<AsyncPvpInfo> list = SingletonGameObjectBase<AsyncPvpManager>.Instance.GetAsyncPvpInfoList(AsyncPvpInfo.InfoType.Challenge);
		
		// A null or empty list clears any old slots; otherwise the scroll list is resized to the
		// data count so that GetItem(i) is valid for every i below count.
		if (list != null && list.Count > 0)
		{
			int count = list.Count;
			UIScrollList scroll = _uiTab[(int)_curTab]._scrList;
			
			BalanceChallengeList(scroll, count);
			
			for (int i = 0; i < count; ++i)
			{
				UIAsyncPvpChallengeSlotRoot item = scroll.GetItem(i).gameObject.GetComponent<UIAsyncPvpChallengeSlotRoot>();
				if (item != null) item._itemSlot.InsertItem(list[i]);
			}
		}
		else
		{
			UIScrollList scroll = _uiTab[(int)_curTab]._scrList;
			if (scroll != null && scroll.Count > 0)
			{
				scroll.ClearList(true);
			}
		}
		
		// The warning line is always blank on the challenge tab, even when the list is empty,
		// unlike GetRankerList.
		_txtWarning.Text = string.Empty;
	}
	
	/// <summary>
	/// Resizes a challenge list to targetCount: it adds slots at the end when short and removes
	/// from index 0 when long. Example: 3 slots for 5 entries adds 2; 5 slots for 2 entries removes
	/// the first 3.
	/// </summary>
	public void BalanceChallengeList(UIScrollList target, int targetCount)
	{
		int count = target.Count;
		if (count != targetCount)
		{
			if (targetCount > count)
			{
				for (int i = 0; i < targetCount - count; ++i)
				{
					UIAsyncPvpChallengeSlotRoot bat = UIAsyncPvpChallengeSlotRoot.Create(target);
					UIAsyncPvpChallengeSlotBase itemSlot = bat._itemSlot;
					// A created root whose _itemSlot is null causes Create to be called once more.
					if (itemSlot == null)
					{
						bat = UIAsyncPvpChallengeSlotRoot.Create(target);
						itemSlot = bat._itemSlot;
					}
				}
			}
			else if (targetCount < count)
			{
				// Stops when the count matches or the list is empty, so a target of 0 clears the
				// whole list.
				while (targetCount != target.Count && target.Count > 0)
				{
					target.RemoveItem(0, true);
				}
			}
		}
	}
		
	public void GetRankerList(AsyncPvpInfo.InfoType tabState)
	{
		List<AsyncPvpInfo> list = null;
		// The out parameters write page numbers into the UITab at _curTab, not at tabState, so
		// _curTab must already equal tabState, as SetFromState sets it first. For Challenge the
		// list stays null and the tab is cleared.
		if (tabState != AsyncPvpInfo.InfoType.Challenge)
			list = SingletonGameObjectBase<AsyncPvpManager>.Instance.GetAsyncPvpInfoList(tabState, out _uiTab[(int)_curTab]._CurPage, out _uiTab[(int)_curTab]._MaxPage);
		
		if (list != null && list.Count > 0)
		{
			int count = list.Count;
			UIScrollList scroll = _uiTab[(int)_curTab]._scrList;
			
			BalanceRankerList(scroll, count);
			
			for (int i = 0; i < count; ++i)
			{
				UIAsyncPvpRankSlotRoot item = scroll.GetItem(i).gameObject.GetComponent<UIAsyncPvpRankSlotRoot>();
				if (item != null) item._itemSlot.InsertItem(list[i]);
			}
		}
		else
		{
			UIScrollList scroll = _uiTab[(int)_curTab]._scrList;
			if (scroll != null && scroll.Count > 0)
			{
				scroll.ClearList(true);
			}
		}
		
		// The warning text is decided by what the scroll list holds after filling or clearing, so
		// an empty page shows the localized notice.
		if (_uiTab[(int)_curTab]._scrList.Count > 0)
		{
			_txtWarning.Text = string.Empty;
		}
		else
		{
			_txtWarning.Text = LocalizationUtil.GetMent(920233205);
		}
	}
	
	/// <summary>
	/// Same resizing rule as BalanceChallengeList, but it creates rank slots; callers rely on the
	/// count matching before they call GetItem.
	/// </summary>
	public void BalanceRankerList(UIScrollList target, int targetCount)
	{
		int count = target.Count;
		if (count != targetCount)
		{
			if (targetCount > count)
			{
				for (int i = 0; i < targetCount - count; ++i)
				{
					UIAsyncPvpRankSlotRoot bat = UIAsyncPvpRankSlotRoot.Create(target);
					UIAsyncPvpRankSlotBase itemSlot = bat._itemSlot;
					if (itemSlot == null)
					{
						bat = UIAsyncPvpRankSlotRoot.Create(target);
						itemSlot = bat._itemSlot;
					}
				}
			}
			else if (targetCount < count)
			{
				while (targetCount != target.Count && target.Count > 0)
				{
					target.RemoveItem(0, true);
				}
			}
		}
	}
	
	protected void SetPageBtn()
	{
		// Clamps the page and enables the arrows. Example: page 1 of 4 disables left, enables
		// right and shows "1 / 4". With _MaxPage 0, the page is first set to 1 and then to 0 by
		// the second check; both arrows are disabled and "0 / 0" is shown.
		if (_uiTab[(int)_curTab]._CurPage <= 1)
		{
			_uiTab[(int)_curTab]._CurPage = 1;
			_btnLeft.controlIsEnabled = false;
		}
		else
		{
			_btnLeft.controlIsEnabled = true;
		}
		if (_uiTab[(int)_curTab]._CurPage >= _uiTab[(int)_curTab]._MaxPage)
		{
			_uiTab[(int)_curTab]._CurPage = _uiTab[(int)_curTab]._MaxPage;
			_btnRight.controlIsEnabled = false;
		}
		else
		{
			_btnRight.controlIsEnabled = true;
		}
		
		// Text takes the form current, " / ", maximum, built from the values after clamping.
		StringBuilder sb = new StringBuilder();
		sb.Append(_uiTab[(int)_curTab]._CurPage);
		sb.Append(" / ");
		sb.Append(_uiTab[(int)_curTab]._MaxPage);
		_txtPage.Text = sb.ToString();
		sb.Length = 0;
		
		// The divider sits lower (-195) when the pager is shown than with the refresh button (-155
		// in SetRefreshBtn); this method also hides the refresh button.
		_imgLine.transform.localPosition = new Vector3(0.0f, -195.0f, -10.0f);
		_imgPageBg.gameObject.SetActive(true);
		_btnRefresh.gameObject.SetActive(false);
	}
	
	protected void SetRefreshBtn()
	{
		// Challenge layout: the divider moves up, the refresh button shows and the pager hides,
		// the reverse of SetPageBtn.
		_imgLine.transform.localPosition = new Vector3(0.0f, -155.0f, -10.0f);
		_btnRefresh.gameObject.SetActive(true);
		_imgPageBg.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Every tap handler here follows one pattern: it acts only on TAP events, detargets all other
	/// pointers, plays the click action and a sound, then does its own work. This one passes -1 as
	/// the argument to the VIP content.
	/// </summary>
	protected void OnClickVip(ref POINTER_INFO ptr)
	{
		//Protect Double Click
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			//Detarget
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			//Play Click Action
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			
			//Play SFX
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);
			
			//UI Creation
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Vip, null, null, new object[]{-1});
		}
	}
	
	/// <summary>
	/// Opens the reward list container on top of this screen; nothing here changes.
	/// </summary>
	protected void OnClickRewardList(ref POINTER_INFO ptr)
	{
		//Protect Double Click
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			//Detarget
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			//Play Click Action
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			
			//Play SFX
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			
			//RewardList
			UIAsyncPvpReward.Create();
		}
	}
	
	/// <summary>
	/// Opens the explanation container; this screen's state is unchanged.
	/// </summary>
	protected void OnClickExplain(ref POINTER_INFO ptr)
	{
		//Protect Double Click
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			//Detarget
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			//Play Click Action
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			
			//Play SFX
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			
			//Explain
			UIAsyncPvpExplain.Create();
		}
	}
	
	/// <summary>
	/// Uses an early return instead of wrapping the body, and passes the async PvP shop type so the
	/// daily shop opens on that section.
	/// </summary>
	protected void OnClickMoveDailyShop(ref POINTER_INFO ptr)
	{
		//Protect Double Click
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		//Detarget
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		
		//Play Click Action
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
		
		//Play SFX
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		
		//DailyShop
		SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.DailyShop, null, null, new object[]{DailyShopManager.eSHOP_TYPE.ASyncPvp});
	}
	
	protected void OnClickPageBtn(ref POINTER_INFO ptr)
	{
		//Protect Double Click
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			//Detarget
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			//Play Click Action
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			
			//Play SFX
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);
			
			// The arrow is picked by GameObject name, so renaming _btnLeft or _btnRight in the
			// prefab would silently make the tap do nothing. The manager changes the page; this
			// handler does not redraw anything itself.
			switch (ptr.targetObj.name)
			{
			case "_btnLeft":
				SingletonGameObjectBase<AsyncPvpManager>.Instance.SetPrevAsyncPvpInfoList(_curTab);
				break;
			case "_btnRight":
				SingletonGameObjectBase<AsyncPvpManager>.Instance.SetNextAsyncPvpInfoList(_curTab);
				break;
			}
		}
	}
	
	protected void OnClickRenew(ref POINTER_INFO ptr)
	{
		//Protect Double Click
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			//Detarget
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			//Play Click Action
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			
			//Play SFX
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			
			// Renewal is left to the manager; the handler only reports the tap and does not touch
			// the list here.
			SingletonGameObjectBase<AsyncPvpManager>.Instance.TryRenew();
		}
	}
	
	protected void OnClickTabChallenge(ref POINTER_INFO ptr)
	{
		//Protect Double Click
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			//Detarget
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			//Play Click Action
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			
			//Play SFX
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);
			
			// Tapping the tab already shown does nothing beyond the click feedback, so the list is
			// not refilled and CheckReward is not called again.
			if (_curTab != AsyncPvpInfo.InfoType.Challenge)
				SetFromState(AsyncPvpInfo.InfoType.Challenge);
		}
	}
	
	protected void OnClickTabLeague(ref POINTER_INFO ptr)
	{
		//Protect Double Click
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			//Detarget
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			//Play Click Action
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			
			//Play SFX
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);
			
			// Switches only when League is not already shown; SetFromState then loads the ranker
			// page and pager.
			if (_curTab != AsyncPvpInfo.InfoType.League)
				SetFromState(AsyncPvpInfo.InfoType.League);
		}
	}
	
	protected void OnClickTabFriend(ref POINTER_INFO ptr)
	{
		//Protect Double Click
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			//Detarget
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			//Play Click Action
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			
			//Play SFX
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);
			
			// Switches only when Friend is not already shown; it uses the same ranker path as
			// League.
			if (_curTab != AsyncPvpInfo.InfoType.Friend)
				SetFromState(AsyncPvpInfo.InfoType.Friend);
		}
	}
	
	/// <summary>
	/// Thin pass-through to the manager; afterEvent, when given, receives whether the request
	/// succeeded, and Refresh passes none.
	/// </summary>
	public void RequestAsyncInfo(AsyncPvpInfo.InfoType infoType = AsyncPvpInfo.InfoType.Challenge, System.Action<bool> afterEvent = null)
	{
		SingletonGameObjectBase<AsyncPvpManager>.Instance.RequestAsyncPvpInfoList(infoType, afterEvent);
	}
	
	void OnEnable()
	{
		// Unity calls this on activation; a Refresh that was deferred while the object was
		// inactive runs now, and the flag is cleared so it runs only once.
		if (_isRefresh == true)
		{
			Refresh();
			_isRefresh = false;
		}
	}
	
	public override void Refresh()
	{
		// Requests go out only while the screen is active; otherwise the refresh is held in
		// _isRefresh until OnEnable. The request uses the current tab, and the VIP text is redrawn
		// right away.
		if (gameObject.activeInHierarchy == true)
		{
			RequestAsyncInfo(_curTab);
			SetVipLevel();
		}
		else
		{
			_isRefresh = true;
		}
	}
	//~UIContainerBase
	#endregion
	
	public static void CallSetDailyInfo()
	{
		// Static entry point for daily counter updates; a no-op when the screen is not open.
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == true)
		{
			UIAsyncPvp ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIAsyncPvp;
			
			if (ui != null)
			{
				ui.SetDailyInfo();
			}
		}
	}
	
	public void SetDailyInfo()
	{
		// With no daily info the counters stay as they were, but RefreshChallengeSlot at the end
		// still runs.
		AsyncPvpDailyInfo info = SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo;
		if (info != null)
		{			
			_ChallengeTime = LocalizationUtil.GetValue(800306102);
			_CountTime = LocalizationUtil.GetValue(800306109);
			_RenewTime = LocalizationUtil.GetValue(800306106);
			
			
			// Both time texts are blanked here; SetTimeText fills them again when timer updates
			// arrive.
			_txtChallengeCountTime.Text = string.Empty;
			int limitDailyCount = info._Ticket._TargetLimit;
			// The remaining count never goes below zero. Example: limit 5 with 2 used shows 3;
			// limit 5 with 7 used shows 0.
			int remainDailyCount = limitDailyCount - info._Ticket._Target > 0 ? limitDailyCount - info._Ticket._Target : 0;
			Constants.StringReplace strReplace1 = new Constants.StringReplace(LocalizationUtil.GetMent(920291021), remainDailyCount.ToString(), limitDailyCount.ToString());
			_txtChallengeCountValue.Text = strReplace1._NewText;
			
			_txtChallengeWaitTime.Text = string.Empty;
			
			int limitRenewCount = info._Renew._TargetLimit;
			int remainRenewCount = limitRenewCount - info._Renew._Target > 0 ? limitRenewCount - info._Renew._Target : 0;
			Constants.StringReplace strReplace2 = new Constants.StringReplace(LocalizationUtil.GetMent(920291009), remainRenewCount.ToString(), limitRenewCount.ToString());
			_txtRefresh.Text = strReplace2._NewText;
			// The refresh label's anchor and position are reset before it is fitted to a width of
			// 220 and size 30.
			_txtRefresh.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
			_txtRefresh.transform.localPosition = new Vector3(0.0f, 0.0f, -10.0f);
			
			GameUtil.AutoChangeSpriteText(_txtRefresh, 220.0f, 30.0f, 1.0f);
		}
		
		RefreshChallengeSlot();
	}
	
	/// <summary>
	/// The int type is cast to AsyncPvpRefreshTimer.RefreshClockType by SetTimeText; a value
	/// outside the three handled cases changes nothing.
	/// </summary>
	public static void CallSetTimeText(int type, string timeText)
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == true)
		{
			UIAsyncPvp ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIAsyncPvp;
			
			if (ui != null)
			{
				ui.SetTimeText(type, timeText);
			}
		}
	}
	
	public void SetTimeText(int type, string timeText)
	{
		// Ticket time goes to the challenge count line, Count time to the wait line, and Renew
		// time is appended to the refresh button label.
		switch ((AsyncPvpRefreshTimer.RefreshClockType)type)
		{
		case AsyncPvpRefreshTimer.RefreshClockType.Ticket:
			SetTicketRechargeText(timeText);
			break;
		case AsyncPvpRefreshTimer.RefreshClockType.Count:
			SetChallengeRemainText(timeText);
			break;
		case AsyncPvpRefreshTimer.RefreshClockType.Renew:
			SetRenewRechargeText(timeText);
			break;
		}
	}
	
	public void SetTicketRechargeText(string timeText)
	{
		_txtChallengeCountTime.Text = timeText;
	}
	
	public void SetChallengeRemainText(string timeText)
	{
		_txtChallengeWaitTime.Text = timeText;
	}
	
	void SetVipLevel()
	{
		_txtVip.Text = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel.ToString();
	}
		
	public void SetRenewRechargeText(string timeText)
	{
		// Rebuilds the same remaining and limit text as SetDailyInfo and appends timeText directly
		// after it; without daily info the label is left unchanged.
		AsyncPvpDailyInfo info = SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo;
		if (info != null)
		{
			int limitRenewCount = info._Renew._TargetLimit;
			int remainRenewCount = limitRenewCount - info._Renew._Target > 0 ? limitRenewCount - info._Renew._Target : 0;
			Constants.StringReplace strReplace2 = new Constants.StringReplace(LocalizationUtil.GetMent(920291009), remainRenewCount.ToString(), limitRenewCount.ToString());
			_txtRefresh.Text = strReplace2._NewText + timeText;
			
			GameUtil.AutoChangeSpriteText(_txtRefresh, 220.0f, 30.0f, 1.0f);
		}
	}
	
	public void RefreshChallengeSlot()
	{
		// Runs only while the challenge tab is selected, and resets the challenge state of every
		// slot currently in the list.
		if (_curTab == AsyncPvpInfo.InfoType.Challenge && _uiTab[(int)_curTab] != null && _uiTab[(int)_curTab]._scrList != null)
		{
			int count = _uiTab[(int)_curTab]._scrList.Count;
			for (int i = 0; i < count; ++i)
			{
				UIAsyncPvpChallengeSlotRoot item = _uiTab[(int)_curTab]._scrList.GetItem(i).gameObject.GetComponent<UIAsyncPvpChallengeSlotRoot>();
				if (item != null) item._itemSlot.ResetChallengeState();
			}
		}
	}
	
	public static void CallGradeChangeEffect()
	{
		// Static entry point that plays the grade blink on the open screen; a no-op when none
		// exists.
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == true)
		{
			UIAsyncPvp ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIAsyncPvp;
			
			if (ui != null)
			{
				ui.GradeChangeEffect();
			}
		}
	}
	
	public void GradeChangeEffect()
	{		
		// The grade image fades to transparent black, and BeforeGrade runs when the fade ends.
		// After a pause it fades back to opaque white, and AfterGrade then draws the current
		// grade. Both tweens are also added to the inherited _hotweenList.
		Sequence gradeChange = new Sequence();
		
		Tweener blinkOut = HOTween.To(_imgLeagueGrade, _hotweenDelay, new TweenParms().Prop("Color", new Color(0.0f, 0.0f, 0.0f, 0.0f)).OnComplete(BeforeGrade));
		_hotweenList.Add(blinkOut);
		gradeChange.Append(blinkOut);
		gradeChange.AppendInterval(_hotweenDelay);
		
		Tweener blinkIn = HOTween.To(_imgLeagueGrade, _hotweenDelay, new TweenParms().Prop("Color", new Color(1.0f, 1.0f, 1.0f, 1.0f)).OnComplete(AfterGrade));
		_hotweenList.Add(blinkIn);
		gradeChange.Append(blinkIn);
		
		gradeChange.Play();
	}
	
	public void BeforeGrade()
	{
		// A saved grade code higher than the current one plays the down effect, and a lower one
		// plays the up effect; equal codes play neither.
		int savedGrade = SingletonGameObjectBase<AsyncPvpManager>.Instance.GetSavedAsyncGrade();
		int curGrade = SingletonGameObjectBase<AsyncPvpManager>.Instance.GetCurAsyncGrade();
		
		if (savedGrade > curGrade)
		{
			DisplayDownEffect(true);
		}
		else if (savedGrade < curGrade)
		{
			DisplayUpEffect(true);
		}
	}
	
	public void AfterGrade()
	{
		// Draws the current grade image and name once the fade-in has finished.
		SetGradeImg(SingletonGameObjectBase<AsyncPvpManager>.Instance.GetCurAsyncGrade());
	}
	
	public void DisplayUpEffect(bool isShow)
	{
		if (isShow)
		{
			// The particle is created on first show; hiding one that was never created is a no-op.
			if (_particleUp == null) CreateUpEffect();
			
			_particleUp.gameObject.SetActive(true);
			_particleUp.Play();
		}
		else if (_particleUp != null)
		{
			_particleUp.gameObject.SetActive(false);
		}
	}
	
	public void CreateUpEffect()
	{
		if (_particleUp == null)
		{
			// The particle is created as a child of the grade image at a fixed offset and
			// registered in _UnloadPathKeyParticle under the same key it was created from.
			_particleUp = UIContainerRoot.CreateChild<UIParticleController> (_imgLeagueGrade.transform, 567718, "UICommonModeEffectUp", new Vector3 (-25.0f, 0.0f, 5.0f));
		}
		
		if (_particleUp != null)
		{
			_UnloadPathKeyParticle.Add(_particleUp, 567718);
		}
	}
	
	/// <summary>
	/// Mirrors DisplayUpEffect for the down particle: it is created lazily on show, and hiding one
	/// that was never created is a no-op.
	/// </summary>
	public void DisplayDownEffect(bool isShow)
	{
		if (isShow)
		{
			if (_particleDown == null) CreateDownEffect();
			
			_particleDown.gameObject.SetActive(true);
			_particleDown.Play();
		}
		else if (_particleDown != null)
		{
			_particleDown.gameObject.SetActive(false);
		}
	}
	
	public void CreateDownEffect()
	{
		if (_particleDown == null)
		{
			_particleDown = UIContainerRoot.CreateChild<UIParticleController> (_imgLeagueGrade.transform, 567719, "UICommonModeEffectDown", new Vector3 (-25.0f, 0.0f, 5.0f));
		}
		
		if (_particleDown != null)
		{
			// Registration uses the same key as the creation call above, as in CreateUpEffect.
			_UnloadPathKeyParticle.Add(_particleDown, 567719);
		}
	}
}
