/*
 * Drives a bottom-anchored panel with three auto-play toggles: auto battle, plus auto skill and
 * auto potion options that are only shown while auto battle is on. Create builds the container,
 * and Setup flags it to wait for the scene. LateUpdate then calls SetState once the scene, and
 * field loading in field scenes, is ready. SetState resets GameInfo's auto flags, reloads the
 * saved choices from player prefs, unlocks the buttons and slides the panel open for a short start
 * show that Update closes again. Each toggle updates its player pref, the shared GameInfo flags
 * and its icon animation, while ToggleTranslation moves the panel between two fixed positions.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIBtnAutoBattle : UIContainerBase
{
	protected BTButton _imgBg;
	protected UIButton _ChkBtnUIOpen;		// 전체 UI 열기/닫기. ON일때 열리고 OFF일때 닫힘.
	protected PackedSprite _imgUIOpen;

	// 자동전투기능 관련
	protected UIButton _btnAutoBattle;
	protected PackedSprite _imgAutoBattle;
	protected PackedSprite _imgAutoBattleEffect;

	// 스킬오토샷 관련
	protected UIButton _btnAutoSkill;
	protected PackedSprite _imgAutoSkill;
	protected PackedSprite _imgAutoSkillEffect;

	// 포션사용 관련
	protected UIButton _btnAutoPotion;
	protected PackedSprite _imgAutoPotion;
	protected PackedSprite _imgAutoPotionEffect;

	/// <summary>
	/// Player whose auto play is switched through GameInfo; the click handlers read its creation
	/// and state flags, so Setup must set it before any input arrives.
	/// </summary>
	private Player _targetPlayer;
	/// <summary>
	/// True when the panel sits at vecOpenPos; ToggleTranslation sets it before the slide starts.
	/// </summary>
	private bool _isAutoUIOpen;		//전체 UI 열기 여부
	private bool _isAutoPlay;		//자동전투 여부
	private bool _isAutoSkill;		//스킬오토샷 여부
	private bool _isAutoPotion;		//포션사용 여부
	/// <summary>
	/// Blocks ToggleTranslation while a slide is running; CompleteTranslation clears it, and
	/// SetState and AsyncPvpInit force it false so a leftover value cannot block the next slide.
	/// </summary>
	private bool _isMoving;			//이동중인지 아닌지 체크하기
	/// <summary>
	/// Copied from GameInfo's speed level in GetInfo; multiplied by _defaultEffectSpeed, it sets
	/// how far the effect sprites turn each frame.
	/// </summary>
	private int _autoSpeed;
	private int _defaultEffectSpeed = 4;
	/// <summary>
	/// Seconds left in the start show; Update counts it down only while _bStartStage is true.
	/// </summary>
	private float _fCurShowRemainTime;		//잔여시간
	private bool _bStartStage; // 시작연출용
	protected float _StartShowTime = 5.0f;		//오토배틀 시작시 켜졌다가 내려가는 시간.

	// UI의 Open위치
	private Vector3 vecOpenPos = new Vector3(-148, 75, 0);
	// UI의 Close위치
	private Vector3 vecClosePos = new Vector3(-148, -48, 0);

	// 씬 로딩 완료 후 상태 설정 여부
	protected bool _CheckSceneState = false;
	/// <summary>
	/// The click handlers ignore toggles while this is true, and only GetInfo clears it, so the
	/// buttons stay inert until the saved settings are loaded.
	/// </summary>
	private bool _btnLock = true;

	/// <summary>
	/// Each of these timestamps holds the realtimeSinceStartup of the last accepted press on its
	/// own button, for the one-second repeat guard.
	/// </summary>
	protected float _BattlePassedTime = 0;
	
	protected float _SkillPassedTime = 0;
	
	protected float _PotionPassedTime = 0;

	//===================================================================
	// Method
	public static string GetDefaultName()
	{
		return "UIBtnAutoBattle";
	}

	public static UIBtnAutoBattle Create(Player targetPlayer)
	{
		// Builds the container through the base factory; Setup then stores the player and queues
		// the deferred state setup.
		UIBtnAutoBattle instance = UIContainerBase.Create<UIBtnAutoBattle>(GetDefaultName(), 351003, false, null);

		instance.Setup(targetPlayer);

		return instance;
	}

	/// <summary>
	/// Keeps the inherited back-input flag off for this panel.
	/// </summary>
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	void LateUpdate()
	{
		// Nothing runs until the current scene reports that loading is complete, and that includes
		// the effect spin.
		if ( SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene == false )
		{
			return;
		}

		// One-shot deferred setup: in field scenes it also waits for field loading and the
		// update-time check, elsewhere it runs on the first loaded frame, and it then clears the
		// flag so SetState runs only once.
		if ( _CheckSceneState == true )
		{
			bool isComplete = true;

			if ( SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene() == true )
			{
				if ( SingletonGameObjectBase<FieldPlayManager>.Instance._FieldLoadingComplete == false ||
					SingletonGameObjectBase<FieldPlayManager>.Instance.IsUpdateTime() == false )
				{
					isComplete = false;
				}
			}

			if ( isComplete == true )
			{
				SetState();

				_CheckSceneState = false;
			}
		}

		//1	자동전투
		if ( _isAutoPlay == true && _imgAutoBattleEffect != null )
		{
			// While auto battle is on, any change of GameInfo's play type away from Auto is pushed
			// back to Auto on every frame.
			if ( SingletonBase<GameInfo>.Instance._autoPlayType != AutoPlayType.Auto && _targetPlayer != null )
			{
				SingletonBase<GameInfo>.Instance.ToggleAutoPlay(_targetPlayer, _isAutoPlay);
			}

			// The effect ring turns by an angle built from _autoSpeed * _defaultEffectSpeed plus
			// the current rotation's z component, which lies between -1 and 1. For example, speed
			// level 2 gives 2 * 4 = 8 degrees per frame. The battle and potion rings turn one way
			// and the skill ring the other.
			Quaternion rot = _imgAutoBattleEffect.transform.localRotation;
			_imgAutoBattleEffect.transform.localRotation *= Quaternion.Euler(0.0f, 0.0f, rot.z - System.Convert.ToSingle(_autoSpeed * _defaultEffectSpeed));
		}

		//2	스킬오토샷
		if ( _isAutoSkill == true && _imgAutoSkillEffect != null )
		{
			Quaternion rot = _imgAutoSkillEffect.transform.localRotation;
			_imgAutoSkillEffect.transform.localRotation *= Quaternion.Euler(0.0f, 0.0f, rot.z + System.Convert.ToSingle(_autoSpeed * _defaultEffectSpeed));
		}

		//3	포션사용
		if ( _isAutoPotion == true && _imgAutoPotionEffect != null )
		{
			Quaternion rot = _imgAutoPotionEffect.transform.localRotation;
			_imgAutoPotionEffect.transform.localRotation *= Quaternion.Euler(0.0f, 0.0f, rot.z - System.Convert.ToSingle(_autoSpeed * _defaultEffectSpeed));
		}
	}

	
	/// <summary>
	/// Finds the child buttons and sprites by name and wires up the press handlers; each lookup
	/// searches under the previous result's transform, so the prefab hierarchy must match these
	/// names.
	/// </summary>
	protected override void SetChild()
	{
		// BGImage
		_imgBg = UIContainerRoot.FindChildComponent<BTButton>( transform, "_bgAutoBattle" );

		// 오른쪽 상단 화살표 버튼.
		_ChkBtnUIOpen = UIContainerRoot.AddInputDelegate<UIButton>( _imgBg.transform, "_BtnAutoOpen", OnClickAutoOpen );
		_imgUIOpen = UIContainerRoot.FindChildComponent<PackedSprite>( _ChkBtnUIOpen.transform, "_imgAutoOpen" );

		//1	자동전투기능
		_btnAutoBattle = UIContainerRoot.AddInputDelegate<UIButton>( _imgBg.transform, "_btnAutoBattle", OnClickAutoBattle );
		_imgAutoBattle = UIContainerRoot.FindChildComponent<PackedSprite>( _btnAutoBattle.transform, "_imgAutoBattle" );
		_imgAutoBattleEffect = UIContainerRoot.FindChildComponent<PackedSprite>( _imgAutoBattle.transform, "_imgAutoBattleEffect" );

		//2	스킬오토샷
		_btnAutoSkill = UIContainerRoot.AddInputDelegate<UIButton>( _imgBg.transform, "_btnAutoSkill", OnClickAutoSkill );
		_imgAutoSkill = UIContainerRoot.FindChildComponent<PackedSprite>( _btnAutoSkill.transform, "_imgAutoSkill" );
		_imgAutoSkillEffect = UIContainerRoot.FindChildComponent<PackedSprite>( _imgAutoSkill.transform, "_imgAutoSkillEffect" );

		//3	포션사용
		_btnAutoPotion = UIContainerRoot.AddInputDelegate<UIButton>( _imgBg.transform, "_btnAutoPotion", OnClickAutoPotion );
		_imgAutoPotion = UIContainerRoot.FindChildComponent<PackedSprite>( _btnAutoPotion.transform, "_imgAutoPotion" );
		_imgAutoPotionEffect = UIContainerRoot.FindChildComponent<PackedSprite>( _imgAutoPotion.transform, "_imgAutoPotionEffect" );
	}

	public void Setup(Player targetPlayer)
	{
		_targetPlayer = targetPlayer;

		// Async PvP skips the deferred SetState; for that mode, AsyncPvpInit and AsyncPvpStart
		// cover the same steps without the start show.
		if ( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.AsyncPvp )
		{
			_CheckSceneState = true;
		}
		UIContainerBase.SetAnchorPosition(transform, UIConstants.Anchor.Lower_Center);

		// Close 위치로 셋팅.
		_imgBg.transform.localPosition = vecClosePos;
	}

	/// <summary>
	/// GameInfo's auto flags are cleared first so the saved prefs applied by GetInfo and
	/// DefaultSetting start from a known off state; StartStage comes last because it needs
	/// _isMoving to be false before it can start the slide.
	/// </summary>
	public void SetState()
	{
		SingletonBase<GameInfo>.Instance._autoPlayType = AutoPlayType.None;
		SingletonBase<GameInfo>.Instance._autoUseSkill = false;
		SingletonBase<GameInfo>.Instance._autoUsePotion = false;

		_isMoving = false;

		GetInfo();
		DefaultSetting();
		StartStage();
	}

	public void StartStage()
	{
		// Opens the panel with a tween and arms the Update countdown; with _StartShowTime at 5,
		// the panel closes itself about five seconds later unless the player presses the open
		// button first.
		_bStartStage = true;
		_fCurShowRemainTime = _StartShowTime;

		// UI정보창 Open. Close하지 않는 이상 UI는 고정임.
		ToggleTranslation( false, true );
	}
	public void EndStartShow()
	{
		_bStartStage = false;
		_fCurShowRemainTime = 0;
		ToggleTranslation( true, true );
	}

	public void Update()
	{
		// Only the start show needs per-frame work here.
		if ( _bStartStage == false )
		{
			return;
		}

		// start stage 시에 on된상태로 UI가 튀어나옴. 몇초 기다리다가 자동으로 닫힘.
		if ( _fCurShowRemainTime > 0 )
		{
			_fCurShowRemainTime -= Time.deltaTime;
		}
		else
		{
			// Reached on the first frame after the remainder drops to zero or below; EndStartShow
			// clears _bStartStage, so this stops.
			EndStartShow();
		}
	}

	// 저장된 설정에서 ON/OFF값을 받아옵니다.
	public void GetInfo()
	{
		// 배속 정보 받기
		_autoSpeed = SingletonBase<GameInfo>.Instance._autoPlaySpeedLevel;

		// 각 항목 on/off값 정보 받기
		// 자동전투기능 on/off는 어떤 상황에서도 우선시한다.
		_isAutoPlay = GameUtil.GetBoolPlayerPrefsDefaultOn( "AutoBattle" );
		// 최초 자동전투 온일때 하위 기능들 on/off.
		_isAutoSkill = GameUtil.GetBoolPlayerPrefsDefaultOn( "AutoSkill" );
		_isAutoPotion = GameUtil.GetBoolPlayerPrefsDefaultOn( "AutoPotion" );

		// Lock 풀기
		_btnLock = false;
	}

	// 들어와서 초기 설정
	public void DefaultSetting()
	{
		// 자동전투기능이 true면
		// 스킬오토샷과 포션 온오프로 체크.
		if ( _isAutoPlay == true )
		{
			// Turning battle on shows the sub buttons and sets GameInfo, and the sub features then
			// follow _isAutoSkill and _isAutoPotion as loaded.
			OnAutoPlayBattle();
			SingletonBase<GameInfo>.Instance.ToggleAutoPlay(_targetPlayer, true);

			if ( _isAutoSkill == true )
			{
				OnAutoPlaySkill( true );
			}
			else
			{
				OffAutoPlaySkill( true );
			}

			if ( _isAutoPotion == true )
			{
				OnAutoPlayPotion( true );
			}
			else
			{
				OffAutoPlayPotion( true );
			}
		}
		else
		{
			// With battle off, the sub features are switched off in GameInfo, but their saved
			// choices stay in _isAutoSkill and _isAutoPotion.
			OffAutoPlayBattle();
			SingletonBase<GameInfo>.Instance.ToggleAutoPlay(_targetPlayer, false);
		}
	}



	// 메뉴창 Open/Close
	protected void OnClickAutoOpen( ref POINTER_INFO ptr )
	{
		// Only the press event acts; all other pointer events are ignored.
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS )
		{
			PlayUISound( UIConstants.UISound.button_basic );

			// 시작 연출 중엔 우선적으로 처리.
			if ( _bStartStage == true )
			{
				// A press during the start show ends it early and closes the panel. Otherwise the
				// current open state is passed as bMinimize, so an open panel closes and a closed
				// one opens.
				EndStartShow();
			}
			else
			{
				// UI정보창 Open/Close. OnClickAutoOpen에서만 아웃바운드 처리.
				ToggleTranslation( _isAutoUIOpen );
			}
		}
	}

	//1	자동전투기능
	// 자동전투 On/Off
	protected void OnClickAutoBattle( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS
			&& _targetPlayer._IsCompleteCreate == true )
		{
			// Toggling is refused with a notice while the player is in its attack state.
			if ( _targetPlayer._CurrentStateKey == Constants.ObjectState.ActorAttack )
			{
				var uiNotice = UINotice.Create(false);
				uiNotice.ShowNotice(UINotice.NoticeMent.NotAvailable);
				return;
			}

			// The click animation and sound play even when the lock or the repeat guard then
			// ignores the press.
			PlayClickAction(ptr.targetObj.transform);
			PlayUISound( UIConstants.UISound.button_basic );

			if ( _btnLock == true )
			{
				return;
			}

			// 이펙트버튼session예외처리
			if ( Time.realtimeSinceStartup - _BattlePassedTime < 1.0f )
			{
				// Presses less than one real-time second apart are refused. For example, an
				// accepted press at 10.0 and another at 10.6 give 0.6 < 1.0, so a notice shows and
				// the stored time stays 10.0, making 11.0 the earliest next accepted press.
				var uiNotice = UINotice.Create(false);
				uiNotice.ShowNotice(UINotice.NoticeMent.NotAvailable);
				return;
			}

			_BattlePassedTime = Time.realtimeSinceStartup;

			// 자동전투기능 on/off. 하위 기능 일시 중지.
			// 스킬오토샷, 포션사용 AI 멈춤.
			// 이펙트 모두 사라짐. UI는 사라지지 않고 남음.
			if ( _isAutoPlay == true )
			{
				// The choice is saved as well as applied, so the next SetState or AsyncPvpStart
				// reloads this same state.
				GameUtil.SetBoolPlayerPrefs("AutoBattle", false);

				SingletonBase<GameInfo>.Instance.ToggleAutoPlay(_targetPlayer, false);
				OffAutoPlayBattle();
			}
			else
			{
				GameUtil.SetBoolPlayerPrefs("AutoBattle", true);

				SingletonBase<GameInfo>.Instance.ToggleAutoPlay(_targetPlayer, true);
				OnAutoPlayBattle();
			}
		}
	}

	// 오토바틀 ON 이펙트
	public void OnAutoPlayBattle()
	{
		// Shows the effect and the sub buttons, then reapplies the sub features from their
		// remembered flags, so turning battle back on restores the earlier skill and potion
		// choices.
		_imgAutoBattleEffect.gameObject.SetActive( true );
		// 하위 기능 보이게
		_btnAutoSkill.gameObject.SetActive( true );
		_btnAutoPotion.gameObject.SetActive( true );

		// 최초 접근시 하위 기능들 on/off
		if ( _isAutoSkill == true )
		{
			OnAutoPlaySkill( true );
		}
		else
		{
			OffAutoPlaySkill( true );
		}

		if ( _isAutoPotion == true )
		{
			OnAutoPlayPotion( true );
		}
		else
		{
			OffAutoPlayPotion( true );
		}

		_isAutoPlay = true;
		_imgAutoBattle.PlayAnim("1");

	}

	// 오토바틀 OFF 이펙트
	public void OffAutoPlayBattle()
	{
		// 하위 기능 제한
		OffAutoPlaySkill( false );
		// Passing false switches both sub features off in GameInfo and in their icons but keeps
		// _isAutoSkill and _isAutoPotion, which OnAutoPlayBattle reads later.
		OffAutoPlayPotion( false );

		_imgAutoBattleEffect.gameObject.SetActive( false );

		// 하위 기능 보이지 않게
		_btnAutoSkill.gameObject.SetActive( false );
		_btnAutoPotion.gameObject.SetActive( false );

		_isAutoPlay = false;
		_imgAutoBattle.PlayAnim("0");
	}

	//2	스킬오토샷
	// AutoSkill On/Off
	protected void OnClickAutoSkill( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS
			&& _targetPlayer._IsCompleteCreate == true )
		{
			PlayClickAction(ptr.targetObj.transform);
			PlayUISound( UIConstants.UISound.button_basic );

			if ( _btnLock == true )
			{
				return;
			}

			// 이펙트버튼session예외처리
			if ( Time.realtimeSinceStartup - _SkillPassedTime < 1.0f )
			{
				var uiNotice = UINotice.Create(false);
				uiNotice.ShowNotice(UINotice.NoticeMent.NotAvailable);
				return;
			}

			_SkillPassedTime = Time.realtimeSinceStartup;

			// 자동전투 기능의 하위기능. 온오프
			// 이펙트 사라지지만 UI는 사라지지 않음.
			if ( _isAutoSkill == true )
			{
				// Only the skill option's pref and flags change; auto battle and auto potion are
				// untouched.
				GameUtil.SetBoolPlayerPrefs("AutoSkill", false);
				OffAutoPlaySkill( true );
			}
			else
			{
				GameUtil.SetBoolPlayerPrefs("AutoSkill", true);
				OnAutoPlaySkill( true );
			}
		}
	}

	// AutoSkill On
	public void OnAutoPlaySkill( bool boolToggle = true )
	{
		// With boolToggle true, the remembered choice _isAutoSkill is also set; every call in this
		// class passes true.
		_imgAutoSkillEffect.gameObject.SetActive( true );
		SingletonBase<GameInfo>.Instance._autoUseSkill = true;

		if ( boolToggle == true )
		{
			_isAutoSkill = true;
		}

		_imgAutoSkill.PlayAnim("1");
	}

	// AutoSkill Off
	public void OffAutoPlaySkill( bool boolToggle = true )
	{
		// Clears the effect and the GameInfo flag; with boolToggle false, as OffAutoPlayBattle
		// passes, _isAutoSkill keeps the player's choice so OnAutoPlayBattle can restore it.
		_imgAutoSkillEffect.gameObject.SetActive( false );
		SingletonBase<GameInfo>.Instance._autoUseSkill = false;

		if ( boolToggle == true )
		{
			_isAutoSkill = false;
		}

		_imgAutoSkill.PlayAnim("0");
	}

	//3	포션사용
	// AutoPotion On/Off
	protected void OnClickAutoPotion( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS
			&& _targetPlayer._IsCompleteCreate == true)
		{
			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_basic);

			if ( _btnLock == true )
			{
				return;
			}

			// 이펙트버튼session예외처리
			if ( Time.realtimeSinceStartup - _PotionPassedTime < 1.0f )
			{
				// This is the same one-second real-time guard as on the other buttons, tracked
				// separately in _PotionPassedTime.
				var uiNotice = UINotice.Create(false);
				uiNotice.ShowNotice(UINotice.NoticeMent.NotAvailable);
				return;
			}

			_PotionPassedTime = Time.realtimeSinceStartup;

			// 자동전투 기능의 하위기능. On/Off
			// 이펙트 사라지지만 UI는 사라지지 않음.
			if ( _isAutoPotion == true )
			{
				GameUtil.SetBoolPlayerPrefs("AutoPotion", false);
				OffAutoPlayPotion( true );
			}
			else
			{
				GameUtil.SetBoolPlayerPrefs("AutoPotion", true);
				OnAutoPlayPotion( true );
			}
		}
	}

	// AutoPotion On
	public void OnAutoPlayPotion( bool boolToggle = true )
	{
		// Mirrors the skill toggle: it sets GameInfo's potion flag and, when boolToggle is true,
		// the remembered _isAutoPotion.
		_imgAutoPotionEffect.gameObject.SetActive( true );
		SingletonBase<GameInfo>.Instance._autoUsePotion = true;

		if ( boolToggle == true )
		{
			_isAutoPotion = true;
		}

		_imgAutoPotion.PlayAnim("1");
	}

	// AutoPotion Off
	public void OffAutoPlayPotion( bool boolToggle = true )
	{
		// With boolToggle false, the remembered potion choice survives the switch-off.
		_imgAutoPotionEffect.gameObject.SetActive( false );
		SingletonBase<GameInfo>.Instance._autoUsePotion = false;

		if ( boolToggle == true )
		{
			_isAutoPotion = false;
		}

		_imgAutoPotion.PlayAnim("0");
	}
	
	// Open/Close에 따른 UI 연출.
	public void ToggleTranslation( bool bMinimize, bool bTween = true )
	{
		if ( _imgBg == null )
		{
			return;
		}

		// 무브중이면 스킵.
		if ( _isMoving == true )
		{
			// A call made during a slide is dropped, not queued, and the current state stands.
			return;
		}

		// bMinimize false opens the panel: StartStage's ToggleTranslation(false) sets
		// _isAutoUIOpen true and targets vecOpenPos (-148, 75), while true targets vecClosePos
		// (-148, -48).
		_isAutoUIOpen = !bMinimize;
		_isMoving = true;
		Vector3 toPos = Vector3.zero;

		// 창 Open이면
		if ( _isAutoUIOpen == true )
		{
			toPos = vecOpenPos;
		}
		// 창 Close면
		else
		{
			toPos = vecClosePos;
		}

		// Tween true이면 이동하면서 Open/Close
		if ( bTween == true )
		{
			// Slides localPosition over 0.3 seconds and keeps the tween in the inherited
			// _hotweenList; CompleteTranslation clears _isMoving when the slide ends.
			var ani = HOTween.To(_imgBg.transform,
				0.3f,
				new TweenParms()
				.Prop("localPosition", toPos)
				.Ease(EaseType.EaseInOutExpo)
				.OnComplete(CompleteTranslation) );
			_hotweenList.Add(ani);
		}
		// Tween false이면 한방에 Open/Close
		else
		{
			// The instant move still calls CompleteTranslation, so _isMoving is cleared and the
			// arrow icon is updated in the same way.
			_imgBg.transform.localPosition = toPos;

			// 처리
			CompleteTranslation();
		}
	}

	// Open/Close 연출 끝나면 호출되는 함수.
	public void CompleteTranslation()
	{
		// 이동 완료.
		_isMoving = false;
		// Open/Close창이 설치됬으면
		if ( _imgUIOpen != null )
		{
			// Open 방향 버튼 앞에 그림 넣기
			_imgUIOpen.PlayAnim( _isAutoUIOpen ? (int)eImgUIOpenType.eOpen : (int)eImgUIOpenType.eClose );
		}
	}

	public void AsyncPvpStart()
	{
		// Loads and applies the saved settings without the deferred SetState or the start show.
		GetInfo();
		DefaultSetting();
	}

	public void AsyncPvpInit()
	{
		// Turns GameInfo's auto flags off, ends any start show and snaps the panel closed with no
		// tween.
		SingletonBase<GameInfo>.Instance._autoPlayType = AutoPlayType.None;
		SingletonBase<GameInfo>.Instance._autoUseSkill = false;
		SingletonBase<GameInfo>.Instance._autoUsePotion = false;

		_isMoving = false;
		_bStartStage = false;

		ToggleTranslation( true, false );
	}

	protected enum eImgUIOpenType
	{
		/// <summary>
		/// The underlying values 0 and 1 serve as animation indices for the open/close arrow in
		/// CompleteTranslation.
		/// </summary>
		eOpen,
		eClose,
	}
}
