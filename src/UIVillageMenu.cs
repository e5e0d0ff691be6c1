/*
 * Builds and drives the village HUD menu, which has three anchored button groups (upper left,
 * upper right and lower right) plus option, event and raid buttons. SetChild finds each button by
 * the name "_btn" plus an enum member, wires it to one of the click handlers, and hides its badge
 * and effect sprites. Create runs the base creation and then Setup, which anchors the groups,
 * reads the tutorial flag, calls Refresh and sets the label texts. Refresh asks each manager for
 * its alert state and passes the result through SetMainMenuBlinkIcon or SetSubMenuBlinkIcon into
 * StartBlink, which toggles the badges and runs looping HOTween colour tweens. Update runs the
 * raid countdown and requests fresh raid data when a phase ends.
 */
using UnityEngine;
using System;
using System.Text;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;

public class UIVillageMenu : UIContainerBase
{
	/// <summary>
	/// String names for the lower-right entries; each one matches a LowerRightMenuType member name,
	/// and ModList has no entry here.
	/// </summary>
	private struct VillageMenuInfo
	{
		public const string Achieve = "Achieve";
		public const string Mail = "Mail";
		public const string Guild = "Guild";
		public const string Friend = "Friend";
		public const string Pet = "Pet";
		public const string Rune = "Rune";
		public const string Skill = "Skill";
		public const string Bag = "Bag";
		public const string Dungeon = "Dungeon";
		public const string Quick = "Quick";
	}

	/// <summary>
	/// Member values are also indexes into _upperLeftMenu, and member names build the button object
	/// names in SetChild. Renaming a member therefore changes which child object is looked up.
	/// Count equals the array length.
	/// </summary>
	public enum UpperLeftMenuType
	{
		Quest = 0,
		DaillyMission = 1,
		Count = 2,
	}

	/// <summary>
	/// Values index _upperRightMenu and names build "_btn" object names in SetChild. The Refresh
	/// methods use raw indexes into this array (0 Shop, 1 TodayShop, 3 HeroEvent, 4 TrainAssigment,
	/// 5 FirstCharge), so reordering the members breaks them.
	/// </summary>
	public enum UpperRightMenuType
	{
		Shop = 0,
		TodayShop = 1,
		Costume = 2,
		HeroEvent = 3,
		TrainAssigment = 4,
		FirstCharge = 5,
		Count = 6,
	}

	/// <summary>
	/// Values index _lowerRightMenu (SetMainMenuBlinkIcon casts the enum straight to an index), and
	/// names build the child object names. For example, Bag = 7 resolves to "_btnBag" at
	/// _lowerRightMenu[7].
	/// </summary>
	public enum LowerRightMenuType
	{
		Achieve = 0,
		Mail = 1,
		Guild = 2,
		Friend = 3,
		Pet = 4,
		Rune = 5,
		Skill = 6,
		Bag = 7,
		Dungeon = 8,
		Quick = 9,
		ModList = 10,
		Count = 11,
	}

	public enum LowerRightToDoGroupMenu
	{
		Quest = 0,
		DaillyMission = 1,
		Count = 2,
	}

	public enum LowerRightMoveGroupMenu
	{
		Quick = 0,
		Square = 1,
		Village = 2,
		Count = 3,
	}

	/// <summary>
	/// One menu button with its child sprites. StartBlink always switches the badge and the effect
	/// sprite together, and the effect sprite is the tween target. The focus sprite is optional.
	/// </summary>
	public class CtnMenu
	{
		public UIButton _btnMenu;

		public PackedSprite _imgBadge;

		public PackedSprite _imgFx;

		public PackedSprite _btnFocus;

		/// <summary>
		/// Plain pass-through to _btnFocus. SetChild assigns it only when a "_focusBtn" child
		/// exists, so it can stay null, and readers check for null.
		/// </summary>
		public PackedSprite _focusBtn
		{
			get
			{
				return _btnFocus;
			}
			set
			{
				_btnFocus = value;
			}
		}

	}

	/// <summary>
	/// Set to true at the end of Setup. Update consumes it once, after the current scene has
	/// finished loading, by calling PlayLowerRightMenuAni and clearing it.
	/// </summary>
	public bool _isSet;

	/// <summary>
	/// While true, Update redraws the raid countdown every frame against _raidTime. RefreshRaid
	/// sets it, and Update clears it when the time runs out.
	/// </summary>
	public bool _isRaidCheck;

	protected Transform _upperLeftContainer;

	protected Transform _lowerRightContainer;

	protected CtnMenu[] _lowerRightMenu;

	protected Transform _lowerRightCharacterContainer;

	protected BTButton _lowerRightCharacterContainerBg;

	protected CtnMenu[] _lowerRightCharacterMenu;

	protected Transform _lowerRightCommunityContainer;

	protected BTButton _lowerRightCommunityContainerBg;

	protected CtnMenu[] _lowerRightCommunityMenu;

	protected Transform _lowerRightToDoContainer;

	protected BTButton _lowerRightToDoContainerBg;

	protected BTButton _lowerRightToDoContainerBgEx;

	protected CtnMenu[] _lowerRightToDoMenu;

	/// <summary>
	/// These three flags are cleared by AllLowerRightMenuDeactive and PlayLowerRightMenuAni.
	/// </summary>
	protected bool lowerRightCharacterContainerActive;

	protected bool lowerRightCommunityContainerActive;

	protected bool lowerRightToDoContainerActive;

	protected Transform _upperRightContainer;

	protected CtnMenu[] _upperRightMenu;

	protected CtnMenu[] _upperLeftMenu;

	protected UIButton _btnOption;

	protected UIButton _btnEvent;

	protected SimpleSprite _imgEvent;

	protected UIButton _btnRaid;

	protected SimpleSprite _imgRaid;

	protected PackedSprite _imgState;

	protected SpriteText _txtTime;

	protected SpriteText _txtMission;

	protected SpriteText _txtRaid;

	protected SpriteText _txtBag;

	protected SpriteText _txtSkill;

	protected SpriteText _txtRune;

	protected SpriteText _txtPet;

	protected SpriteText _txtFriend;

	protected SpriteText _txtGuild;

	protected SpriteText _txtMail;

	protected SpriteText _txtDungeon;

	protected SpriteText _txtQuick;

	protected SpriteText _txtAchieve;

	protected SpriteText _txtModList;

	protected SpriteText _txtShop;

	protected SpriteText _txtTodayShop;

	protected SpriteText _txtCostume;

	protected SpriteText _txtHeroEvent;

	protected SpriteText _txtFirstCharge;

	protected SpriteText _txtTrainAssigment;

	protected float _startPosX = -330f;

	protected float _startPosY = 85f;

	protected float _selectMenuContainerPosY = 224f;

	protected float _selectMenuButtonPosY = 225f;

	protected float _deltaPosX = 138f;

	protected float _aniTime = 0.05f;

	protected float _characterMenuOffsetX = 166f;

	protected float _communityMenuOffsetX = 52f;

	/// <summary>
	/// GetResizeTodoMenuOffsetX returns this value, or the Ex variant when training is displayed.
	/// </summary>
	protected float _todoMenuOffsetX = -25f;

	protected float _todoMenuOffsetXEx = -25f;

	protected float _moveMenuOffsetX = -55f;

	protected float _characterMenuButtonOffsetX = 4f;

	protected float _communityMenuButtonOffsetX = -102f;

	/// <summary>
	/// GetResizeTodoButtonsOffsetX returns this value, or the Ex variant when training is
	/// displayed.
	/// </summary>
	protected float _todoMenuButtonOffsetX = -100f;

	protected float _todoMenuButtonOffsetXEx = -156f;

	protected float _moveMenuButtonOffsetX = -103f;

	/// <summary>
	/// Time on the Time.realtimeSinceStartup clock at which the current raid phase ends. Update
	/// counts down to it.
	/// </summary>
	protected float _raidTime;

	/// <summary>
	/// Thumbnail key read by SetEventImg. When it is null or empty, SetEventImg does nothing.
	/// </summary>
	protected string _eventImgPath;

	/// <summary>
	/// Captured once in Setup. While true, RefreshRaid keeps the raid button hidden whatever the
	/// raid data says.
	/// </summary>
	public bool _isTutorial;

	public UITaskVillage _uiTaskInfo;

	public static string GetDefaultName()
	{
		return "UIVillageMenu";
	}

	/// <summary>
	/// The container opens itself as soon as it wakes.
	/// </summary>
	protected override void _Awake()
	{
		Open();
	}

	/// <summary>
	/// After the base close, the container is destroyed through UIControlManager under its own
	/// _name, so closing removes it rather than leaving it hidden.
	/// </summary>
	protected override void CloseProccess()
	{
		base.CloseProccess();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	/// <summary>
	/// Registers the container under GetDefaultName(), which is the name the static helpers
	/// CallSetEventImg and RefreshFriendCount later look up. Setup then uses the fields found by
	/// SetChild.
	/// </summary>
	public static UIVillageMenu Create()
	{
		UIVillageMenu ui = UIContainerBase.Create<UIVillageMenu>(GetDefaultName(), 351195, false);
		ui.Setup();
		return ui;
	}

	/// <summary>
	/// Back input is switched off for this menu.
	/// </summary>
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	/// <summary>
	/// One StringBuilder is reused for every button name, and Length = 0 clears it after each use.
	/// Each button found must have "_imgBadge" and "_imgFx" children, because both are dereferenced
	/// without a null check.
	/// </summary>
	protected override void SetChild()
	{
		base.SetChild();
		StringBuilder stringBuilder = new StringBuilder();
		_lowerRightContainer = transform.FindChild("_lowerRightContainer");
		_lowerRightMenu = new CtnMenu[11];
		// The bound 11 equals LowerRightMenuType.Count. For example, i = 7 builds "_btnBag".
		for (int i = 0; i < 11; i++)
		{
			_lowerRightMenu[i] = new CtnMenu();
			stringBuilder.Append("_btn");
			stringBuilder.Append((LowerRightMenuType)i);
			_lowerRightMenu[i]._btnMenu = UIContainerRoot.AddInputDelegate<UIButton>(_lowerRightContainer, stringBuilder.ToString(), OnClickLowerRightMenu);
			stringBuilder.Length = 0;
			_lowerRightMenu[i]._imgBadge = UIContainerRoot.FindChildComponent<PackedSprite>(_lowerRightMenu[i]._btnMenu.transform, "_imgBadge");
			_lowerRightMenu[i]._imgBadge.gameObject.SetActive(false);
			_lowerRightMenu[i]._imgFx = UIContainerRoot.FindChildComponent<PackedSprite>(_lowerRightMenu[i]._btnMenu.transform, "_imgFx");
			_lowerRightMenu[i]._imgFx.gameObject.SetActive(false);
			// Index 8 (Dungeon) never gets a focus sprite. For the other entries the focus child
			// is optional and stays null when absent.
			if (i != 8)
			{
				PackedSprite focusSprite = UIContainerRoot.FindChildComponent<PackedSprite>(_lowerRightMenu[i]._btnMenu.transform, "_focusBtn");
				if (focusSprite != null)
				{
					_lowerRightMenu[i]._focusBtn = focusSprite;
					_lowerRightMenu[i]._focusBtn.gameObject.SetActive(false);
				}
			}
		}
		_upperRightContainer = transform.FindChild("_upperRightContainer");
		_upperRightMenu = new CtnMenu[6];
		// The bound 6 equals UpperRightMenuType.Count.
		for (int j = 0; j < 6; j++)
		{
			_upperRightMenu[j] = new CtnMenu();
			stringBuilder.Append("_btn");
			stringBuilder.Append((UpperRightMenuType)j);
			_upperRightMenu[j]._btnMenu = UIContainerRoot.AddInputDelegate<UIButton>(_upperRightContainer, stringBuilder.ToString(), OnClickUpperRightMenu);
			stringBuilder.Length = 0;
			_upperRightMenu[j]._imgBadge = UIContainerRoot.FindChildComponent<PackedSprite>(_upperRightMenu[j]._btnMenu.transform, "_imgBadge");
			_upperRightMenu[j]._imgBadge.gameObject.SetActive(false);
			_upperRightMenu[j]._imgFx = UIContainerRoot.FindChildComponent<PackedSprite>(_upperRightMenu[j]._btnMenu.transform, "_imgFx");
			_upperRightMenu[j]._imgFx.gameObject.SetActive(false);
		}
		_upperLeftContainer = transform.FindChild("_upperLeftContainer");
		_upperLeftMenu = new CtnMenu[2];
		// The bound 2 equals UpperLeftMenuType.Count.
		for (int k = 0; k < 2; k++)
		{
			_upperLeftMenu[k] = new CtnMenu();
			stringBuilder.Append("_btn");
			stringBuilder.Append((UpperLeftMenuType)k);
			_upperLeftMenu[k]._btnMenu = UIContainerRoot.AddInputDelegate<UIButton>(_upperLeftContainer, stringBuilder.ToString(), OnClickUpperLeftMenu);
			stringBuilder.Length = 0;
			_upperLeftMenu[k]._imgBadge = UIContainerRoot.FindChildComponent<PackedSprite>(_upperLeftMenu[k]._btnMenu.transform, "_imgBadge");
			_upperLeftMenu[k]._imgBadge.gameObject.SetActive(false);
			_upperLeftMenu[k]._imgFx = UIContainerRoot.FindChildComponent<PackedSprite>(_upperLeftMenu[k]._btnMenu.transform, "_imgFx");
			_upperLeftMenu[k]._imgFx.gameObject.SetActive(false);
		}
		// The option button sits in the upper-right group, and the event and raid buttons sit in
		// the upper-left group. The raid button's sprite, state animation and time label are
		// children of that button.
		_btnOption = UIContainerRoot.AddInputDelegate<UIButton>(_upperRightContainer, "_btnOption", OnClickOption);
		_btnEvent = UIContainerRoot.AddInputDelegate<UIButton>(_upperLeftContainer, "_btnEvent", OnClickEvent);
		_imgEvent = UIContainerRoot.FindChildComponent<SimpleSprite>(_btnEvent.transform, "_imgEvent");
		_btnRaid = UIContainerRoot.AddInputDelegate<UIButton>(_upperLeftContainer, "_btnRaid", OnClickRaid);
		_imgRaid = UIContainerRoot.FindChildComponent<SimpleSprite>(_btnRaid.transform, "_imgRaid");
		_imgState = UIContainerRoot.FindChildComponent<PackedSprite>(_btnRaid.transform, "_imgState");
		_txtTime = UIContainerRoot.FindChildComponent<SpriteText>(_btnRaid.transform, "_txtTime");
		UIContainerRoot.AddChildComponent(_upperLeftContainer, ref _uiTaskInfo, "_heroTask");
		// Each label is found by the fixed path "_btnX/_imgTextBg/_txt". A missing child makes
		// FindChild return null, and GetComponent then throws a null reference.
		_txtMission = _upperLeftContainer.transform.FindChild("_btnDaillyMission/_imgTextBg/_txt").GetComponent<SpriteText>();
		_txtRaid = _upperLeftContainer.transform.FindChild("_btnRaid/_imgTextBg/_txt").GetComponent<SpriteText>();
		_txtBag = _lowerRightContainer.transform.FindChild("_btnBag/_imgTextBg/_txt").GetComponent<SpriteText>();
		_txtSkill = _lowerRightContainer.transform.FindChild("_btnSkill/_imgTextBg/_txt").GetComponent<SpriteText>();
		_txtRune = _lowerRightContainer.transform.FindChild("_btnRune/_imgTextBg/_txt").GetComponent<SpriteText>();
		_txtPet = _lowerRightContainer.transform.FindChild("_btnPet/_imgTextBg/_txt").GetComponent<SpriteText>();
		_txtFriend = _lowerRightContainer.transform.FindChild("_btnFriend/_imgTextBg/_txt").GetComponent<SpriteText>();
		_txtGuild = _lowerRightContainer.transform.FindChild("_btnGuild/_imgTextBg/_txt").GetComponent<SpriteText>();
		_txtMail = _lowerRightContainer.transform.FindChild("_btnMail/_imgTextBg/_txt").GetComponent<SpriteText>();
		_txtDungeon = _lowerRightContainer.transform.FindChild("_btnDungeon/_imgTextBg/_txt").GetComponent<SpriteText>();
		_txtQuick = _lowerRightContainer.transform.FindChild("_btnQuick/_imgTextBg/_txt").GetComponent<SpriteText>();
		_txtAchieve = _lowerRightContainer.transform.FindChild("_btnAchieve/_imgTextBg/_txt").GetComponent<SpriteText>();
		_txtModList = _lowerRightContainer.transform.FindChild("_btnModList/_imgTextBg/_txt").GetComponent<SpriteText>();
		_txtShop = _upperRightContainer.transform.FindChild("_btnShop/_imgTextBg/_txt").GetComponent<SpriteText>();
		_txtTodayShop = _upperRightContainer.transform.FindChild("_btnTodayShop/_imgTextBg/_txt").GetComponent<SpriteText>();
		_txtCostume = _upperRightContainer.transform.FindChild("_btnCostume/_imgTextBg/_txt").GetComponent<SpriteText>();
		_txtHeroEvent = _upperRightContainer.transform.FindChild("_btnHeroEvent/_imgTextBg/_txt").GetComponent<SpriteText>();
		_txtFirstCharge = _upperRightContainer.transform.FindChild("_btnFirstCharge/_imgTextBg/_txt").GetComponent<SpriteText>();
		_txtTrainAssigment = _upperRightContainer.transform.FindChild("_btnTrainAssigment/_imgTextBg/_txt").GetComponent<SpriteText>();
	}

	/// <summary>
	/// _uiTaskInfo is initialised before Refresh, which calls _uiTaskInfo.Refresh. _isTutorial is
	/// read before Refresh because RefreshRaid depends on it. _isSet is raised only after the first
	/// Refresh so that Update can start the lower-right reset.
	/// </summary>
	public void Setup()
	{
		_uiTaskInfo.Init(this);
		UIContainerBase.SetAnchorPosition(_upperLeftContainer, UIConstants.Anchor.Upper_Left);
		UIContainerBase.SetAnchorPosition(_lowerRightContainer, UIConstants.Anchor.Lower_Right);
		UIContainerBase.SetAnchorPosition(_upperRightContainer, UIConstants.Anchor.Upper_Right);
		_isTutorial = SingletonGameObjectBase<QuestManager>.Instance.IsExistFirstTutorial();
        _btnEvent.gameObject.SetActive(false);
		Refresh();
		_isSet = true;
		SetButtonText();
	}

	/// <summary>
	/// Each label gets its text from LocalizationUtil by a fixed message id.
	/// </summary>
	private void SetButtonText()
	{
		_txtMission.Text = LocalizationUtil.GetMent(920238002);
		_txtRaid.Text = LocalizationUtil.GetMent(920238003);
		_txtBag.Text = LocalizationUtil.GetMent(920238021);
		_txtSkill.Text = LocalizationUtil.GetMent(920238020);
		_txtRune.Text = LocalizationUtil.GetMent(920238019);
		_txtPet.Text = LocalizationUtil.GetMent(920238018);
		_txtFriend.Text = LocalizationUtil.GetMent(920238015);
		_txtGuild.Text = LocalizationUtil.GetMent(920238017);
		_txtMail.Text = LocalizationUtil.GetMent(920238016);
		_txtDungeon.Text = LocalizationUtil.GetMent(920238013);
		_txtQuick.Text = LocalizationUtil.GetMent(920238011);
		_txtAchieve.Text = LocalizationUtil.GetMent(920238014);
		_txtModList.Text = LocalizationUtil.GetMent(920238012);
		_txtShop.Text = LocalizationUtil.GetMent(920238009);
		_txtTodayShop.Text = LocalizationUtil.GetMent(920238008);
		_txtCostume.Text = LocalizationUtil.GetMent(920238007);
		_txtHeroEvent.Text = LocalizationUtil.GetMent(920238006);
		_txtFirstCharge.Text = LocalizationUtil.GetMent(920238004);
		_txtTrainAssigment.Text = LocalizationUtil.GetMent(920238005);
	}

	/// <summary>
	/// Static entry point for callers without a reference: it finds the live instance by its
	/// default name and does nothing when no such container exists.
	/// </summary>
	public static void CallSetEventImg()
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
		{
			UIVillageMenu villageMenu = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIVillageMenu;
			if (villageMenu != null)
			{
				villageMenu.SetEventImg();
			}
		}
	}

	/// <summary>
	/// Shows the event thumbnail only when the sprite exists, _eventImgPath is set and the loader
	/// already holds that thumbnail. The texture is applied at 121 by 126.
	/// </summary>
	public void SetEventImg()
	{
		if (!(_imgEvent == null) && !string.IsNullOrEmpty(_eventImgPath) && SingletonGameObjectBase<ThumbnailLoader>.Instance.IsExistThumbnail(_eventImgPath))
		{
			Texture2D thumbnail = SingletonGameObjectBase<ThumbnailLoader>.Instance.GetThumbnail(_eventImgPath);
			if (!(thumbnail == null))
			{
				_imgEvent.gameObject.SetActive(true);
				UIContainerRoot.SetSpriteTexture(_imgEvent, thumbnail, 121, 126);
			}
		}
	}

	/// <summary>
	/// Acts only on TAP events. Each tap clears the targets of other controls, closes any open
	/// UISquareSelectUserMenu, plays feedback, and then dispatches on the tapped object's name.
	/// Names with no case, and "_btnGuild", get only the feedback.
	/// </summary>
	protected void OnClickUpperLeftMenu(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISquareSelectUserMenu.GetDefaultName()))
		{
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UISquareSelectUserMenu.GetDefaultName());
		}
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_quest, 1f, false);
		switch (ptr.targetObj.name)
		{
		case "_btnAchieve":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.AchieveWindow, null, null, new object[0]);
			break;
		case "_btnQuest":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.QuestWindow, null, null, new object[0]);
			break;
		case "_btnDaillyMission":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.DailyMission, null, null, new object[0]);
			break;
		case "_btnGuild":
			break;
		}
	}

	/// <summary>
	/// Same preamble as the upper-left handler, using the basic sound. Most names map to a
	/// ContentsExcuteManager request, but "_btnModList" creates UIModList directly instead.
	/// </summary>
	protected void OnClickLowerRightMenu(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISquareSelectUserMenu.GetDefaultName()))
		{
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UISquareSelectUserMenu.GetDefaultName());
		}
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
		switch (ptr.targetObj.name)
		{
		case "_btnBag":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.CharecterWindow, null, null, new object[0]);
			break;
		case "_btnFriend":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.FriendWindow, null, null, new object[0]);
			break;
		case "_btnPet":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PetWindow, null, null, new object[0]);
			break;
		case "_btnRune":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ManageRune, null, null, new object[0]);
			break;
		case "_btnSkill":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.EquipSkill, null, null, new object[0]);
			break;
		case "_btnSquare":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Square, null, null, new object[0]);
			break;
		case "_btnMail":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PostWindow, null, null, new object[0]);
			break;
		case "_btnAchieve":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.AchieveWindow, null, null, new object[0]);
			break;
		case "_btnGuild":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GuildRanking, null, null, new object[0]);
			break;
		case "_btnTrainingAssignment":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.HeroTraining, null, null, new object[0]);
			break;
		case "_btnQuick":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.QuickMove, null, null, new object[0]);
			break;
		case "_btnDungeon":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.WorldMapWindow, null, null, new object[0]);
			break;
		case "_btnModList":
			UIModList.Create();
			break;
		}
	}

	/// <summary>
	/// Clears the three group flags and hides the focus sprites for indexes 0 to 9. Index 10
	/// (ModList) is not visited. The null check is there because focus sprites are optional.
	/// </summary>
	public void AllLowerRightMenuDeactive()
	{
		lowerRightCharacterContainerActive = false;
		lowerRightCommunityContainerActive = false;
		lowerRightToDoContainerActive = false;
		for (int i = 0; i < 10; i++)
		{
			if (_lowerRightMenu[i]._focusBtn != null)
			{
				_lowerRightMenu[i]._focusBtn.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Dispatch mirrors OnClickLowerRightMenu with a few differences: "_btnQuick" switches the
	/// village mode straight to QuickMove instead of sending a contents request, the quest entries
	/// are included, and "_btnModList" does nothing.
	/// </summary>
	protected void OnClickLowerRightGroupMenu(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISquareSelectUserMenu.GetDefaultName()))
		{
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UISquareSelectUserMenu.GetDefaultName());
		}
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
		switch (ptr.targetObj.name)
		{
		case "_btnBag":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.CharecterWindow, null, null, new object[0]);
			break;
		case "_btnFriend":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.FriendWindow, null, null, new object[0]);
			break;
		case "_btnQuick":
			SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.QuickMove);
			break;
		case "_btnPet":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PetWindow, null, null, new object[0]);
			break;
		case "_btnRune":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ManageRune, null, null, new object[0]);
			break;
		case "_btnSkill":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.EquipSkill, null, null, new object[0]);
			break;
		case "_btnSquare":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Square, null, null, new object[0]);
			break;
		case "_btnMail":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PostWindow, null, null, new object[0]);
			break;
		case "_btnAchieve":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.AchieveWindow, null, null, new object[0]);
			break;
		case "_btnQuest":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.QuestWindow, null, null, new object[0]);
			break;
		case "_btnDaillyMission":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.DailyMission, null, null, new object[0]);
			break;
		case "_btnGuild":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GuildRanking, null, null, new object[0]);
			break;
		case "_btnTrainingAssignment":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.HeroTraining, null, null, new object[0]);
			break;
		case "_btnModList":
			break;
		}
	}

	/// <summary>
	/// "_btnFirstCharge" opens HeroPackage, and "_btnTrainAssigment" opens HeroTraining. Any other
	/// name gets only the feedback.
	/// </summary>
	protected void OnClickUpperRightMenu(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISquareSelectUserMenu.GetDefaultName()))
		{
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UISquareSelectUserMenu.GetDefaultName());
		}
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
		switch (ptr.targetObj.name)
		{
		case "_btnShop":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GemShop, null, null, new object[0]);
			break;
		case "_btnTodayShop":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.DailyShop, null, null, new object[0]);
			break;
		case "_btnCostume":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Costume, null, null, new object[0]);
			break;
		case "_btnHeroEvent":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.HeroEvent, null, null, new object[0]);
			break;
		case "_btnFirstCharge":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.HeroPackage, null, null, new object[0]);
			break;
		case "_btnTrainAssigment":
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.HeroTraining, null, null, new object[0]);
			break;
		}
	}

	/// <summary>
	/// The order differs from the other handlers: the EnvironmentSetting request goes out before
	/// the square menu is closed. UIEnvironmentSetting is then created directly, and the
	/// lower-right focus state is cleared.
	/// </summary>
	protected void OnClickOption(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.EnvironmentSetting, null, null, new object[0]);
			if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISquareSelectUserMenu.GetDefaultName()))
			{
				SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UISquareSelectUserMenu.GetDefaultName());
			}
			UIEnvironmentSetting.Create();
			AllLowerRightMenuDeactive();
		}
	}

	/// <summary>
	/// Plays tap feedback only; it starts no action.
	/// </summary>
	protected void OnClickEvent(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
		}
	}

	/// <summary>
	/// After the feedback, passes a fixed id to AutomaticMovingManager.MoveInfo.
	/// </summary>
	protected void OnClickRaid(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
			SingletonBase<AutomaticMovingManager>.Instance.MoveInfo(200100016);
		}
	}

	/// <summary>
	/// When there are new quests, the quest slot (upper left, index 0) blinks and the guide arrow
	/// shows with type 0. Otherwise the slot stops blinking, and the arrow shows with type 1 only
	/// while the main quest is in Progress. In every other case the arrow is disabled.
	/// </summary>
	public void RefreshNewQuestCount()
	{
		int newQuestCount = SingletonGameObjectBase<QuestManager>.Instance._NewQuestCount;
		bool isGuideArrerEnabled = false;
		int guideArrerType = 0;
		if (newQuestCount > 0)
		{
			SetSubMenuBlinkIcon(UIConstants.Anchor.Upper_Left, 0, true);
			isGuideArrerEnabled = true;
		}
		else
		{
			SetSubMenuBlinkIcon(UIConstants.Anchor.Upper_Left, 0, false);
			RenewalQuest mainQuest = SingletonGameObjectBase<QuestManager>.Instance.GetMainQuest();
			if (mainQuest != null && mainQuest._CurrentQuestState == QuestConstants.QuestState.Progress)
			{
				isGuideArrerEnabled = true;
				guideArrerType = 1;
			}
		}
		if (_uiTaskInfo != null)
		{
			_uiTaskInfo.SetGuideArrow(isGuideArrerEnabled, guideArrerType);
		}
	}

	/// <summary>
	/// Blinks the Pet entry when any of three alert conditions holds. Because || short-circuits,
	/// the later conditions are not queried once one returns true.
	/// </summary>
	public void RefreshPet()
	{
		bool isBlink = false;
		if (SingletonGameObjectBase<AlertManager>.Instance.SetNewCondition(Constants.AlertType.NewPetBuyable) || SingletonGameObjectBase<AlertManager>.Instance.SetNewCondition(Constants.AlertType.PetEvolution) || SingletonGameObjectBase<AlertManager>.Instance.SetNewCondition(Constants.AlertType.PetLevelupAble))
		{
			isBlink = true;
		}
		SetMainMenuBlinkIcon(LowerRightMenuType.Pet, isBlink);
	}

	/// <summary>
	/// The free-ticket state drives the badge and effect directly, because SetSubMenuBlinkIcon does
	/// nothing while the button is inactive in the hierarchy. When the button is active, the blink
	/// call also starts or stops the tween.
	/// </summary>
	public void RefreshNewShop()
	{
		bool hasFreeTicket = SingletonBase<InGamePurchaseManager>.Instance.IsUseAbleFreeTicket();
		_upperRightMenu[0]._imgBadge.gameObject.SetActive(hasFreeTicket);
		_upperRightMenu[0]._imgFx.gameObject.SetActive(hasFreeTicket);
		if (hasFreeTicket)
		{
			SetSubMenuBlinkIcon(UIConstants.Anchor.Upper_Right, 0, true);
		}
		else
		{
			SetSubMenuBlinkIcon(UIConstants.Anchor.Upper_Right, 0, false);
		}
	}

	/// <summary>
	/// While DailyShop is level-locked, the blink state of slot 1 is left as it was.
	/// </summary>
	public void RefreshNewDailyShop()
	{
		bool isBlink = SingletonGameObjectBase<DailyShopManager>.Instance.GetNBadgeState();
		bool isLevelLock = SingletonGameObjectBase<ContentsExcuteManager>.Instance.IsLevelLock(ContentsExcuteManager.ContentsType.DailyShop);
		if (!isLevelLock)
		{
			SetSubMenuBlinkIcon(UIConstants.Anchor.Upper_Right, 1, isBlink);
		}
	}

	/// <summary>
	/// Slot 5 (FirstCharge) follows the EventManager package flag.
	/// </summary>
	public void RefreshPackage()
	{
		SetSubMenuBlinkIcon(UIConstants.Anchor.Upper_Right, 5, SingletonGameObjectBase<EventManager>.Instance._NewPackage);
	}

	/// <summary>
	/// Slot 3 (HeroEvent) follows the EventManager event flag.
	/// </summary>
	public void RefreshHeroEvent()
	{
		SetSubMenuBlinkIcon(UIConstants.Anchor.Upper_Right, 3, SingletonGameObjectBase<EventManager>.Instance._NewEvent);
	}

	/// <summary>
	/// One manager feeds two slots: cleared achievements drive the lower-right Achieve entry, and a
	/// cleared daily mission drives upper-left slot 1.
	/// </summary>
	public void RefreshAchieve()
	{
		SetMainMenuBlinkIcon(LowerRightMenuType.Achieve, SingletonGameObjectBase<AchievementManager>.Instance.IsAlert(Constants.AlertType.ClearArchievement));
		SetSubMenuBlinkIcon(UIConstants.Anchor.Upper_Left, 1, SingletonGameObjectBase<AchievementManager>.Instance.IsAlert(Constants.AlertType.ClearDailyMission));
	}

	public void RefreshRune()
	{
		bool isBlink = SingletonBase<RuneManager>.Instance.IsNewRune();
		SetMainMenuBlinkIcon(LowerRightMenuType.Rune, isBlink);
	}

	public void RefreshSkill()
	{
		bool isBlink = false;
		if (SingletonGameObjectBase<AlertManager>.Instance.SetNewCondition(Constants.AlertType.SkillEvolution) || SingletonGameObjectBase<AlertManager>.Instance.SetNewCondition(Constants.AlertType.NewSkillLearnAble) || SingletonGameObjectBase<AlertManager>.Instance.SetNewCondition(Constants.AlertType.SkillLevelupAble))
		{
			isBlink = true;
		}
		SetMainMenuBlinkIcon(LowerRightMenuType.Skill, isBlink);
	}

	/// <summary>
	/// The equipment badge is checked first, and IsNewItem is queried only when that check is
	/// false.
	/// </summary>
	public void RefreshNewItem()
	{
		bool isBlink = SingletonBase<ItemManager>.Instance.isCharacterEquipNewBadge();
		if (!isBlink)
		{
			isBlink = SingletonBase<ItemManager>.Instance.IsNewItem();
		}
		SetMainMenuBlinkIcon(LowerRightMenuType.Bag, isBlink);
	}

	public void RefreshNewMail()
	{
		SetMainMenuBlinkIcon(LowerRightMenuType.Mail, ProtocolManager.Instance.postProtocol._IsExistUnreadPost);
	}

	public void RefreshGuildNewOffer()
	{
		SetMainMenuBlinkIcon(LowerRightMenuType.Guild, SingletonBase<GuildManager>.Instance._guildManagement.IsNewOffer());
	}

	/// <summary>
	/// Decides whether the raid button is shown and which phase it counts toward. A tutorial hides
	/// it. Otherwise RaidCode, MonsterCode and MonsterSeq must all be positive. If
	/// StartTime+RecordTime is still ahead, the countdown runs to that time in white with "remain".
	/// Otherwise, if EndTime+RecordTime is ahead, it runs to that time in red with "rest".
	/// Otherwise the button is hidden. Example: start 100, record 20, now 110 gives _raidTime 120,
	/// a 10-second countdown.
	/// </summary>
	public void RefreshRaid()
	{
		RaidInfo raidInfo = SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo;
		if (_isTutorial)
		{
			_btnRaid.gameObject.SetActive(false);
			_isRaidCheck = false;
		}
		else if (raidInfo != null && raidInfo._RaidCode > 0 && raidInfo._MonsterCode > 0 && raidInfo._MonsterSeq > 0)
		{
			_btnRaid.gameObject.SetActive(true);
			int raidVillageIconPathKey = SingletonGameObjectBase<BossRaidManager>.Instance.GetRaidVillageIconPathKey();
			if (raidVillageIconPathKey > 0)
			{
				ChangeSimpleSprite(_imgRaid, raidVillageIconPathKey, 76, 60);
			}
			else
			{
				ClearSimpleSprite(_imgRaid);
			}
			if (raidInfo._StartTime + raidInfo._RecordTime > Time.realtimeSinceStartup)
			{
				_raidTime = raidInfo._StartTime + raidInfo._RecordTime;
				_txtTime.SetColor(new Color(1f, 1f, 1f));
				_imgState.PlayAnim("remain");
				_isRaidCheck = true;
			}
			else if (raidInfo._EndTime + raidInfo._RecordTime > Time.realtimeSinceStartup)
			{
				_raidTime = raidInfo._EndTime + raidInfo._RecordTime;
				_txtTime.SetColor(new Color(1f, 0.196f, 0.2275f));
				_imgState.PlayAnim("rest");
				_isRaidCheck = true;
			}
			else
			{
				_btnRaid.gameObject.SetActive(false);
				_isRaidCheck = false;
			}
		}
		else
		{
			_btnRaid.gameObject.SetActive(false);
			_isRaidCheck = false;
		}
		// The badge is recalculated even when the button was hidden above.
		bool isRaidTime = false;
		if (raidInfo != null)
		{
			isRaidTime = raidInfo.IsPlayableTime();
		}
		SetNBadgeRaid(isRaidTime);
	}

	/// <summary>
	/// The badge is shown during playable time, or otherwise when the raid's reward-confirm flag is
	/// set. An existing badge is toggled in place. A new one is created at a fixed offset only when
	/// it is needed and none exists yet.
	/// </summary>
	private void SetNBadgeRaid(bool isRaidTime)
	{
		if (_btnRaid == null)
		{
			return;
		}
		UIImgNewBadge newBadge = UIContainerRoot.FindChildComponent<UIImgNewBadge>(_btnRaid.transform, "UIImgNewBadge");
		bool isNBadged = isRaidTime;
		if (!isNBadged && SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo != null)
		{
			isNBadged = SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._isRewardConfirm;
		}
		if (newBadge != null)
		{
			newBadge.Enable(isNBadged);
		}
		else if (isNBadged)
		{
			newBadge = UIImgNewBadge.Create(_btnRaid.transform, new Vector3(-30f, 35f, -20f), UIImgNewBadge.eBADGE_IMG_KEY.NBadge);
		}
	}

	/// <summary>
	/// Until training data is initialised, this method requests it and returns without deciding
	/// visibility. The callback reruns this method, whatever the result value, only if the
	/// component has not been destroyed (Unity's overloaded null check). Once the data is ready, it
	/// shows or hides slot 4 and blinks it for an available reward.
	/// </summary>
	public void RefreshTraining()
	{
		if (!SingletonGameObjectBase<TrainingAssignmentManager>.Instance.IsInitialTraining())
		{
			ProtocolManager.Instance.questProtocol.RequestInfoTraining(delegate(bool res)
			{
				if (!(this == null))
				{
					RefreshTraining();
				}
			});
			return;
		}
		bool isDisplay = SingletonGameObjectBase<TrainingAssignmentManager>.Instance.IsDisplayTraining();
		_upperRightMenu[4]._btnMenu.gameObject.SetActive(isDisplay);
		if (isDisplay)
		{
			bool isBlink = SingletonGameObjectBase<TrainingAssignmentManager>.Instance.IsDisplayTrainReward();
			SetSubMenuBlinkIcon(UIConstants.Anchor.Upper_Right, 4, isBlink);
		}
	}

	/// <summary>
	/// The first block fires once after Setup, but only after the scene has finished loading. The
	/// second block is the raid countdown.
	/// </summary>
	private void Update()
	{
		if (_isSet && SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene)
		{
			PlayLowerRightMenuAni();
			_isSet = false;
		}
		if (_isRaidCheck)
		{
			if (_raidTime > Time.realtimeSinceStartup)
			{
				// Convert.ToInt32 rounds to the nearest integer, and negatives are clamped to 0.
				// Example: 3725 seconds formats as 01:02:05.
				int remainSeconds = Convert.ToInt32(_raidTime - Time.realtimeSinceStartup);
				if (remainSeconds <= 0)
				{
					remainSeconds = 0;
				}
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Append((remainSeconds / 3600).ToString("00"));
				stringBuilder.Append(":");
				stringBuilder.Append((remainSeconds % 3600 / 60).ToString("00"));
				stringBuilder.Append(":");
				stringBuilder.Append((remainSeconds % 60).ToString("00"));
				_txtTime.Text = stringBuilder.ToString();
				stringBuilder.Length = 0;
			}
			else
			{
				// When the phase ends, the countdown stops and fresh raid info is requested. Its
				// callback refreshes this container by name, which runs Refresh and therefore
				// RefreshRaid.
				_isRaidCheck = false;
				ProtocolManager.Instance.modeProtocol.RequestInformRaid(delegate
				{
					SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(GetDefaultName());
				});
			}
		}
	}

	/// <summary>
	/// Currently only resets the three lower-right group flags.
	/// </summary>
	protected void PlayLowerRightMenuAni()
	{
		lowerRightCharacterContainerActive = false;
		lowerRightCommunityContainerActive = false;
		lowerRightToDoContainerActive = false;
	}

	/// <summary>
	/// Static entry point that refreshes the Friend badge on the live instance, if one exists.
	/// </summary>
	public static void RefreshFriendCount()
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
		{
			UIVillageMenu villageMenu = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIVillageMenu;
			if (villageMenu != null)
			{
				villageMenu.RefreshFriend();
			}
		}
	}

	/// <summary>
	/// With no pending friend confirmations, the method returns early and leaves the Friend blink
	/// state unchanged.
	/// </summary>
	public void RefreshFriend()
	{
		int friendCount = SingletonGameObjectBase<FriendManager>.Instance._WaitConfirmFirendList._friendCount;
		if (friendCount <= 0)
		{
			return;
		}
		bool isBlink = SingletonGameObjectBase<AlertManager>.Instance.SetNewCondition(Constants.AlertType.FriendInvite);
		SetMainMenuBlinkIcon(LowerRightMenuType.Friend, isBlink);
	}

	/// <summary>
	/// ResetBlink runs after every blink-setting call, so it replays all the tweens registered
	/// during this pass. RefreshContentsLock runs before RefreshNewDailyShop, and both read the
	/// same DailyShop lock.
	/// </summary>
	public override void Refresh()
	{
		RefreshNewQuestCount();
		RefreshSkill();
		RefreshAchieve();
		RefreshPet();
		RefreshNewItem();
		RefreshNewMail();
		RefreshFriend();
		RefreshNewShop();
		RefreshContentsLock();
		RefreshRune();
		RefreshRaid();
		RefreshTraining();
		RefreshNewDailyShop();
		RefreshPackage();
		RefreshHeroEvent();
		ResetBlink();
		_uiTaskInfo.Refresh();
		RefreshGuildNewOffer();
	}

	/// <summary>
	/// Disables input on the DailyShop button (upper right, index 1) while its level lock holds.
	/// </summary>
	public void RefreshContentsLock()
	{
		bool isLevelLock = SingletonGameObjectBase<ContentsExcuteManager>.Instance.IsLevelLock(ContentsExcuteManager.ContentsType.DailyShop);
		_upperRightMenu[1]._btnMenu.controlIsEnabled = !isLevelLock;
	}

	/// <summary>
	/// The enum value is used directly as the array index. Unlike SetSubMenuBlinkIcon, there is no
	/// visibility check.
	/// </summary>
	public void SetMainMenuBlinkIcon(LowerRightMenuType type, bool isBlink)
	{
		CtnMenu ctnMenu = null;
		ctnMenu = _lowerRightMenu[(int)type];
		StartBlink(ctnMenu, isBlink);
	}

	public void SetSubMenuBlinkIcon(UIConstants.Anchor anchor, int arrayIndex, bool isBlink, string targetMenu = "")
	{
		CtnMenu ctnMenu = null;
		switch (anchor)
		{
		case UIConstants.Anchor.Lower_Right:
			if (targetMenu == "Character")
			{
				ctnMenu = _lowerRightCharacterMenu[arrayIndex];
			}
			else if (targetMenu == "Community")
			{
				ctnMenu = _lowerRightCommunityMenu[arrayIndex];
			}
			else
			{
				ctnMenu = ((!(targetMenu == "Todo")) ? null : _lowerRightToDoMenu[arrayIndex]);
			}
			break;
		case UIConstants.Anchor.Upper_Right:
			ctnMenu = _upperRightMenu[arrayIndex];
			break;
		case UIConstants.Anchor.Upper_Left:
			ctnMenu = _upperLeftMenu[arrayIndex];
			break;
		}
		if (ctnMenu != null && ctnMenu._btnMenu.gameObject.activeInHierarchy)
		{
			StartBlink(ctnMenu, isBlink);
		}
	}

	protected float GetResizeTodoButtonsOffsetX()
	{
		if (!SingletonGameObjectBase<TrainingAssignmentManager>.Instance.IsDisplayTraining())
		{
			return _todoMenuButtonOffsetX;
		}
		return _todoMenuButtonOffsetXEx;
	}

	protected float GetResizeTodoMenuOffsetX()
	{
		if (!SingletonGameObjectBase<TrainingAssignmentManager>.Instance.IsDisplayTraining())
		{
			return _todoMenuOffsetX;
		}
		return _todoMenuOffsetXEx;
	}

	/// <summary>
	/// Exactly one of the two to-do backgrounds is shown: the Ex one when training is displayed.
	/// </summary>
	protected void CheckToboMenuBgVisible()
	{
		if (!SingletonGameObjectBase<TrainingAssignmentManager>.Instance.IsDisplayTraining())
		{
			_lowerRightToDoContainerBg.gameObject.SetActive(true);
			_lowerRightToDoContainerBgEx.gameObject.SetActive(false);
		}
		else
		{
			_lowerRightToDoContainerBg.gameObject.SetActive(false);
			_lowerRightToDoContainerBgEx.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Existing tweens on the effect sprite are killed first, so repeated calls do not stack loops.
	/// When blinking, the effect colour tweens to alpha 0.3 over 0.8 seconds with linear easing and
	/// endless restart loops (-1). The tween is added to _hotweenList so that ResetBlink can replay
	/// it.
	/// </summary>
	private void StartBlink(CtnMenu ctnMenu, bool isBlink)
	{
		if (ctnMenu != null)
		{
			HOTween.Kill(ctnMenu._imgFx);
			ctnMenu._imgBadge.gameObject.SetActive(isBlink);
			ctnMenu._imgFx.gameObject.SetActive(isBlink);
			if (isBlink)
			{
				Tweener tweener = HOTween.To(ctnMenu._imgFx, 0.8f, new TweenParms().Prop("Color", new PlugColor(new Color(1f, 1f, 1f, 0.3f))).Ease(EaseType.Linear).Loops(-1, LoopType.Restart));
				_hotweenList.Add(tweener);
			}
		}
	}

	/// <summary>
	/// Calls Play on every tween in _hotweenList. A null list is skipped.
	/// </summary>
	private void ResetBlink()
	{
		if (_hotweenList != null)
		{
			for (int i = 0; i < _hotweenList.Count; i++)
			{
				_hotweenList[i].Play();
			}
		}
	}
}
