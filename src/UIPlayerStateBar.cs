/*
 * Drives the player status HUD: portrait, level text, HP/MP/fever gauges, the buff icon list,
 * experience bars, the network icon and, in the village, VIP, cafe, record and game center
 * widgets. Create builds the container and calls Setup, which anchors the two layout containers,
 * caches the paragon threshold and calls SetActive to pick the widget set for the current scene
 * type. Game code then pushes values through the Refresh*, Update* and buff methods, and the
 * static Call* helpers find the live instance by its default name. Fever readiness is polled in
 * Update from the combo manager and used by the fury button, FeverStart and AutoStartFever.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Text;
using System;

public class UIPlayerStateBar : UIContainerBase
{
	/// <summary>
	/// Seconds the HP effect bar takes to tween to the new HP ratio, so it trails behind _barHp
	/// after a change.
	/// </summary>
	public float _gaugeDelay = 1.2f;
	/// <summary>
	/// Tint applied to _barEffect in Setup; each component is divided by 255 to reach Unity's 0–1
	/// range, e.g. 245/255f ≈ 0.96.
	/// </summary>
	public Color _effectColor = new Color(245/255f, 255/255f, 65/255f);
	/// <summary>
	/// Local X positions for the buff list; SetEnableNetwork assigns one or the other depending on
	/// whether the network icon is visible.
	/// </summary>
	private const float NetworkEnableBuffPosX = 180f;
	private const float NetworkDisableBuffPosX = 255f;

	/// <summary>
	/// Fever scale: RefreshFever divides by it to get the 0–1 bar value and compares against it to
	/// show the max glow.
	/// </summary>
	protected const float _maxFeverPoint = 100f;

	protected int _characterSeq;

	/// <summary>
	/// Last gear score written to _txtGs; starting at -1 makes the first RefreshHs call write text
	/// unless hs is itself -1.
	/// </summary>
	protected int _curHS = -1;

	private ShakeSupporter _shakeSupporter;

	protected Transform _upperLeftContainer;

	protected PackedSprite _imgFuryBg;
	protected UIProgressBar _barFever;
	protected UIButton _btnFury;
	private UIParticleController _RageMaxGlow;

	protected PackedSprite _imgMpBg;
	protected UIProgressBar _barMp;

	protected PackedSprite _imgHpBg;
	protected UIProgressBar _barHp;
	protected UIProgressBar _barEffect;
	protected UIParticleController _particleGlow;

	protected UIButton _btnStateBg;
	protected SimpleSprite _imgPlayer;
	protected PackedSprite _imgLevelBg;
	protected SpriteText _txtLevel;

	protected UIScrollList _scrListBuff;

	protected Transform _lowerCenterContainer;

	protected BTButton _imgExpBg;
	protected UIProgressBar _barExp;

	protected BTButton _imgParagonExpBg;
	protected UIProgressBar _barParagonExp;

	protected PackedSprite _imgExpTxt;
	protected PackedSprite _imgNetwork;

	protected UIButton _btnVip;
	protected SpriteText _txtVip;

	protected UIButton _btnCafePlug;

	protected UIButton _btnAOSGameCenter;
	protected UIScrollListEx _scrList_aos;

	protected UIButton _btnIOSGameCenter;
	protected UIScrollListEx _scrList_ios;

	private UIGamePlatform _uiGamePlatform;

	protected PackedSprite _imgGsBg;
	protected SpriteText _txtGs;

	Transform _groupFury;

	Transform _slotRecord;

	/// <summary>
	/// Normal level at or above which the paragon bar and badge state appear; read from the data
	/// table in Setup and used by SetParagonPosition.
	/// </summary>
	protected int _paragonFormulaLevel;

	protected int _normalLevel;
	protected int _paragonLevel;
	/// <summary>
	/// Set when Refresh is called on an inactive object; OnEnable consumes it and runs the deferred
	/// refresh.
	/// </summary>
	protected bool _isRefresh;
	/// <summary>
	/// Last HP pair applied; RefreshHealth compares against it to skip unchanged updates and to
	/// detect damage for the glow.
	/// </summary>
	public float _curHp;
	public float _maxHp;
	public float _curFeverPoint;

	/// <summary>
	/// Raised by FeverReady once the combo manager's total fever passes 99.999 and cleared only by
	/// FeverEnd; the fury button and FeverStart both require it.
	/// </summary>
	public bool _IsFeverReady;

	/// <summary>
	/// Whether the game platform panel is open, so the game center button toggles it; SetGameCenter
	/// resets it to false.
	/// </summary>
	private bool _isOpenGameCenter;

	public static string GetDefaultName()
	{
		return "UIPlayerStateBar";
	}

	/// <summary>
	/// Setup runs right after creation, so the widgets reflect the given character as soon as the
	/// container exists.
	/// </summary>
	public static UIPlayerStateBar Create(CharacterInfo info)
	{
		UIPlayerStateBar container = UIContainerBase.Create<UIPlayerStateBar>(GetDefaultName(), 351155, false, null);

		container.Setup (info);

		return container;
	}

	protected override void SetActivatedInputBack ()
	{
		_IsActivatedInputBack = false;
	}

	/// <summary>
	/// Binds every widget by its child name under the two layout containers; many later methods use
	/// these fields without null checks, so a renamed prefab child shows up as a null reference
	/// elsewhere.
	/// </summary>
	protected override	void SetChild()
	{
		base.SetChild ();

		// Location : Left Upper sprites
		_upperLeftContainer = transform.FindChild("_upperLeftContainer");

		_btnStateBg = AddInputDelegate<UIButton>(_upperLeftContainer, "_btnStateBg", new EZInputDelegate(OnClickStateBg));
		_imgPlayer = FindChildComponent<SimpleSprite>(_btnStateBg.transform, "_imgPlayer");
		_imgLevelBg = FindChildComponent<PackedSprite>(_btnStateBg.transform, "_imgLevelBg");
		_txtLevel = FindChildComponent<SpriteText>(_imgLevelBg.transform, "_txtLevel");

		_btnVip = AddInputDelegate<UIButton>(_upperLeftContainer, "_btnVip", new EZInputDelegate(OnClickVip));
		_txtVip = FindChildComponent<SpriteText>(_btnVip.transform, "_txtVip");
		_slotRecord = FindChildComponent<Transform>(_upperLeftContainer, "_slotRecord");

		_btnCafePlug = AddInputDelegate<UIButton>(_upperLeftContainer, "_btnCafePlug", new EZInputDelegate(OnClickCafePlug));

		_btnAOSGameCenter = AddInputDelegate<UIButton>(_upperLeftContainer, "_btnAOSGameCenter", new EZInputDelegate(OnClickToggleGameCenter));
		_scrList_aos = FindChildComponent<UIScrollListEx>(_btnAOSGameCenter.transform, "_scrList");

		_btnIOSGameCenter = AddInputDelegate<UIButton>(_upperLeftContainer, "_btnIOSGameCenter", new EZInputDelegate(OnClickToggleGameCenter));
		_scrList_ios = FindChildComponent<UIScrollListEx>(_btnIOSGameCenter.transform, "_scrList");

		// The fury widgets sit in one group under the state background so SetActive can show or
		// hide them together per scene.
		_groupFury = _btnStateBg.transform.FindChild("_group");
		_imgFuryBg = FindChildComponent<PackedSprite>(_groupFury, "_imgFuryBg");
		_barFever = FindChildComponent<UIProgressBar>(_imgFuryBg.transform, "_barFury");
		_btnFury = AddInputDelegate<UIButton>(_imgFuryBg.transform, "_btnFury", new EZInputDelegate(OnClickFury));

		_imgMpBg = FindChildComponent<PackedSprite>(_btnStateBg.transform, "_imgMpBg");
		_barMp = FindChildComponent<UIProgressBar>(_imgMpBg.transform, "_barMp");

		_imgHpBg = FindChildComponent<PackedSprite>(_btnStateBg.transform, "_imgHpBg");
		_barHp = FindChildComponent<UIProgressBar>(_imgHpBg.transform, "_barHp");
		_barEffect = FindChildComponent<UIProgressBar> (_imgHpBg.transform, "_barEffect");

		_scrListBuff = FindChildComponent<UIScrollList>(_btnStateBg.transform, "_scrListBuff");

		// Location : Center Lower sprites
		_lowerCenterContainer = transform.FindChild("_lowerCenterContainer");

		_imgExpBg = FindChildComponent<BTButton>(_lowerCenterContainer, "_imgExpBg");
		_barExp = FindChildComponent<UIProgressBar>(_imgExpBg.transform, "_barExp");

		_imgParagonExpBg = FindChildComponent<BTButton>(_lowerCenterContainer, "_imgParagonExpBg");
		_barParagonExp = FindChildComponent<UIProgressBar>(_imgParagonExpBg.transform, "_barParagonExp");
		_imgExpTxt = FindChildComponent<PackedSprite>(_lowerCenterContainer, "_imgExpTxt");

		_imgNetwork = FindChildComponent<PackedSprite>(_btnStateBg.transform, "_imgNetwork");
		_imgGsBg = FindChildComponent<PackedSprite>(_upperLeftContainer.transform, "_imgGsBg");
		_txtGs = FindChildComponent<SpriteText>(_imgGsBg.transform, "_txtGs");

		// Converts the screen width into this container's local units so the exp bars span the
		// screen; e.g. a width of 1280 with a local scale of 2 gives 640.
		float width = SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth / transform.localScale.x;
		_barExp.SetSize(width, _barExp.height);
		_imgExpBg.SetSize(width, _imgExpBg.height);
		_imgParagonExpBg.SetSize(width, _imgParagonExpBg.height);
		_barParagonExp.SetSize(width, _barParagonExp.height);
		_barExp.SetSize(width, _barExp.height);
	}

	public void Setup(CharacterInfo info )
	{
		if (_scrListBuff != null)
			_scrListBuff.clipWhenMoving = true;

		// 하단 게이지 주목성을 고려해 위치 설정
		SetAnchorPosition (_lowerCenterContainer, UIConstants.Anchor.Lower_Center);

		SetAnchorPosition (_upperLeftContainer, UIConstants.Anchor.Upper_Left);

		// Cached because SetParagonPosition compares the hero's normal level against it on every
		// SetActive, which runs a few lines below.
		_paragonFormulaLevel = Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800204011, "value"));

		// In the village the network icon is hidden and the rage glow is never created, so
		// RefreshFever skips its glow toggle there; elsewhere the icon starts hidden and the
		// max-fever glow is created inactive.
		switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType) {
			case SceneType.MyVillage:
				_imgNetwork.gameObject.SetActive(false);
				break;

			default:
				SetEnableNetwork (false);
				CreateRageMaxEffect ();
				break;
		}

		// Must come after the paragon threshold read, because SetActive calls SetParagonPosition.
		SetActive ();

		_characterSeq = info._Sequence;

		// Index 0 of _Levels holds the normal level and index 1 the paragon level, the same layout
		// SetActive reads from the hero.
		RefreshLevel (info._Levels [0]._Value, LevelType.Normal);
		RefreshLevel (info._Levels [1]._Value, LevelType.Paragon);
		RefreshHs (info._Gs._Value);
		SetCharacterImage (info._CharacterClassCode);

		// Shake calls into this component, so calling Shake before Setup has run would hit a null
		// _shakeSupporter.
		_shakeSupporter = gameObject.AddComponent<ShakeSupporter> ();

		_barEffect.SetColor(_effectColor);
		// The HP glow starts hidden; it is created lazily the first time RefreshHealth sees HP
		// drop.
		DisplayGlowEffect(false);
		SetVipLevel();
	}

	public void SetCharacterImage( int classCode )
	{
		// A positive prefab key selects the portrait sprite; zero or a negative key clears the
		// image instead.
		int key = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( classCode, "prefab_key" );

		if (key > 0) {
			ChangeSimpleSprite (_imgPlayer, key, 82, 97); // sheet 크기 (_packedSizeX, _packedSizeY)
		} else {
			ClearSimpleSprite (_imgPlayer);
		}
	}

	/// <summary>
	/// When inactive the work is deferred through _isRefresh, since activation triggers OnEnable,
	/// which calls Refresh again while active.
	/// </summary>
	public override void Refresh()
	{
		if (gameObject.activeInHierarchy) {
			SetActive ();
		} else {
			// @note gameObject.SetActive(true)시 자동으로 SetActive가 실행되기 때문에 플래그 설정
			_isRefresh = true;
		}
	}

	public void RefreshHs(int hs)
	{
		// Text is rebuilt only on change; "N0" adds group separators with no decimals, so 1234567
		// becomes "1,234,567" (9 characters) in a comma-grouping culture and gets the smaller 20
		// size.
		if (_curHS != hs) {
			_txtGs.Text = hs.ToString ("N0");

			if (_txtGs.Text.Length > 8) {
				_txtGs.SetCharacterSize(20f);
			} else {
				_txtGs.SetCharacterSize(24f);
			}

			_curHS = hs;
		}
	}

	void OnEnable()
	{
		// _txtLevel being set shows the child lookup has run, so the VIP text exists before it is
		// written.
		if( _txtLevel != null )
		{
			SetVipLevel();
		}

		if (_isRefresh) {
			Refresh ();

			_isRefresh = false;
		}
	}

	/// <summary>
	/// Chooses widgets by scene: the village shows game center, VIP, cafe, record slot and gear
	/// score and re-reads level and score from the hero, while every other scene shows HP, MP and
	/// fury and anchors the fury group to the middle right. Both paths rebuild the buff list and
	/// reposition the level badge.
	/// </summary>
	public void SetActive()
	{
		switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType) {
		case SceneType.MyVillage:
			SetGameCenter();

			_imgHpBg.gameObject.SetActive(false);
			_imgMpBg.gameObject.SetActive(false);
			_groupFury.gameObject.SetActive(false);
			_btnVip.gameObject.SetActive(true);
			_btnCafePlug.gameObject.SetActive(true);
			_slotRecord.gameObject.SetActive(true);
			SetVipLevel();

			SetBuffSlot();
			SetParagonPosition(true);
			RefreshLevel(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value, LevelType.Normal);
			RefreshLevel(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[1]._Value, LevelType.Paragon);

			_imgGsBg.gameObject.SetActive(true);
			RefreshHs(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gs._Value);
			break;

		default:
			_btnAOSGameCenter.gameObject.SetActive(false);
			_btnIOSGameCenter.gameObject.SetActive(false);

			_imgHpBg.gameObject.SetActive(true);
			_imgMpBg.gameObject.SetActive(true);
			_groupFury.gameObject.SetActive(true);
			_imgGsBg.gameObject.SetActive(false);
			_btnVip.gameObject.SetActive(false);
			_btnCafePlug.gameObject.SetActive(false);
			_slotRecord.gameObject.SetActive(false);
			SetBuffSlot();
			SetParagonPosition(false);
			SetAnchorPosition (_groupFury.transform, UIConstants.Anchor.Middle_Right);
			break;
		}
	}

	/// <summary>
	/// Only the Android-style game center button is shown here; its list is pinned with touch
	/// scrolling off and the panel state is reset to closed.
	/// </summary>
	void SetGameCenter()
	{
		_btnAOSGameCenter.gameObject.SetActive(true);
		_btnIOSGameCenter.gameObject.SetActive(false);

		var pos = new Vector3(125f, 0f, 100f);
		var height = 58f;

		var width = 250f;
		// Half the 250 width, i.e. 125, matching the x the vector started with.
		pos.x = (width / 2f);

		_scrList_aos.transform.localPosition = pos;
		_scrList_aos.touchScroll = false;
		_isOpenGameCenter = false;

		// The platform item is added once and fetched back as child 0 afterwards, so repeated
		// SetActive calls do not stack duplicate items.
		if(_uiGamePlatform == null)
		{
			_uiGamePlatform = _scrList_aos.AddItem<UIGamePlatform>();
		}
		else
		{
			_uiGamePlatform = _scrList_aos.GetChild<UIGamePlatform>(0);
		}

		_uiGamePlatform.SetData(_scrList_aos);
		_uiGamePlatform.SetPostion();
	}

	/// <summary>
	/// The paragon UI turns on once the hero's normal level reaches _paragonFormulaLevel; e.g. with
	/// a threshold of 70, level 70 plays animation "1" and shows the paragon bar, while level 69
	/// plays "0" and hides it.
	/// </summary>
	public void SetParagonPosition(bool isVillageType)
	{
		bool isActive = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value >= _paragonFormulaLevel ? true : false;
		_imgLevelBg.PlayAnim(isActive ? "1" : "0");
		_imgParagonExpBg.gameObject.SetActive(isActive);
		_imgExpTxt.PlayAnim(isActive ? "1" : "0");

		if (isVillageType) {
			_imgLevelBg.transform.localPosition = new Vector3(0, -50f, -30f);
		} else {
			if( isActive ) {
				_imgLevelBg.transform.localPosition = new Vector3(0, -50, -30);
			} else {
				_imgLevelBg.transform.localPosition = new Vector3(0, -50, -30);
			}
		}
	}

	/// <summary>
	/// Both widgets are checked first and the method logs and returns if either is missing;
	/// otherwise the icon's visibility and the buff list's X position change together.
	/// </summary>
	public void SetEnableNetwork(bool isEnable)
	{
		if (_scrListBuff == null) {
			Debug.LogError("_scrListBuff is null");
			return;
		}

		if (_imgNetwork == null) {
			Debug.LogError("_imgNetwork is null");
			return;
		}

		// 포지션 수정
		Vector3 vec = _scrListBuff.transform.localPosition;
		if (isEnable) {
			vec.x = NetworkDisableBuffPosX;
		} else {
			vec.x = NetworkEnableBuffPosX;
		}

		_imgNetwork.gameObject.SetActive(isEnable);
		_scrListBuff.transform.localPosition = vec;
	}

	/// <summary>
	/// Plays the index of the first threshold the ping does not exceed, assuming ascending
	/// thresholds; with thresholds such as {100, 200, 300}, a ping of 150 plays 1 and 500 runs past
	/// the end and plays 3, one past the last threshold.
	/// </summary>
	public void UpdateNetwork(int pingMs)
	{
		int i=0;
		for (; i<Constants.P2PNetworkConst._NetworkAnim.Length; ++i)
		{
			if (pingMs <= Constants.P2PNetworkConst._NetworkAnim[i])
				break;
		}

		_imgNetwork.PlayAnim(i);
	}

	public void UpdateFever(float feverPoint)
	{
		// Without the fury background there is no fever UI to update, so the call is dropped.
		if (_imgFuryBg == null) {
			return;
		}

		RefreshFever (feverPoint);
	}

	/// <summary>
	/// Rebuilds the buff list from scratch: it is cleared, then cash blessings are added in every
	/// scene and stage blessings only in the Field scene.
	/// </summary>
	public void SetBuffSlot()
	{
		if (_scrListBuff.Count > 0) {
			_scrListBuff.ClearList (true);
		}

		SetCashBuff ();

		if (SceneType.Field == SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
			SetStageBless ();
	}

	public void SetCashBuff()
	{
		List<BlessInfo> cashBlessList = SingletonGameObjectBase<BlessManager>.Instance.GetCashBlessList();
		if (cashBlessList != null && cashBlessList.Count > 0) {
			for (int index = 0; index < cashBlessList.Count; index++) {
				UIBuffSlotRoot slot = UIBuffSlotRoot.Create(_scrListBuff);
				UIBuffSlotBase itemSlot = slot._itemSlot;

				if (slot == null) {
					slot = UIBuffSlotRoot.Create(_scrListBuff);
					itemSlot = slot._itemSlot;
				}

				// The true flag here versus false in SetStageBless is the only difference between
				// cash and stage blessing slots.
				itemSlot.InsertItem(cashBlessList[index], true);
			}
		}
	}

	public void SetStageBless()
	{
		List<BlessInfo> stageBless = SingletonGameObjectBase<BlessManager>.Instance.GetStageBless();
		if (stageBless != null && stageBless.Count > 0) {
			for (int index = 0; index < stageBless.Count; index++) {
				// 버프 추가
				UIBuffSlotRoot slot = UIBuffSlotRoot.Create(_scrListBuff);
				UIBuffSlotBase itemSlot = slot._itemSlot;

				if (slot == null) {
					slot = UIBuffSlotRoot.Create(_scrListBuff);
					itemSlot = slot._itemSlot;
				}

				itemSlot.InsertItem(stageBless[index], false);
			}
		}
	}

	/// <summary>
	/// Scans from the end; if a slot with this skill code exists, only that last match is refreshed
	/// with the new count and nothing is added, otherwise a new slot is created.
	/// </summary>
	public void SetFieldBuff(int skillCode, int count)
	{
		// 같은 Index 리프레시
		for (int i = _scrListBuff.Count - 1; i >= 0; --i) {
			UIBuffSlotRoot param = _scrListBuff.GetItem(i).gameObject.GetComponent<UIBuffSlotRoot>();
			if (param != null && param._itemSlot._BuffCode == skillCode) {	// 있을 경우 Refresh 한다

				param._itemSlot.RefreshPassive(count);

				return;
			}
		}

		UIBuffSlotRoot slot = UIBuffSlotRoot.Create(_scrListBuff);
		UIBuffSlotBase itemSlot = slot._itemSlot;

		if (slot == null) {
			slot = UIBuffSlotRoot.Create(_scrListBuff);
			itemSlot = slot._itemSlot;
		}

		itemSlot.InsertItem(skillCode, count);
	}

	/// <summary>
	/// An existing slot with this code gets RefreshPassive(0); remainTime only reaches a newly
	/// inserted slot.
	/// </summary>
	public void PetPetBuff(int petSkillCode, float remainTime)
	{
		// 같은 Index 리프레시
		for (int i = _scrListBuff.Count - 1; i >= 0; --i) {
			UIBuffSlotRoot param = _scrListBuff.GetItem(i).gameObject.GetComponent<UIBuffSlotRoot>();
			if (param != null && param._itemSlot._BuffCode == petSkillCode) {	// 있을 경우 Refresh 한다
				
				param._itemSlot.RefreshPassive(0);
				
				return;
			}
		}
		
		UIBuffSlotRoot slot = UIBuffSlotRoot.Create(_scrListBuff);
		UIBuffSlotBase itemSlot = slot._itemSlot;
		
		if (slot == null) {
			slot = UIBuffSlotRoot.Create(_scrListBuff);
			itemSlot = slot._itemSlot;
		}
		
		itemSlot.InsertItem(petSkillCode, remainTime);
	}

	/// <summary>
	/// Removes only the last slot carrying this code and does nothing when none matches.
	/// </summary>
	public void RemoveFieldBuff(int skillCode)
	{
		for (int i = _scrListBuff.Count - 1; i >= 0; --i) {
			UIBuffSlotRoot param = _scrListBuff.GetItem(i).gameObject.GetComponent<UIBuffSlotRoot>();
			if (param != null && param._itemSlot._BuffCode == skillCode) {	// 있을 경우 Remove 한다

				_scrListBuff.RemoveItem(i, true);
				
				return;
			}
		}
	}

	/// <summary>
	/// Ignored in the village, where the HP bar is hidden. For 80/100 to 60/100, _barHp jumps to
	/// 0.6, _barEffect slides to 0.6 over _gaugeDelay seconds and the glow plays because HP fell.
	/// </summary>
	public void RefreshHealth(float current, float max)
	{
		if( SceneType.MyVillage == SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
			return;
		
		if (_curHp != current || _maxHp != max) {
			// 이펙트 게이지 최대 max 설정
			_barHp.Value = current / max;
			Holoville.HOTween.HOTween.Kill( _barHp );

			Holoville.HOTween.Tweener t = Holoville.HOTween.HOTween.To(_barEffect, _gaugeDelay, new Holoville.HOTween.TweenParms().Prop("Value", _barHp.Value));

			// The tweener is recorded in the base class's _hotweenList alongside the container's
			// other tweens.
			_hotweenList.Add(t);

			if( current < _curHp )
			{
				DisplayGlowEffect(true);
			}

			_curHp = current;
			_maxHp = max;
		}
	}

	/// <summary>
	/// While the first tutorial exists the MP bar is pinned full regardless of the values passed.
	/// </summary>
	public void RefreshMana(float current, float max)
	{
		// 튜토리얼중일때는 Mp를 항상 Max 채움
		if (SingletonGameObjectBase<QuestManager>.Instance.IsExistFirstTutorial()) {
			_barMp.Value = 1;
		} else {
			_barMp.Value = current / max;
		}
	}

	/// <summary>
	/// Negative experience is clamped to 0 first; e.g. 250 of 1000 gives 0.25. Only the paragon
	/// path guards a max of zero, showing 0; the normal path divides directly.
	/// </summary>
	public void RefreshExp(float current, float max, LevelType levelType)
	{
		if (current < 0) {
			current = 0;
		}

		switch (levelType) {
		case LevelType.Normal:
			_barExp.Value = current / max;
			break;
		case LevelType.Paragon:
			if (max == 0) {
				_barParagonExp.Value = 0;
			} else {
				_barParagonExp.Value = current / max;
			}
			break;
		}
	}

	/// <summary>
	/// Builds a color-tagged string with the normal level and the paragon level in parentheses;
	/// e.g. 65 and 3 give "[#FFFFFF]65[#E25AFB] (3)".
	/// </summary>
	void SetLevelText()
	{
		StringBuilder sb = new StringBuilder();

		sb.Append("[#FFFFFF]");
		sb.Append(_normalLevel);

		sb.Append("[#E25AFB]");
		sb.Append(" (");
		sb.Append(_paragonLevel);
		sb.Append(")");

		_txtLevel.Text = sb.ToString();

		sb.Length = 0;
	}

	/// <summary>
	/// Either type rebuilds the whole text, pairing the new value with the cached other one, so
	/// both numbers stay current.
	/// </summary>
	public void RefreshLevel(int level, LevelType levelType)
	{
		switch (levelType) {
		case LevelType.Normal:
			_normalLevel = level;
			SetLevelText();
			break;
		case LevelType.Paragon:
			_paragonLevel = level;
			SetLevelText();
			break;
		}
	}

	/// <summary>
	/// Clamps to 0..100, snapping anything above 99.99 to 100 so the bar fills and the max glow
	/// shows; e.g. 99.995 gives 1.0 with glow and 50 gives 0.5 without.
	/// </summary>
	public void RefreshFever(float feverValue)
	{
		if (_barFever == null) {
			return;
		}

		_curFeverPoint = feverValue;

		if (_curFeverPoint < 0) {
			_curFeverPoint = 0;
		} else if (_curFeverPoint > 99.99f) {
			_curFeverPoint = _maxFeverPoint;
		}

		_barFever.Value = _curFeverPoint / _maxFeverPoint;

		if (_RageMaxGlow != null) {
			_RageMaxGlow.gameObject.SetActive(_curFeverPoint >= _maxFeverPoint ? true : false);
		}
	}

	// 게이지바를 지정된 시간동안 흔들리게한다 
	public void Shake(float totalShakeTime, float maxShakeDelta, float shakeTick = 0.1f, ShakeSupporter.ShakeType shakeType = ShakeSupporter.ShakeType.Constant) {
		// Shakes along Y; relies on the ShakeSupporter added in Setup.
		_shakeSupporter.ShakeStart( totalShakeTime, maxShakeDelta, shakeTick, shakeType, ShakeSupporter.VerticalAxis.Y );
	}

    /// <summary>
    /// Reacts only to taps; in the village it closes the user menu popup and opens the character
    /// state on the equipment tab, elsewhere it only plays click feedback.
    /// </summary>
    void OnClickStateBg( ref POINTER_INFO ptr )
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {

			UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayClickAction (ptr.targetObj.transform, null);
			PlayUISound(UIConstants.UISound.button_basic);

            if (SceneType.MyVillage == SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
            {
                UIControlManager.Instance.DestroyUIContainer(UISquareSelectUserMenu.GetDefaultName());

                UICharacterState.Create(UICharacterState.LeftState.None, InventoryCategory.Equip);
            }
		}
	}

	void OnClickVip( ref POINTER_INFO ptr )
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {

			UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayClickAction (ptr.targetObj.transform, null);
			PlayUISound(UIConstants.UISound.button_basic);

			// Opening the VIP content goes through the content manager rather than creating a UI
			// directly.
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Vip, null, null, -1);
		}
	}

	void OnClickCafePlug( ref POINTER_INFO ptr )
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			
			UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayClickAction (ptr.targetObj.transform, null);
			PlayUISound(UIConstants.UISound.button_basic);

			GLink.sharedInstance().executeHome();
		}
	}

	/// <summary>
	/// When logged in, a tap toggles the platform panel; otherwise it starts game center init and
	/// login, and the panel is not opened by that tap. The callback sets the login marker whether
	/// or not login succeeded and shows a warning on failure.
	/// </summary>
	void OnClickToggleGameCenter( ref POINTER_INFO ptr )
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayClickAction (ptr.targetObj.transform, null);
			PlayUISound(UIConstants.UISound.button_basic);

			if(SingletonGameObjectBase<GameCenterManager>.Instance.IsLogin())
			{
				if(_isOpenGameCenter)
				{
					_isOpenGameCenter = false;

					_uiGamePlatform.CloseGamePlatform();
				}
				else
				{
					_isOpenGameCenter = true;

					_uiGamePlatform.OpenGamePlatform();
				}
			}
			else
			{
				SingletonGameObjectBase<GameCenterManager>.Instance.InitGameCenter();
				SingletonGameObjectBase<GameCenterManager>.Instance.GameCenterLogin((bool isSuccess)=>
				{
					SingletonGameObjectBase<LoginManager>.Instance._GameCenterLogin = "gameCenterLogin";

					if(isSuccess == false)
					{
						// 메세지 표시
						UISystemFadeOutPopUp.Warning(920872007, null);
					}
					
				} );		
			}
		}
	}

	/// <summary>
	/// Click feedback always plays; fury starts only when fever is ready, the hero's state allows
	/// overlap and the hero is not already in fever, and it does so by changing the hero's state
	/// rather than calling FeverStart.
	/// </summary>
	void OnClickFury( ref POINTER_INFO ptr )
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			
			UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayClickAction (ptr.targetObj.transform, null);
			PlayUISound(UIConstants.UISound.button_basic);

			if (!_IsFeverReady) {
				return;
			}

			if (!SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.CheckAbleOverlapState())
				return;
			
			if (!SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._Isfever) {
				SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.ChangeState(Constants.ObjectState.ActorFuryStart, true);
			}
		}
	}

	void SetVipLevel()
	{
		_txtVip.Text = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel.ToString();
	}

	/// <summary>
	/// Showing creates the glow on first use and restarts it; hiding only deactivates it if it
	/// exists.
	/// </summary>
	protected void DisplayGlowEffect( bool isShow )
	{
		if( isShow )
		{
			// 아직생성이 안되어 있으면 생성
			if (_particleGlow == null) {
				CreateGlowEffect();
			}
			
			_particleGlow.gameObject.SetActive(true);
			_particleGlow.Play();
		}
		else
		{
			if( _particleGlow != null )
				_particleGlow.gameObject.SetActive( false );
		}
	}

	protected void CreateGlowEffect()
	{
		if( _particleGlow == null )
		{
			// The particle is registered in _UnloadPathKeyParticle with the same key it was
			// created from, so the container can release it later.
			_particleGlow = CreateChild <UIParticleController>( _imgHpBg.transform, 567731 ,"UIPlayerStateBarEffectGlow", new Vector3(4.8f, -1.6f, -30f));
			if( _particleGlow != null )
			{
				_UnloadPathKeyParticle.Add (_particleGlow, 567731);

				_particleGlow.transform.localEulerAngles = new Vector3(0, -180, 0);
			}
		}
	}

	/// <summary>
	/// Created once, only when the fury background exists, and left inactive until RefreshFever
	/// sees full fever.
	/// </summary>
	protected void CreateRageMaxEffect()
	{
		if (_imgFuryBg == null)
			return;

		if (_RageMaxGlow != null)
			return;

		_RageMaxGlow = CreateUIParticle(_imgFuryBg.transform, 581000, "UIEffect_RageBox", new Vector3(-113.2f, 0, -70f));

		if (_RageMaxGlow != null)
		{
			_RageMaxGlow.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Does nothing when no state bar container exists or the found container is not a
	/// UIPlayerStateBar; the other two Call* helpers follow the same lookup.
	/// </summary>
	public static void CallAddModeBuff(int modeBuffCode)
	{
		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( GetDefaultName() ) )
		{
			UIPlayerStateBar playerStateBar = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( GetDefaultName() ) as UIPlayerStateBar;
			if( playerStateBar != null )
				playerStateBar.AddModeBuff( modeBuffCode );
		}
	}

	/// <summary>
	/// Always adds a new slot, even when one with this code exists; the duration comes from the
	/// buff's "buff1_time" table entry.
	/// </summary>
	public void AddModeBuff(int modeBuffCode)
	{
		// 버프 추가
		UIBuffSlotRoot slot = UIBuffSlotRoot.Create(_scrListBuff);
		UIBuffSlotBase itemSlot = slot._itemSlot;

		if (slot == null) {
			slot = UIBuffSlotRoot.Create(_scrListBuff);
			itemSlot = slot._itemSlot;
		}
	
		itemSlot.InsertItem(modeBuffCode, (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(modeBuffCode, "buff1_time"));
	}

	public static void CallAddAndChangeModeBuff(int modeBuffCode)
	{
		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( GetDefaultName() ) )
		{
			UIPlayerStateBar playerStateBar = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( GetDefaultName() ) as UIPlayerStateBar;
			if( playerStateBar != null )
				playerStateBar.AddAndChangeModeBuff( modeBuffCode );
		}
	}

	/// <summary>
	/// Reuses the first slot with this code and re-inserts it with a fresh table duration; only
	/// when none exists is a new slot added.
	/// </summary>
	public void AddAndChangeModeBuff(int modeBuffCode)
	{
		int targetIndex;
		if (CheckExistBuff (modeBuffCode, out targetIndex) && targetIndex >= 0 && targetIndex < _scrListBuff.Count) {
			UIBuffSlotRoot param = _scrListBuff.GetItem(targetIndex).gameObject.GetComponent<UIBuffSlotRoot>();
			if (param != null && param._itemSlot != null && param._itemSlot._BuffCode == modeBuffCode) {
				param._itemSlot.InsertItem(modeBuffCode, (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(modeBuffCode, "buff1_time"));
			}
		} else {
			// 버프 추가
			UIBuffSlotRoot slot = UIBuffSlotRoot.Create(_scrListBuff);
			UIBuffSlotBase itemSlot = slot._itemSlot;
			
			if (slot == null) {
				slot = UIBuffSlotRoot.Create(_scrListBuff);
				itemSlot = slot._itemSlot;
			}
			
			itemSlot.InsertItem(modeBuffCode, (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(modeBuffCode, "buff1_time"));
		}
	}

	/// <summary>
	/// Searches front to back and reports the first matching index; a null or empty list or no
	/// match yields false and -1.
	/// </summary>
	public bool CheckExistBuff(int modeBuffCode, out int targetIndex)
	{
		if (_scrListBuff != null && _scrListBuff.Count > 0) {
			int count = _scrListBuff.Count;

			for (int i = 0; i < count; ++i) {
				UIBuffSlotRoot param = _scrListBuff.GetItem(i).gameObject.GetComponent<UIBuffSlotRoot>();
				if (param != null && param._itemSlot != null && param._itemSlot._BuffCode == modeBuffCode) {
					targetIndex = i;
					return true;
				}
			}
		}

		targetIndex = -1;
		return false;
	}

	public static void CallRefreshBuffSlot()
	{
		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( GetDefaultName() ) )
		{
			UIPlayerStateBar playerStateBar = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( GetDefaultName() ) as UIPlayerStateBar;
			if( playerStateBar != null )
				playerStateBar.RefreshBuffSlot();
		}
	}

	/// <summary>
	/// Drops slots whose _isRemainTime flag is false, iterating backward so removals do not shift
	/// the indices still to be visited, then repacks the list.
	/// </summary>
	public void RefreshBuffSlot()
	{
		for (int i = _scrListBuff.Count - 1; i >= 0; --i) {
			UIBuffSlotRoot param = _scrListBuff.GetItem(i).gameObject.GetComponent<UIBuffSlotRoot>();
			if (param != null && !param._itemSlot._isRemainTime) {
				_scrListBuff.RemoveItem(i, true);
			}
		}
		
		_scrListBuff.RepositionItems();
	}

	#region HOTween

	/// <summary>
	/// Idempotent: repeated calls from Update while fever stays full leave the flag set.
	/// </summary>
	private void FeverReady()
	{
		if (_IsFeverReady)
		{
			return;
		}
		
		_IsFeverReady = true;
	}

	/// <summary>
	/// The same hero checks as the fury button, without the tap or the readiness flag.
	/// </summary>
	public void AutoStartFever()
	{
		if (!SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.CheckAbleOverlapState())
			return;
		if (!SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._Isfever) {
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.ChangeState(Constants.ObjectState.ActorFuryStart, true);
		}
	}
	
	/// <summary>
	/// Starting fever does not clear readiness; only FeverEnd does.
	/// </summary>
	public void FeverStart()
	{
		if (!_IsFeverReady)
		{
			return;
		}
		
		if (SingletonGameObjectBase<FieldPlayManager>.Instance._ComboManager != null)
		{
			SingletonGameObjectBase<FieldPlayManager>.Instance._ComboManager.StartFever();
		}
	}
	
	public void FeverEnd()
	{
		_IsFeverReady = false;
	}

	#endregion

	/// <summary>
	/// Advances the combo manager once per frame, but only while the fury background is active in
	/// the hierarchy, so nothing here advances it in the village where the fury group is hidden.
	/// Readiness is raised once the total fever exceeds 99.999.
	/// </summary>
	void Update()
	{
		if (SingletonGameObjectBase<FieldPlayManager>.Instance._ComboManager == null)
		{
			return;
		}

		if (_imgFuryBg == null)
		{
			return;
		}

		if (!_imgFuryBg.transform.gameObject.activeInHierarchy)
		{
			return;
		}

		SingletonGameObjectBase<FieldPlayManager>.Instance._ComboManager.ManualUpdate();
				
		if (SingletonGameObjectBase<FieldPlayManager>.Instance._ComboManager._TotalFeverPoint > 99.999f)
		{
			FeverReady();
		}
	}

	void RefreshBuffIcon()
	{
		if (_scrListBuff == null) {
			return;
		}
		
		for (int i = 0; i < _scrListBuff.Count; i++) {
			UIBuffSlotRoot param = _scrListBuff.GetItem(i).gameObject.GetComponent<UIBuffSlotRoot>();
			
			// A slot without UIBuffSlotRoot ends the whole pass, leaving later slots unchecked.
			if (param == null)
				return;
			
			if (param != null && !param._itemSlot._isRemainTime) {
				
				// 삭제시 스크롤 리스트의 아이템이 재정리 되모로 i값을 하나 줄여준다
				_scrListBuff.RemoveItem (i, true);
				i--;
			}
		}
	}
}
