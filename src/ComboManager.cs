/*
 * Counts the hero's hit combo and fills a fever gauge from it. It also keeps the combo UI, the
 * player state bar, the fight statistics and the server up to date. ManualUpdate must be called
 * regularly: it runs Init once the hero exists, then resets the combo once the combo UI is hidden.
 * Each AddCombo adds to the count and, every second combo while not in fever, adds the hero's
 * fever charge to the gauge, capped at 100. StartFever only works on a full gauge. ResetFever and
 * OffFever empty the gauge and tell the UI and the server. Reset clears all state and the cached
 * UI references, so they are looked up again.
 */
using UnityEngine;
using Chat;

public class ComboManager {
  // 콤보 인식을 위한 시간
  protected const float _defaultComboTime = 3.0f;

  // 최대 분노 포인트
  protected const float _MaxFeverPoint = 100.0f;

  // 콤보가 종료되는 시간
  protected float _currentComboTickTime = 0f;

  // 첫 콤보
  protected bool _isFirst = false;

  // 콤보 갯수
  public int _CurComboCount { get; protected set; }

  // 누적된 분노 포인트
  public float _TotalFeverPoint { get; protected set; }

  // 피버 1회당 추가되는 피버 포인트
  protected float _feverTickPoint;

  // 분노 상태
  protected bool _isFever = false;

  // 피버 포인트가 증가하는 콤보 카운트
  protected const int _checkPoint = 2;

  // 피버가 갱신 되는 카운트 0이 되면 분노 포인트에 값넣어주는 부분
  protected int _feverCheckCount = 0;

  /// <summary>
  /// The real time after which UpdateFever may send its next fever value to the server.
  /// </summary>
  protected float _feverSendTime = 0f;
  protected int _addMpCount = 0;

  //콤보 매니저 기능을 초기화 해줄때 사용한다.
  protected bool _isInit = false;

  private UIPlayerStateBar _uiPlayerStateBar = null;
  private UICtnCombo _uiCtnCombo = null;

  public ComboManager() {
    _CurComboCount = 0;
    // _isInit stays false here, so the first ManualUpdate runs Init.
    Reset();
  }

  /// <summary>
  /// Both branches reset the combo window to 3 seconds and add one to the count. The first branch
  /// also clears _isFirst.
  /// </summary>
  public void AddCombo( bool caching ) {
    if ( _isFirst ) {
      _isFirst = false;
      _currentComboTickTime = _defaultComboTime;
      _CurComboCount++;
    } else {
      _currentComboTickTime = _defaultComboTime;
      _CurComboCount++;
    }

    FightInfoManager fightInfoManager = SingletonGameObjectBase<FightInfoManager>.Instance;
    // Keeps the longest combo of the fight. The stage's own maximum is updated further down.
    fightInfoManager._ContinuousHit = Mathf.Max( fightInfoManager._ContinuousHit, _CurComboCount );

    InvalidateComboUI( caching );
    AddValueCheck();

    // 최대 콤보 갱신
    Constants.StagePlayingInfo stagePlayingInfo = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo;
    stagePlayingInfo.UpdateMaximumCombo( _CurComboCount );
  }

  //콤보 매니저의 기능을 초기화 해줄때 사용한다.
  protected void Init() {
    Reset();
    // Returns before _isInit is set, so ManualUpdate keeps calling Init until a hero exists. Reset
    // runs on every attempt.
    if ( SingletonGameObjectBase<CharacterManager>.Instance._Hero == null ) {
      return;
    }

    // 캐릭터에 붙어 있는 Player에 저장된 분노게이지 정보를 받아온다.
    Player actorRoot = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;

    if ( actorRoot != null ) {
      _feverTickPoint = actorRoot._FeverCharge;
    }

    _isInit = true;
  }

  public void ManualUpdate() {
    if ( !_isInit ) {
      Init();
    } else {
      //콤보 인터페이스가 사라지면 초기화 해준다.

      if ( _uiCtnCombo != null && !_uiCtnCombo.IsVisible ) {
        // Only the combo counters are cleared. The fever gauge keeps its value.
        _feverCheckCount = 0;
        _addMpCount = 0;
        _CurComboCount = 0;

        _isFirst = true;
      }
    }
  }

  private void InvalidateComboUI( bool caching ) {
    UICtnCombo.Show( _CurComboCount, caching );
    if ( _uiCtnCombo == null ) {
      // The container is read after Show is called and cached for ManualUpdate's visibility check.
      _uiCtnCombo = UICtnCombo._Container;
    }
  }

  private void AddValueCheck() {
    if ( _isFever ) {
      return;
    }

    _feverCheckCount++;
    // With _checkPoint at 2 and a charge of 10, the gauge gains 10 on every second combo and
    // reaches 100 after 20 combos.
    if ( _feverCheckCount >= _checkPoint ) {
      _feverCheckCount = 0;
      _TotalFeverPoint += _feverTickPoint;

      // Snaps any total above 99.999 to exactly 100, so a float sum like 99.9995 still passes
      // StartFever's full-gauge check.
      if ( _TotalFeverPoint > 99.999f ) {
        _TotalFeverPoint = _MaxFeverPoint;
      }

      InvalidateFeverUI();
    }
  }

  private void InvalidateFeverUI() {
    if ( _uiPlayerStateBar == null ) {
      _uiPlayerStateBar = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIPlayerStateBar.GetDefaultName() ) as UIPlayerStateBar;
    }
    if ( _uiPlayerStateBar != null ) {
      _uiPlayerStateBar.UpdateFever( _TotalFeverPoint );
    }

    // Unlike UpdateFever, every gauge change made here is sent to the server without a time limit.
    NetProxy.PlayerProxy.Fury( SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot, _TotalFeverPoint );
  }

  public void StartFever() {
    // Fever starts only on a full gauge and never twice at once. Accumulation stops while _isFever
    // is set.
    if ( _TotalFeverPoint < _MaxFeverPoint ) {
      return;
    }

    if ( _isFever ) {
      return;
    }

    _isFever = true;

    // 최대 분노 사용횟수 갱신
    SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.AddUseRageCount();

    //업적 체크 분노 횟수
    SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo( AchieveCheckType.Achieve_UseFurry, 1, false );

    SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.StartFever();

    SingletonGameObjectBase<FightInfoManager>.Instance._FeverCount++;

    _feverCheckCount = 0;
  }

  public void ResetFever( bool remainCheck = false ) {
    // With remainCheck true, the gauge is emptied only during fever. Otherwise it is always
    // emptied. In both cases the fever flag and the counter are cleared.
    if ( remainCheck ) {
      if ( _isFever ) {
        OffFever();
      }
    } else {
      OffFever();
    }

    _feverCheckCount = 0;
    _isFever = false;
  }

  protected void OffFever() {
    _TotalFeverPoint = 0f;

    if ( _uiPlayerStateBar == null ) {
      _uiPlayerStateBar = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIPlayerStateBar.GetDefaultName() ) as UIPlayerStateBar;
    }
    if ( _uiPlayerStateBar != null ) {
      _uiPlayerStateBar.UpdateFever( 0f );
      _uiPlayerStateBar.FeverEnd();
    }

    NetProxy.PlayerProxy.Fury( SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot, 0 );
  }

  public void UpdateFever( float feverValue ) {
    if ( _uiPlayerStateBar != null ) {
      _uiPlayerStateBar.UpdateFever( feverValue );
    }

    // The UI is updated on every call, but the server gets at most one value per 0.3 seconds of
    // real time.
    if ( Time.realtimeSinceStartup > _feverSendTime ) {
      NetProxy.PlayerProxy.Fury( SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot, feverValue );

      _feverSendTime = Time.realtimeSinceStartup + 0.3f;
    }
  }

  /// <summary>
  /// Neither _isInit nor _feverSendTime is changed. The cached UI references are cleared, so they
  /// are looked up again on next use.
  /// </summary>
  public void Reset() {
    _uiCtnCombo = null;
    _uiPlayerStateBar = null;
    _currentComboTickTime = 0f;
    _isFirst = false;
    _CurComboCount = 0;
    _feverTickPoint = 0f;
    _isFever = false;
    _TotalFeverPoint = 0f;
    _feverCheckCount = 0;
    _addMpCount = 0;
  }
}
