/*
 * Shows a VIP benefits panel where the player can browse VIP levels from 0 up to the highest level
 * in the VIP data table. For the selected level it shows a gem progress bar, grade art and level
 * digits, a scroll list of benefit lines, and two reward boxes: a daily purchase and a one-time
 * special reward. Create builds the container and calls Setup with the player's own level. Setup
 * fixes the level range, sets _curVipLevel and _curVipCode, then SetVIP redraws every part. The
 * arrow handlers change both fields together and call Refresh. The nested reward classes read the
 * selected code back through the UIVip instance they look up by name, and reward-slot taps route
 * selection and tooltips back to it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class UIVip : UIContainerBase
{
	/// <summary>
	/// A VIP row code is this base plus the level, so level 3 maps to base + 3. The arrows, Setup
	/// and SetVipBar all rely on that mapping, and the reward boxes recover the level again with
	/// code % 100.
	/// </summary>
	protected const int _vipDefaultCode = 390010000;

	#region UI variables
	protected BTButton _btnOutBg = null; // btn

	protected UIButton _btnLeft = null;
	protected PackedSprite _imgVipBg = null;
	protected PackedSprite _imgBarBg = null;
	protected UIProgressBar _barVip = null;
	protected PackedSprite _imgMax = null;
	protected SpriteText _txtBar = null;
	protected UIButton _btnBuy = null;
	protected SpriteText _txtBuy = null;
	protected PackedSprite _imgGem = null;
	protected UIButton _btnRight = null;
	protected UICommonBase _uiTitle = null;
	protected Transform _vipRoot = null;
	protected BTButton _btnSlotBg = null;
	protected PackedSprite _imgVipLvBg = null;
	protected PackedSprite _imgVipBenefitBg = null;
	protected PackedSprite _imgVipGradeBg = null;
	protected Transform _SingleNumberRoot = null;
	protected PackedSprite _imgVipLevel = null;
	protected Transform _MultiNumberRoot = null;
	protected PackedSprite[] _imgVipLevels = null;
	protected SpriteText _txtTip = null;
	protected DailyReward _dailyReward = null;
	protected SpecialReward _specialReward = null;
	
	protected UIScrollListEx _scr = null;
	#endregion
	
	// UI variables	
	protected List<int> _vipCodeList = new List<int>();
	/// <summary>
	/// Set in Setup to the list index of the last data row whose vip_max column is 1, or 0 when no
	/// row is flagged. It is the upper bound for the right arrow and the target level once the bar
	/// reaches the top.
	/// </summary>
	protected int _maxVip = 0;				// 최대 VIP 레벨
	/// <summary>
	/// Always kept equal to _vipDefaultCode + _curVipLevel; the reward boxes read it through their
	/// _UIVip reference.
	/// </summary>
	protected int _curVipCode = 0;			// 현재 VIP 레벨의 코드
	protected int _curVipLevel = 0;			// 현재 레벨

	#region Create
	public static string GetDefaultName()
	{
		return "UIVip";
	}

	/// <summary>
	/// Opens the panel on the player's real VIP level. The arrows can then move the shown level
	/// away from it.
	/// </summary>
	public static UIVip Create()
	{
		UIVip ui = UIContainerBase.Create<UIVip>(GetDefaultName(), 351196);

		ui.Setup(SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel);
		return ui;
	}
	#endregion

	#region Initalize
	/// <summary>
	/// Hides both VIP reward alerts while the panel is open, after BackStepUI registers the back
	/// step and culling mask.
	/// </summary>
	protected override void _Awake()
	{
		BackStepUI();	//back스텝, cullingmask

		AlertManager.Instance.HideAlert(Constants.AlertType.VIPDailyReward);
		AlertManager.Instance.HideAlert(Constants.AlertType.VIPSpecialReward);
	}
	
	/// <summary>
	/// Closes the title bar it owns, clears any reward-slot highlight, then destroys this container
	/// by its registered name.
	/// </summary>
	protected override void CloseProccess()
	{
		if(_uiTitle != null)
		{
			_uiTitle.Close();
		}

		CloseToolTip();

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( _name );
	}
	#endregion

	#region override UIContainerBase	
	/// <summary>
	/// Enabling the back input lets OnInputBack close the panel.
	/// </summary>
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}
	#endregion
	
	// UI event listener ///////////////////////
	#region override UIContainerBase
	public override void OnInputBack()
	{
		Close();
	}
	#endregion
	
	#region SetChild
	/// <summary>
	/// Resolves the prefab hierarchy. Each lookup searches under a parent found by an earlier line,
	/// so the order matters; for example, _barVip must be found before _imgMax and _txtBar can be.
	/// </summary>
	protected override void SetChild()
	{
		base.SetChild();

		_btnOutBg = UIContainerRoot.FindChildComponent<BTButton>( transform , "_btnOutBg" );
		_imgVipBg = UIContainerRoot.FindChildComponent<PackedSprite>( _btnOutBg.transform , "_imgVipBg" );
		_imgBarBg = UIContainerRoot.FindChildComponent<PackedSprite>( _btnOutBg.transform , "_imgBarBg" );
		_barVip = UIContainerRoot.FindChildComponent<UIProgressBar>( _imgBarBg.transform , "_barVip" );
		_imgMax = UIContainerRoot.FindChildComponent<PackedSprite>( _barVip.transform , "_imgMax" );
		_txtBar = UIContainerRoot.FindChildComponent<SpriteText>( _barVip.transform , "_txtBar" );
		// AddInputDelegate both finds the button and wires its tap handler, so the buy and arrow
		// buttons respond without further setup.
		_btnBuy = UIContainerRoot.AddInputDelegate<UIButton>( _btnOutBg.transform , "_btnBuy" , OnClickBuy );
		_txtBuy = UIContainerRoot.FindChildComponent<SpriteText>( _btnBuy.transform , "_txtBuy" );
		_imgGem = UIContainerRoot.FindChildComponent<PackedSprite>( _btnBuy.transform , "_imgGem" );
		_btnLeft = UIContainerRoot.AddInputDelegate<UIButton>( _btnOutBg.transform , "_btnLeft" , OnClickLeft );
		_btnRight = UIContainerRoot.AddInputDelegate<UIButton>( _btnOutBg.transform , "_btnRight" , OnClickRight );
		_vipRoot = UIContainerRoot.FindChildComponent<Transform>( _btnOutBg.transform , "_vipRoot" );
		_btnSlotBg = UIContainerRoot.FindChildComponent<BTButton>( _vipRoot , "_btnSlotBg" );
		_imgVipBenefitBg = UIContainerRoot.FindChildComponent<PackedSprite>( _btnSlotBg.transform , "_imgVipBenefitBg" );
		_imgVipGradeBg = UIContainerRoot.FindChildComponent<PackedSprite>( _imgVipBenefitBg.transform , "_imgVipGradeBg" );

		_SingleNumberRoot = UIContainerRoot.FindChildComponent<Transform>( _imgVipGradeBg.transform , "_SingleNumberRoot" );
			_imgVipLevel = UIContainerRoot.FindChildComponent<PackedSprite>( _SingleNumberRoot , "_imgVipLevel" );			
		
		// One sprite per digit position, used by SetVipGradeLevel when the level has two digits.
		_imgVipLevels = new PackedSprite[2];

		for(int i = 0; i < _imgVipLevels.Length; i ++)
		{
			_MultiNumberRoot = UIContainerRoot.FindChildComponent<Transform>( _imgVipGradeBg.transform , "_MultiNumberRoot" );
				_imgVipLevels[i] = UIContainerRoot.FindChildComponent<PackedSprite>( _MultiNumberRoot , "_imgVipLevel_" + ( i + 1 ));
		}

		_imgVipLvBg = UIContainerRoot.FindChildComponent<PackedSprite>( _imgVipBenefitBg.transform , "_imgVipLvBg" );
		_scr = UIContainerRoot.FindChildComponent<UIScrollListEx>( _imgVipBenefitBg.transform , "_scr" );
		_txtTip = UIContainerRoot.FindChildComponent<SpriteText>( _btnSlotBg.transform , "_txtTip" );

		// The reward helpers are built last. Their constructors fetch this panel from
		// UIControlManager by name and keep that reference for reading the selected code.
		_dailyReward = new DailyReward(_btnSlotBg.transform.FindChild("_imgDailyRewardBg"));
		_specialReward = new SpecialReward(_btnSlotBg.transform.FindChild("_imgSpecialRewardBg"));
	}
	#endregion
	#region OnEnable
	/// <summary>
	/// Redraws only after the panel has been opened. The first enable, before Setup has filled the
	/// level fields, is skipped.
	/// </summary>
	void OnEnable()
	{
		if(_isOpened)
		{
			Refresh();
		}			
	}
	#endregion
	#region Refresh
	/// <summary>
	/// Does nothing while the panel is hidden in the hierarchy. Otherwise it rebuilds with the
	/// reset flag set, which is forwarded to the scroll list's ClearList.
	/// </summary>
	public override void Refresh()
	{
		if(transform.gameObject.activeInHierarchy == false)
			return;

		SetVIP( true );
	}
	#endregion	
		
	#region Setup	
	/// <summary>
	/// Must run once before the panel is usable. It sets the culling mask and title, builds the
	/// level range, selects the level to show, draws everything and finally opens the panel.
	/// </summary>
	public void Setup( int showVipLevel )
	{
		List<string> layerList = new List<string>();
		
		layerList.Add("UICONCOM");
		SingletonGameObjectBase<UIControlManager>.Instance.SetCullingMask(layerList);

		// The title bar is created only once and is closed in CloseProccess.
		if( _uiTitle == null )
		{	
			_uiTitle = UICommonBase.Create( UIConstants.TitleUI.UIVip , UIConstants.Property.Gold , UIConstants.Property.Gem, UIConstants.Property.None, UIConstants.Property.None, null );
		}

		_txtBuy.Text = LocalizationUtil.GetMent( 920264011 );
		_txtTip.Text = LocalizationUtil.GetMent( 920264014 );

		_maxVip = 0;

		// Fetches every code in the VIP category of the data table, in the table's order.
		List<int>vipCodeList = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes( GameUtil.GetCategoryCode( Constants.CodeTableCategory.VIP ) );
		                                                    
		// Keeps the last flagged index. For example, with eleven rows where only index 10 has
		// vip_max 1, _maxVip becomes 10; with no flagged row it stays 0.
		for(int i = 0; i < vipCodeList.Count; i ++)
		{
			int vipMax = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(vipCodeList[i], "vip_max");
			if(vipMax == 1)
			{
				_maxVip = i;
			}
		}		
	
		// Walks backwards so RemoveAt does not shift rows that have not been visited yet. Every
		// row past _maxVip is dropped.
		for(int i = vipCodeList.Count - 1; i >= 0;  i --)
		{
			if(i > _maxVip)
			{
				vipCodeList.RemoveAt( i );
			}
		}
		
		for(int i = 0; i < vipCodeList.Count; i ++)
		{
			_vipCodeList.Add( vipCodeList[i] );
		}

		// The shown level may differ from the player's own level. Only the reward boxes and the
		// benefit list follow it, while the bar always follows the player.
		_curVipLevel = showVipLevel;
		//VIP코드		
		_curVipCode = _vipDefaultCode + showVipLevel;
		DailyInitManager.Instance._isVipRefresh = false;

		// The first build passes false, so ClearList runs without the reset used by later
		// refreshes.
		SetVIP( false );

		Open();
	}	
	#endregion
	
	#region SetVIP
	/// <summary>
	/// Draw order: reward boxes, progress bar, grade art, level digits, then the benefit list.
	/// Every step reads _curVipLevel or _curVipCode, so callers must update both before calling
	/// this.
	/// </summary>
	private void SetVIP( bool isReset )
	{		
		SetBtnState();
		SetVipBar();
		SetVipGrade();
		SetVipGradeLevel();

		CreateVIPBuffList( isReset );
	}
	#endregion
	
	#region GetData
	/// <summary>
	/// The text code is the benefit enum's integer value plus DEF_MENT_CODE, so a benefit whose
	/// enum value is 3 uses DEF_MENT_CODE + 3. The formatted value is inserted into that localized
	/// text with InsertName.
	/// </summary>
	private string GetData( BenefitType t , object val )
	{
		int descriptionCode = (int)t + SingletonGameObjectBase<VipBenefitInfo>.Instance.DEF_MENT_CODE;
		object value = GetValue( t, val );
		return GameUtil.InsertName( LocalizationUtil.GetMent( descriptionCode ) , value.ToString() );
	}
	#endregion

	#region GetValue
	/// <summary>
	/// The XP, gold and enchant buffs are parsed as floats and scaled by 100, so 0.15 becomes 15.
	/// Every other benefit value is returned unchanged and later turned into text with ToString.
	/// </summary>
	private object GetValue( BenefitType t , object val )
	{
		switch(t)
		{
		case BenefitType.XP_BUFF:
		case BenefitType.GOLD_BUFF:
		case BenefitType.ENCHANT_BUFF:
		{
			// float.Parse throws when the stored value does not read as a number.
			float temp = float.Parse(val.ToString()); 
			temp = temp * 100;
			return temp;
		}			
		}
		return val;
	}
	#endregion

	#region SetVipGrade
	/// <summary>
	/// The grade column of the selected row picks the animation frame on the grade background.
	/// </summary>
	private void SetVipGrade()
	{		
		int vipGrade = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curVipCode, "grade");
		
		_imgVipGradeBg.PlayAnim( vipGrade );
	}
	#endregion

	/// <summary>
	/// Single-digit levels use the single sprite, played by the numeric level. Longer levels play
	/// each character as an animation name on the digit sprites, so 12 plays "1" then "2".
	/// </summary>
	private void SetVipGradeLevel()
	{
		string vipLevel = _curVipLevel.ToString();

		if(vipLevel.Length < 2)
		{
			_SingleNumberRoot.gameObject.SetActive( true );
			_MultiNumberRoot.gameObject.SetActive( false );

			_imgVipLevel.PlayAnim( _curVipLevel );
		} else {
			_SingleNumberRoot.gameObject.SetActive( false );
			_MultiNumberRoot.gameObject.SetActive( true );
			
			for(int i = 0; i < vipLevel.Length; i ++)
			{
				string digit = vipLevel[i].ToString();
				_imgVipLevels[i].PlayAnim( digit );
			}
		}
	}
	
	#region SetBtnState
	/// <summary>
	/// Redraws the special box and then the daily box for the selected level code.
	/// </summary>
	private void SetBtnState()
	{
		_specialReward.SetSpecialRewardBox( _curVipCode );
		_dailyReward.SetDailyRewardBox( _curVipCode );
	}
	#endregion
		
	#region CreateVIPBuffList
	/// <summary>
	/// Clears the list and adds one slot per benefit entry for the selected level. A null
	/// dictionary leaves the list empty.
	/// </summary>
	private void CreateVIPBuffList( bool isUseClearList )
	{
		_scr.ClearList( isUseClearList );
		
		Dictionary<BenefitType, object> values = SingletonGameObjectBase<VipBenefitInfo>.Instance.GetBenefitValue (_curVipLevel);

		if (values != null) {
			foreach(KeyValuePair<BenefitType, object> type in values)
			{
				UIVipSlotRoot vipSlotRoot = UIVipSlotRoot.Create( _scr );
				UIVipSlotBase vipSlot = vipSlotRoot._itemSlot;

				vipSlot.InsertItem( GetData(type.Key, type.Value) );
			}
		}
	}
	#endregion

	#region SetVipBar
	/// <summary>
	/// Follows the player's own VIP level, not the browsed level, so the bar stays the same while
	/// the arrows move. Level 0 is treated as 1 only for the row-existence check; without a row the
	/// bar and text are left untouched.
	/// </summary>
	void SetVipBar()
	{

		int curVipLevel = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel == 0 ? 1 : SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel;
		if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode( curVipLevel + _vipDefaultCode ))
		{
			int buyGemCount = SingletonGameObjectBase<VipBenefitInfo>.Instance._BuyGemCount;
			int needGemCount = 0;
			int accumulateCount = 0;
			int max = 0;
			StringBuilder sb = new StringBuilder();

			//VIP가 MAX가 아니라면
			if(SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel + 1 <= _maxVip)
			{
				//다음 VIP 레벨	
				max = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel + 1;
				// Below the maximum the target is the next level. The accumulated threshold comes
				// from the current level's row and the required amount from the next row: at level
				// 2, accumulate_gem is read from base + 2 and need_gem from base + 3.
				_imgMax.gameObject.SetActive( false );

				// 구매한 젬 (레벨)
				accumulateCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(max + _vipDefaultCode - 1, "accumulate_gem");
					
				// 필요한 젬 (레벨+1)
				needGemCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(max + _vipDefaultCode , "need_gem");
			}
			else
			{
				// At the maximum the same two rows around _maxVip are reused and the max badge is
				// shown.
				max = _maxVip;
				_imgMax.gameObject.SetActive( true );
				accumulateCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(max + _vipDefaultCode - 1, "accumulate_gem");

				needGemCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(max + _vipDefaultCode , "need_gem");
			}

			// The text shows gems bought beyond the current level's threshold against the amount
			// needed, with thousands grouping. For example, 1500 bought, 1000 accumulated and 2000
			// needed gives "500 / 2,000" and a ratio of 0.25.
			sb.Append( (buyGemCount - accumulateCount ).ToString("N0") );
			sb.Append( " / " );
			sb.Append( needGemCount.ToString("N0") );
		
			// This is float division, so a need_gem of 0 yields Infinity or NaN instead of
			// throwing.
			float ratio = (float)(buyGemCount - accumulateCount) / (float)needGemCount;

			_barVip.Value = ratio;
			_txtBar.Text = sb.ToString();
			sb.Length = 0;
		}
	}
	#endregion	


	#region CloseToolTip
	/// <summary>
	/// Only clears the selection highlight in both reward boxes through SetCloseSelectSlot.
	/// </summary>
	private void CloseToolTip()
	{
		SetCloseSelectSlot();
	}
	#endregion
	#region SetCloseSelectSlot
	/// <summary>
	/// The direct flag makes each box deselect every active slot, whatever the other arguments say.
	/// </summary>
	private void SetCloseSelectSlot()
	{
		if(_dailyReward != null)
		{
			_dailyReward.SetSelectSlot(false, 0, true);
		}

		if(_specialReward != null)
		{
			_specialReward.SetSelectSlot(false, 0, true);
		}
	}
	#endregion
	#region SetSelectSlot
	/// <summary>
	/// SetToolTip runs first and clears every highlight. Then the tapped box marks the slot at
	/// index, and the other box receives the opposite flag so all its slots stay cleared.
	/// </summary>
	private void SetSelectSlot( bool isDaily, int index, int itemCode, int itemEquipInfo, int itemCount)
	{
		SetToolTip(itemCode, itemEquipInfo, itemCount);

		if(_dailyReward != null)
		{
			_dailyReward.SetSelectSlot(isDaily, index);
		}

		if(_dailyReward != null)
		{
			_specialReward.SetSelectSlot(!isDaily, index);
		}
	}
	#endregion	

	#region SetToolTip
	/// <summary>
	/// Clears the highlights, then shows an item tooltip unless the code is 0. A slot filled only
	/// through the gem Setup overload keeps _itemCode at 0 and so shows no tooltip.
	/// </summary>
	private void SetToolTip( int itemCode, int itemEquipInfo, int itemCount)
	{		
		CloseToolTip();
		
		if(itemCode == 0)
		{
			return;
		}

		// The category is the first six digits of the item code. A code with fewer than six digits
		// makes Substring throw ArgumentOutOfRangeException. Codes in the 140410 category get no
		// tooltip.
		string itemCategoryCode = itemCode.ToString().Substring(0, 6);
		switch(itemCategoryCode)
		{
		case "140410":
			break;
		default:
			TooltipManager.Instance.SetItemTooltip(eUI_TYPE.VIP ,itemCode,itemEquipInfo,itemCount, null);
			break;
		}
	}
	#endregion

	#region OnClickLeft
	/// <summary>
	/// Acts only on taps. It steps the shown level down, stops at 0, keeps the code in step, clears
	/// slot highlights and redraws through Refresh.
	/// </summary>
	void OnClickLeft(ref POINTER_INFO ptr)
	{
		
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept (ptr.id);
			UIContainerRoot.PlayClickAction (ptr.targetObj.transform);
			
			UIContainerRoot.PlayUISound( UIConstants.UISound.button_arrow );
				
			int nextVipLevel = _curVipLevel - 1;
			
			if(nextVipLevel < 0)
			{
				return;
			}
			
			_curVipLevel = nextVipLevel;
			_curVipCode = _vipDefaultCode + _curVipLevel;

			SetCloseSelectSlot();
			
			Refresh();
		}
	}
	#endregion
	#region OnClickRight
	/// <summary>
	/// Mirrors the left arrow, with _maxVip as the upper limit.
	/// </summary>
	void OnClickRight(ref POINTER_INFO ptr)
	{
	
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept (ptr.id);
			UIContainerRoot.PlayClickAction (ptr.targetObj.transform);
			
			UIContainerRoot.PlayUISound( UIConstants.UISound.button_arrow );
			
			int nextVipLevel = _curVipLevel + 1;
			
			if(nextVipLevel > _maxVip)
			{
				return;
			}
			
			_curVipLevel = nextVipLevel;
			_curVipCode = _vipDefaultCode + _curVipLevel;
			
			SetCloseSelectSlot();

			Refresh();
		}
	}
	#endregion


	#region OnClickBuy
	void OnClickBuy(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) 
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept (ptr.id);
			UIContainerRoot.PlayClickAction (ptr.targetObj.transform);
			UIContainerRoot.PlayUISound (UIConstants.UISound.button_basic);
			// Any open cash shop is closed first, so the popup opens as a fresh instance.
			SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UICashShop.GetDefaultName());

			UICashShop.PopupCashShop();
		}
	}
	#endregion


	#region VipReward Class
	/// <summary>
	/// Shared base of the two reward boxes: the item icon, the reward button with its label, the
	/// state image with its text, the description and type labels, and the slot array each subclass
	/// fills. _UIVip is resolved by name when the box is built, and clicks and redraws read the
	/// selected code through it.
	/// </summary>
	public class VipReward
	{
		protected Transform _parent;
		protected UIVip _UIVip;

		// UI
		protected UIButton _btnBasicSlot;
		private UIItem _uiItem;
		protected UIButton _btnReward;
		protected SpriteText _txtReward;
		protected PackedSprite _imgRewardState;
		protected SpriteText _txtRewardState;
		protected SpriteText _txtRewardDescription;
		protected SpriteText _txtRewardType;
		protected RewardSlot[] _rewardSlot;

		// 다수가 같이 사용
		public int _activeSlotCount = 0;	// 활성화 슬롯 경우
		public int _vipCode;
		/// <summary>
		/// Subclasses build this many slots from children named _btnSlot1 through _btnSlot4.
		/// </summary>
		public int _slotCount = 4;
		
		#region Create
		public VipReward(Transform parent)
		{
			_UIVip = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIVip>( UIVip.GetDefaultName() );
			
			_parent = parent;
			
			SetChild(_parent);
		}
		#endregion

		#region SetChild
		/// <summary>
		/// With a null parent every widget stays null.
		/// </summary>
		protected virtual void SetChild(Transform parent)
		{
			if(parent == null)
				return;
			
			_btnBasicSlot = UIContainerRoot.FindChildComponent<UIButton>( parent.transform , "_btnBasicSlot" );
			_uiItem = UIContainerRoot.FindChildComponent<UIItem>( _btnBasicSlot.transform , "UIItem" );

			// Adds an item view when the prefab has none under the basic slot.
			if(_uiItem == null)
			{
				_uiItem = UIItem.Create( _btnBasicSlot.transform, Vector2.zero , 0.8f );
			}

			_btnReward = UIContainerRoot.FindChildComponent<UIButton>( parent , "_btnReward" );
			_txtReward = UIContainerRoot.FindChildComponent<SpriteText>( _btnReward.transform , "_txtReward" );
			_imgRewardState = UIContainerRoot.FindChildComponent<PackedSprite>( parent , "_imgRewardState" );
			_txtRewardState = UIContainerRoot.FindChildComponent<SpriteText>( _imgRewardState.transform , "_txtRewardState" );
			_txtRewardDescription = UIContainerRoot.FindChildComponent<SpriteText>( parent , "_txtRewardDescription" );
			_txtRewardType = UIContainerRoot.FindChildComponent<SpriteText>( parent , "_txtRewardType" );

			// The state image starts hidden; each box's Set...RewardBox decides when to show it.
			_imgRewardState.gameObject.SetActive(false);
		}
		#endregion

		/// <summary>
		/// Puts a fixed item code with a count of 0 in the basic slot; both boxes call this at the
		/// end of each redraw.
		/// </summary>
		public void SetImg()
		{
			_uiItem.SetData(99995,0);
		}

		#region SetSelectSlot
		/// <summary>
		/// When isDaily is false the slots of the box are all cleared. When it is true only the
		/// slot at index is marked, so passing index -1 would clear all of them.
		/// </summary>
		public void SetSelectSlot(bool isDaily, int index, bool isDirect = false)
		{
			if(isDirect)
			{
				for(int i = 0; i < _activeSlotCount; i ++)
				{
					_rewardSlot[i].SetSelect(false);
				}
				return;
			}

			for(int i = 0; i < _activeSlotCount; i ++)
			{
				if(isDaily == false)
				{
					_rewardSlot[i].SetSelect(false);
				} else {
					_rewardSlot[i].SetSelect(i == index);
				}
			}
		}
		#endregion
	}
	#endregion
	
	#region DailyReward Class
	/// <summary>
	/// Daily purchase box. It can be bought only at the player's own level while
	/// GetDailyRewardState reports it as available, and only after passing the inventory and gem
	/// checks.
	/// </summary>
	public class DailyReward : VipReward
	{
		protected UIButton _btnGotReward;
		protected SpriteText _txtGotReward;

		#region Create
		public DailyReward(Transform parent) : base(parent)
		{
			SetChild( parent );
		}
		#endregion

		#region SetChild
		protected override void SetChild(Transform parent)
		{
			base.SetChild(parent);

			StringBuilder sb = new StringBuilder();
			// Daily slots are created with isDaily true, so taps on them highlight within this
			// box.
			_rewardSlot = new RewardSlot[_slotCount];

			for(int i = 0; i < _slotCount; i ++)
			{
				sb.Append("_btnSlot");
				sb.Append(i + 1);
				_rewardSlot[i] = new RewardSlot(parent.FindChild( sb.ToString() ), i, true);
				sb.Length = 0;
			}

			_btnGotReward = UIContainerRoot.FindChildComponent<UIButton>( parent.transform , "_btnGotReward" );
			_txtGotReward = UIContainerRoot.FindChildComponent<SpriteText>( _btnGotReward.transform , "_txtGotReward" );

			_btnReward.SetInputDelegate( OnClickDailyReward );
		}
		#endregion

		#region OnClickDailyReward
		/// <summary>
		/// Taps only. The code modulo 100 gives the level, so 390010005 gives 5; for any other
		/// level than the player's, or when the reward is no longer available, nothing happens.
		/// Then the inventory is checked, then the gem balance, and a confirmation sends the
		/// purchase request.
		/// </summary>
		protected void OnClickDailyReward(ref POINTER_INFO ptr)
		{
			if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept (ptr.id);
				UIContainerRoot.PlayClickAction (ptr.targetObj.transform);
				UIContainerRoot.PlayUISound (UIConstants.UISound.button_basic);

				bool stateReward = SingletonGameObjectBase<VipBenefitInfo>.Instance.GetDailyRewardState();
				
				if(_UIVip._curVipCode % 100 != SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel || stateReward == false)
				{
					return;
				}

				int idx = _UIVip._curVipCode;
				
				bool enoughInven = SingletonGameObjectBase<VipBenefitInfo>.Instance.CheckInven( _UIVip._curVipCode, eVipRewardType.DAILY );
				
				if(enoughInven == false)
				{
					UISystemFadeOutPopUp.Warning(920864004);
				} else {
					
					//인벤토리를 먼저 확인하고
					//재화를 먼저 확인한다.
					int buyRubyCount = VipTableInfo.GetData( idx ).Daily_buy_price_gem;
					// A price above the current gem balance opens the not-enough-gem popup, which
					// leads to the gem shop.
					if(buyRubyCount > SingletonBase<GameInfo>.Instance._userInfo._Gem._Value)
					{
						UISystemPopUp.ShowNotEnoughGem( UICashShop.PopupGemShop );
					} else {
						//일일 보상을 구매하시겠습니까?
						UISystemPopUp.Show(new SystemPopupInfo (920864001, () => {
							// The request runs only after the player confirms. A successful
							// response plays the completion sound; the box itself is not redrawn
							// here.
							ProtocolManager.Instance.userProtocol.ReqDailyPurchase((obj) => {
									if(obj)
									{
										UIContainerRoot.PlayUISound( UIConstants.UISound.effect_questcomplete );
									}
								});
						}, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel), false);	
					}
				}											
			}
		}
		#endregion		

		#region SetDailyRewardNeedGem
		/// <summary>
		/// Replaces the reward button label with the daily gem price from VipTableInfo, but only
		/// while the daily reward is available.
		/// </summary>
		private void SetDailyRewardNeedGem()
		{
			bool dailyState = SingletonGameObjectBase<VipBenefitInfo>.Instance.GetDailyRewardState();

			if (dailyState != true)
				return;

			int curVipCode = _UIVip._curVipCode;
			
			int buyRubyCount = VipTableInfo.GetData( curVipCode ).Daily_buy_price_gem;

			_txtReward.Text = buyRubyCount.ToString();
		}
		#endregion
		
		#region SetDailyRewardBox
		/// <summary>
		/// Display rules by shown level against the player's level: at the same level an available
		/// reward shows the buy button with its price, a used one shows the got button; a lower
		/// level shows the got button with a different text. The final check hides the button, the
		/// got button and the state image for any level above the player's.
		/// </summary>
		public void SetDailyRewardBox(int vipCode)
		{
			_vipCode = vipCode;

			int idx = _vipCode;
			
			bool reward = SingletonGameObjectBase<VipBenefitInfo>.Instance.GetDailyRewardState();
			
			// 표시하려는 등급이 획득한 VIP 레벨일 때 
			if(_vipCode % 100 == SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel)
			{
				if(reward)
				{
					_imgRewardState.gameObject.SetActive( false );
					_btnGotReward.gameObject.SetActive( false );
					_btnReward.gameObject.SetActive( true );
					_txtReward.Text = LocalizationUtil.GetMent( 920264009 );

					SetDailyRewardNeedGem();
				} else {
					_btnGotReward.gameObject.SetActive( true );
					_txtGotReward.Text = LocalizationUtil.GetMent(920264012);
					_btnReward.gameObject.SetActive( false );
					_imgRewardState.gameObject.SetActive( false );
					_imgRewardState.PlayAnim("1");
				}
			} else {
				_btnGotReward.gameObject.SetActive( true );
				_txtGotReward.Text = LocalizationUtil.GetMent(920264015);

				// 표시하려는 등급이 레벨보다 낮을 시 버튼 비활성화
				if(_UIVip._curVipCode % 100 < SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel)
				{
					_btnReward.gameObject.SetActive( false );
					_imgRewardState.gameObject.SetActive( false );
				} else if(_UIVip._curVipCode % 100 > SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel) {
					_btnReward.gameObject.SetActive( false );
					_btnGotReward.gameObject.SetActive( false );
					_imgRewardState.gameObject.SetActive( true );
					_imgRewardState.PlayAnim("1");
					_txtRewardState.Text = GameUtil.InsertName( LocalizationUtil.GetMent( 920264010 ) , (_UIVip._curVipCode % 100).ToString() );
				}
			}	
			
			if(SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel < _UIVip._curVipCode % 100)
			{
				_btnReward.gameObject.SetActive( false );
				_btnGotReward.gameObject.SetActive( false );
				_imgRewardState.gameObject.SetActive( false );
			}


			_txtRewardType.Text = LocalizationUtil.GetMent( 920264005 );
			_txtRewardDescription.Text = LocalizationUtil.GetMent( 920264006 );

			string icode = string.Empty;
			string iCount = string.Empty;
			int i = 0;
			
			// Reads daily_buy_item1_code through daily_buy_item4_code from the selected row. A
			// slot is shown when its code is above 0 and a count column exists. It is hidden when
			// the code column is missing or not above 0.
			for(int k = 0; k < _slotCount; k ++)
			{
				i = k + 1;
				
				icode = string.Format("daily_buy_item{0}_code", i);
				
				if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(idx, icode))
				{
					int itemCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(idx, icode);
					
					if(itemCode > 0)
					{
						iCount = string.Format("daily_buy_item{0}_count", i);
						// The item row's sort_type column is stored as the slot's equip info,
						// which is later passed to the tooltip.
						int equipInfo = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(itemCode, "sort_type" );
						
						if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(idx, iCount))
						{
							int count = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(idx, iCount);

							_rewardSlot[k]._btnSlot.gameObject.SetActive(true);
							_rewardSlot[k].Setup(itemCode, equipInfo, count);
							_activeSlotCount = k + 1;
						}
					} else {
						_rewardSlot[k]._btnSlot.gameObject.SetActive(false);
					}
				} else {
					_rewardSlot[k]._btnSlot.gameObject.SetActive(false);
				}
			}


			SetImg();
		}
		#endregion
	}	
	#endregion




	#region SpecialReward Class
	/// <summary>
	/// One-time special reward box. Its state comes from GetRewardState for the shown level, and an
	/// optional gem reward takes the first slot ahead of the items.
	/// </summary>
	public class SpecialReward : VipReward
	{
		protected UIButton _btnGotReward;
		protected SpriteText _txtGotReward;


		#region Create
		public SpecialReward(Transform parent) : base(parent)
		{
			SetChild( parent );
		}
		#endregion
		
		#region SetChild
		protected override void SetChild(Transform parent)
		{
			base.SetChild(parent);
						

			_btnGotReward = UIContainerRoot.FindChildComponent<UIButton>( parent.transform , "_btnGotReward" );
			_txtGotReward = UIContainerRoot.FindChildComponent<SpriteText>( _btnGotReward.transform , "_txtGotReward" );

			StringBuilder sb = new StringBuilder();
			_rewardSlot = new RewardSlot[_slotCount];

			for(int i = 0; i < _slotCount; i ++)
			{
				sb.Append("_btnSlot");
				sb.Append(i + 1);
				_rewardSlot[i] = new RewardSlot(parent.FindChild( sb.ToString() ), i, false);
				sb.Length = 0;
			}

			// The got button reacts only to presses, which clear highlights; the reward button
			// sends the claim.
			_btnGotReward.SetInputDelegate( OnClickGotReward );
			_btnReward.SetInputDelegate( OnClickSpecialReward );
		}
		#endregion

		#region OnClickSpecialReward
		/// <summary>
		/// On a tap it clears highlights, checks inventory space and asks for confirmation before
		/// sending the claim. On a press it only clears highlights.
		/// </summary>
		protected void OnClickSpecialReward(ref POINTER_INFO ptr)
		{
			if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept (ptr.id);
				_UIVip.CloseToolTip();
				UIContainerRoot.PlayClickAction (ptr.targetObj.transform);
				UIContainerRoot.PlayUISound (UIConstants.UISound.button_basic);

				bool enoughInven = SingletonGameObjectBase<VipBenefitInfo>.Instance.CheckInven( _UIVip._curVipCode, eVipRewardType.SPECIAL );
				if(enoughInven)
				{
					UISystemPopUp.Show(new SystemPopupInfo (920864002, () => {
						// The claimed code is stored in VipBenefitInfo._sendRewardCode right after
						// the request is sent.
						ProtocolManager.Instance.userProtocol.ReqSpecialReward(_UIVip._curVipCode);
						
						SingletonGameObjectBase<VipBenefitInfo>.Instance._sendRewardCode = _UIVip._curVipCode;
					}, UISystemPopUp.ButtonTextCode.OK) , false);
				} else {
					UISystemFadeOutPopUp.Warning(920864004);
				}				
			} else if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept (ptr.id);
				_UIVip.CloseToolTip();
			}			

		}
		#endregion
		
		#region OnClickGotReward
		protected void OnClickGotReward(ref POINTER_INFO ptr)
		{
			if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
			{
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept (ptr.id);
				_UIVip.CloseToolTip();
			}
		}
		#endregion			

		#region SetSpecialRewardBox
		/// <summary>
		/// idx is the level offset from DEF_VIP_CODE and is compared with the player's level. The
		/// rewards themselves are read from the full code in _vipCode.
		/// </summary>
		public void SetSpecialRewardBox(int vipCode)
		{
			_vipCode = vipCode;

			int idx = _vipCode - SingletonGameObjectBase<VipBenefitInfo>.Instance.DEF_VIP_CODE;
			
			bool reward = SingletonGameObjectBase<VipBenefitInfo>.Instance.GetRewardState( _UIVip._curVipCode % 100 );
			
			if(reward)
			{
				_btnGotReward.gameObject.SetActive( false );
				_btnReward.gameObject.SetActive( true );
				_imgRewardState.gameObject.SetActive( false );
				_txtReward.Text = LocalizationUtil.GetMent( 920264009 );
			} else {	// 구매를 이미 했지만
				// A locked level shows the state image with the required level filled into its
				// text. An unlocked level whose reward has already been taken shows the got
				// button.
				if(SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel < idx)	// 표시하려는 등급이 현재 레벨보다 높을 시 버튼 비활성화
				{
					_btnGotReward.gameObject.SetActive( false );
					_txtGotReward.gameObject.SetActive( false );
					_btnReward.gameObject.SetActive( false );
					_imgRewardState.gameObject.SetActive( true );
					_txtRewardState.Text = GameUtil.InsertName( LocalizationUtil.GetMent( 920264010 ) , (_UIVip._curVipCode % 100).ToString() );
				} else {											// 표시하려는 등급에 비해 레벨이 높을 시 버튼 활성화
					_btnGotReward.gameObject.SetActive( true );
					_txtGotReward.gameObject.SetActive( true );
					_txtGotReward.Text = LocalizationUtil.GetMent(920264012);
					_txtReward.Text = LocalizationUtil.GetMent(920264009);
					_btnReward.gameObject.SetActive( false );
					_imgRewardState.gameObject.SetActive( false );
				}
			}
			
			// As in the daily box, levels above the player's hide the button, the got button and
			// the state image.
			if(SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel < _UIVip._curVipCode % 100)
			{
				_btnReward.gameObject.SetActive( false );
				_btnGotReward.gameObject.SetActive( false );
				_imgRewardState.gameObject.SetActive( false );
			}

			
			_txtRewardType.Text = LocalizationUtil.GetMent( 920264007 );
			_txtRewardDescription.Text = LocalizationUtil.GetMent( 920264008 );
			
			// When special_reward_gem is above 0 the gem fills slot 0 and each item shifts up one
			// slot.
			bool isGem = false;
			int rGem = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_vipCode, "special_reward_gem");
			if(rGem > 0)
			{
				isGem = true;
				_rewardSlot[0]._btnSlot.gameObject.SetActive(true);
				_rewardSlot[0].Setup(rGem);
			}
			string icode = string.Empty;
			string iCount = string.Empty;
			int i = 0;
			
			for(int k = 0; k < _slotCount; k ++)
			{
				
				i = k + 1;
				
				icode = string.Format("special_reward_item{0}_code", i);
				
				if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_vipCode, icode))
				{
					int itemCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_vipCode, icode);
					
					if(itemCode > 0)
					{
						iCount = string.Format("special_reward_item{0}_count", i);
						int equipInfo = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(itemCode, "sort_type" );
						
						// With a gem, item k goes to slot k + 1, so the fourth item column has no
						// slot and is skipped. For example, a gem plus items 1 to 3 fill slots 0
						// to 3, and _activeSlotCount becomes 4.
						if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_vipCode, iCount) && (isGem == false || k + 1 < _slotCount))
						{
							int count = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_vipCode, iCount);
							
							_activeSlotCount = k + (isGem ? 2 : 1);
							_rewardSlot[isGem ? k + 1 : k]._btnSlot.gameObject.SetActive(true);
							_rewardSlot[isGem ? k + 1 : k].Setup(itemCode, equipInfo, count);
						}
					} else if(isGem) {
						if(k + 1 < _slotCount)
						{
							_rewardSlot[k + 1]._btnSlot.gameObject.SetActive(false);
						}						
					} else {
						_rewardSlot[k]._btnSlot.gameObject.SetActive(false);
					}
				} else if(isGem) {
					if(k + 1 < _slotCount)
					{
						_rewardSlot[k + 1]._btnSlot.gameObject.SetActive(false);
					}		
				} else {
					_rewardSlot[k]._btnSlot.gameObject.SetActive(false);
				}
			}
			

			SetImg();
		}
		#endregion
	}
	#endregion



	#region RewardSlot Class
	/// <summary>
	/// One clickable reward cell. It holds its index, which box it belongs to and the item it
	/// shows, so a tap can ask the panel to highlight it and show a tooltip.
	/// </summary>
	public class RewardSlot
	{
		public UIButton _btnSlot;
		
		private UIItem _uiItem;
		protected PackedSprite _imgSelect;

		protected int _index;
		protected bool _isDaily;
		protected int _itemCode;
		protected int _itemEquipInfo;
		protected int _itemCount;

		// 젬일 경우
		protected int _RewardGem;
		
		public RewardSlot( Transform parent, int index, bool isDaily)
		{
			_index = index;
			_isDaily = isDaily;
			SetChild( parent );
		}
		
		
		/// <summary>
		/// The parent itself must carry the UIButton; the select marker and item view are looked up
		/// under it.
		/// </summary>
		protected void SetChild( Transform parent )
		{			
			_btnSlot = parent.GetComponent<UIButton>();
			_btnSlot.SetInputDelegate( OnClickRewardSlot );
			
			_imgSelect = UIContainerRoot.FindChildComponent<PackedSprite>( _btnSlot.transform , "_imgSelect" );
			
			// UI Item
			_uiItem = UIContainerRoot.FindChildComponent<UIItem>( _btnSlot.transform , "UIItem" );
			
			// Adds an item view when the slot prefab has none.
			if( _uiItem == null )
			{
				_uiItem = UIItem.Create( _btnSlot.transform, Vector2.zero , 0.8f );
			}			
		}				

		/// <summary>
		/// Stores the item data for later taps, clears the highlight and shows the item with its
		/// count.
		/// </summary>
		public void Setup( int itemCode, int itemEquipInfo, int itemCount)
		{
			_itemCode = itemCode;
			_itemEquipInfo = itemEquipInfo;
			_itemCount = itemCount;

			_imgSelect.gameObject.SetActive(false);
			
			_uiItem.SetData( itemCode, _itemCount );
		}

		/// <summary>
		/// Shows the gem amount through a fixed item code. _itemCode is not touched, so a tap on
		/// this slot uses whatever code was stored before.
		/// </summary>
		public void Setup( int gemCount )
		{
			_RewardGem = gemCount;

			_imgSelect.gameObject.SetActive(false);
			
			_uiItem.SetData( 150022, _RewardGem, 1, null );
		}

		public void SetSelect(bool isOn)
		{
			_imgSelect.gameObject.SetActive(isOn);
		}

		#region OnClickRewardSlot
		/// <summary>
		/// A tap finds the panel by name and forwards the slot's data, doing nothing when no panel
		/// is found. A press only detargets the other controls.
		/// </summary>
		protected void OnClickRewardSlot(ref POINTER_INFO ptr)
		{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) 
			{
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept (ptr.id);
				UIContainerRoot.PlayUISound(UIConstants.UISound.select_item);

				UIVip ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIVip>( UIVip.GetDefaultName() );

				if(ui)
					ui.SetSelectSlot(_isDaily, _index, _itemCode, _itemEquipInfo, _itemCount );
			} else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) 
			{
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept (ptr.id);
			}
		}
		#endregion
	}
	#endregion
}
