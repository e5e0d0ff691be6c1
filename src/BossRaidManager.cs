/*
 * Runs one boss raid session and keeps the raid data behind it. A state machine set up at wake
 * moves the scene through states from Init to End. While combat runs, Update sends the player's
 * accumulated boss damage to the server every PacketTime seconds until a deadline taken from
 * server time runs out. Server replies arrive through ReceiveAttack, ReceiveRaidResult,
 * ReceiveRevive and ReceiveState, which read _RaidInfo._Status (1 maps to success, 2 to fail) to
 * pick the next state. Before combat, ParseRaidData fills _RaidInfo, SetAIData followed by
 * SetBossRaid turns stored party data into _AIInfos, CreateRaidAI spawns those members, and
 * StartCombat arms the loop. The remaining parsers fill ranking, season and reward data that the
 * village raid UI reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Globalization;

/// <summary>
/// One instance reached through SingletonGameObjectBase. Most public fields are written by the
/// network parsers below and read by raid states and UI, so changing what a field holds affects
/// both sides.
/// </summary>
public class BossRaidManager : SingletonGameObjectBase<BossRaidManager>
{
    /// <summary>
    /// Upper bound on the unsent damage total. Update flushes early once _CurHitDamage exceeds it,
    /// even before PacketTime has elapsed. The value is 2^30 − 1, so after crossing it the int
    /// total still has roughly 2^30 of headroom below int.MaxValue before the flush happens.
    /// </summary>
    private readonly int _limitDamgage = 1073741823;

    /// <summary>
    /// One-shot request flag checked by TryApliyCheat every frame. Setting it true reapplies the
    /// raid camera once, and the method clears it again.
    /// </summary>
    public bool _CameraApply = false;
    public UIBossRaidHud _Hud = null;
    public UIBossRaidHp _Hp = null;
    /// <summary>
    /// Gates the whole combat branch of Update. StartCombat sets it; SuccesFinish, FailFinish, a
    /// status-2 attack reply, and a Success or Fail result state seen in Update each clear it.
    /// </summary>
    public bool _StartCombat = false;      // 전투 여부
    public Vector3 _CameraTestOffSet = new Vector3(-0.05f, 0.14f, 0.25f);
    public Vector3 _CameraAddOffSet = new Vector3(0f, 0.02f, 0f);
    /// <summary>
    /// GemRevive is 1, so by auto-increment Success is 2 and Fail is 3. These are not the server
    /// status values 1 and 2 that GetRaidResultState maps onto them, so the two must never be
    /// compared as plain numbers.
    /// </summary>
    public enum ResultState
    {
        None = -1,
        GemRevive = 1,
        Success,
        Fail
    }
    /// <summary>
    /// realtimeSinceStartup of the last flush, reply or combat start. Update measures the time
    /// since it against _RaidInfo._PacketTime to decide when the next flush is due.
    /// </summary>
    protected float _AttackSendTime = 0f;  // 공격 패킷 시간
    /// <summary>
    /// Entry allowance set from server data by SetEnter. StartRaid offers the start popup only when
    /// this is above zero.
    /// </summary>
    public int _Enter = 0;
    /// <summary>
    /// Callback run once when Update finds a Success or Fail result state during combat. It is
    /// nulled right after the call so it cannot fire a second time.
    /// </summary>
    public System.Action _ResultAction = null;
    public List<FakePartyHero> _FakeAIList = new List<FakePartyHero>();     // AI 공격대 멤버
    /// <summary>
    /// Reset to zero by CreateRaidAI and incremented by each spawn callback it registers.
    /// _IsReadyAIPlayers compares it with _AIInfos.Count.
    /// </summary>
    protected int _readyAIPlayerCount = 0;  // AI 준비
    public bool _SetInitComplete = false;   // 초기세팅 완료됨.
    public bool _SetSpawnComplete = false;   // 스폰세팅 완료됨.
    /// <summary>
    /// Set by StartCombat. OnAppPause ignores pause events until this is true, so backgrounding the
    /// app during loading or intro does not force the End state.
    /// </summary>
    public bool _isStepEnd  = false;        // 스텝 끝
    /// <summary>
    /// _PrevLv and _PrevExp hold the hero's player-class level and accumulated normal exp.
    /// RequestRaidResult captures them just before asking for the result, so the values from before
    /// any reward are still available afterwards.
    /// </summary>
    public int _PrevLv = 0;
    public int _PrevExp = 0;
    public int _RewardExp = 0;

    /// <summary>
    /// In this class only Update writes it, setting Fail when the deadline passes. Update also
    /// checks it for Success or Fail before each due flush.
    /// </summary>
    protected ResultState _curResultState = ResultState.None;    // 결과 스테이트

    /// <summary>
    /// Damage dealt to the raid boss that has not been sent yet. RequestRaidAttack and
    /// RequestRaidResult read it and then reset _Value to zero; ReceiveRevive and RequestOut reset
    /// it without sending.
    /// </summary>
    public Constants.ProtectedIntVal _curHitDamage = new Constants.ProtectedIntVal();   // 누적 데미지
    /// <summary>
    /// Read-only view of the unsent total, used by Update's overflow check and by
    /// RequestRaidAttack.
    /// </summary>
    public int _CurHitDamage
    {
        get { return _curHitDamage._Value; }
    }

    /// <summary>
    /// Written only through ChangeState, which updates both properties before switching the
    /// machine.
    /// </summary>
    public BossRaidStateType _PrevStateType { get; protected set; }    // 이전 스테이트
    public BossRaidStateType _CurStateType { get; protected set; }      // 현재 스테이트

    // AI 준비 완료 여부
    public bool _IsReadyAIPlayers
    {
        get
        {
            // True once ready callbacks have caught up with the number of AI entries. With no AI
            // entries it is true at once. CreateRaidAI removes entries it could not spawn, so a
            // member that was never created does not hold this false.
            if (_AIInfos.Count <= _readyAIPlayerCount)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Raised by ReceiveState when a running raid is found while the player is in the village.
    /// Cleared by CheckReceiveState once a valid raid code has been handled.
    /// </summary>
    public bool _CheckState = false;

    /// <summary>
    /// Keyed by BossRaidStateType. All states are registered by AddState during _Awake, and in this
    /// class ChangeState is the only caller that switches between them.
    /// </summary>
    private StateMachine<BossRaidStateType, UnityEngine.Object> _stateMachine = new StateMachine<BossRaidStateType, UnityEngine.Object>();      // 스테이트 머신

    /// <summary>
    /// Shared raid data filled by ParseRaidData and the other parsers. Update, spawning, revive
    /// pricing and result handling all read from this one instance.
    /// </summary>
    public RaidInfo _RaidInfo = new RaidInfo();   // 레이드 정보

    /// <summary>
    /// Party members to spawn. ParseAIData rebuilds it and CreateRaidAI prunes it, so after
    /// spawning it holds only members whose hero object was created.
    /// </summary>
    public List<RaidAIInfo> _AIInfos = new List<RaidAIInfo>(); // AI 정보

    /// <summary>
    /// Set by ParseData from the before_raid block. _BeforeRaid becomes true only when raid_start
    /// parses, and the open time is then stored in UTC.
    /// </summary>
    public bool _BeforeRaid = false;
    public DateTime _BeforeRaidOpenTime = new DateTime();

    /// <summary>
    /// Raw AI list kept by SetAIData until SetBossRaid parses it. SetAIData must run first;
    /// otherwise ParseAIData receives null and leaves _AIInfos empty.
    /// </summary>
    System.Collections.ArrayList _receivedAIInfo = null;

    // 오픈
    protected override void _Awake()
    {
        // Setting _CurStateType to None makes the first ChangeState call to a real state go
        // through, because ChangeState skips a request for the type already current.
        _isStepEnd = false;
        _CurStateType = BossRaidStateType.None;
        AddState();
        _StartCombat = false;
    }

    // 스테이트 추가
    private void AddState()
    {
        _stateMachine.SetGlobalState(new BossRaidGloablState());

        // One state instance per type is created here and handed to the machine. This class
        // registers nothing after this point.
        BossRaidStateBase state = null;

        state = new BossRaidInitState();
        _stateMachine.AddState(BossRaidStateType.Init, state);

        state = new BossRaidAssetBundleLoadState();
        _stateMachine.AddState(BossRaidStateType.AssetBundleLoad, state);

        state = new BossRaidIntroState();
        _stateMachine.AddState(BossRaidStateType.Intro, state);

        state = new BossRaidReadyState();
        _stateMachine.AddState(BossRaidStateType.Ready, state);

        state = new BossRaidStartState();
        _stateMachine.AddState(BossRaidStateType.Start, state);

        state = new BossRaidProgressState();
        _stateMachine.AddState(BossRaidStateType.Progress, state);

        state = new BossRaidUserDeathState();
        _stateMachine.AddState(BossRaidStateType.Death, state);

        state = new BossRaidFailState();
        _stateMachine.AddState(BossRaidStateType.Fail, state);

        state = new BossRaidSuccessState();
        _stateMachine.AddState(BossRaidStateType.Success, state);

        state = new BossRaidResultState();
        _stateMachine.AddState(BossRaidStateType.Result, state);

        state = new BossRaidEndtState();
        _stateMachine.AddState(BossRaidStateType.End, state);
    }

    // 스테이트 변경
    public void ChangeState(BossRaidStateType stateType)
    {
        // A request for the current type is ignored. To re-enter a state, the raid has to pass
        // through another state first, and _PrevStateType always holds the last distinct state.
        if (_CurStateType != stateType)
        {
            _PrevStateType = _CurStateType;
            _CurStateType = stateType;
            _stateMachine.ChangeState(stateType);
        }
    }

    // 업데이트
    void Update()
    {
        // The state machine ticks before the combat logic, so a ChangeState made during a state's
        // update is already visible to the checks below in the same frame.
        _stateMachine.Update();

        // The camera request is handled every frame regardless of combat, so it also works outside
        // combat.
        TryApliyCheat();

        if (_StartCombat == true)
        {
            // Input is read only while combat is flagged on, so swipes before StartCombat or after
            // a finish are not forwarded.
            InputProcess();

            // Deadline check. _EndTime is the number of seconds from the last ParseRaidData call
            // to the close time, and _RecordTime is realtimeSinceStartup at that call, so their
            // sum is the close time on the realtime clock. With a parse at 100 s and _EndTime of
            // 300, combat continues while realtime is below 400.
            if (_RaidInfo._EndTime + _RaidInfo._RecordTime > Time.realtimeSinceStartup)
            {
                // Regular flush every _PacketTime seconds, measured from _AttackSendTime.
                // ReceiveAttack also restamps that value, so the interval restarts whenever a
                // reply arrives.
                if (Time.realtimeSinceStartup - _AttackSendTime > _RaidInfo._PacketTime)
                {
                    // Once a result state is set, a due flush is replaced by ending combat and
                    // running _ResultAction instead of sending more damage.
                    switch (_curResultState)
                    {
                        case ResultState.Success:
                        case ResultState.Fail:
                            _StartCombat = false;
                            if (_ResultAction != null)
                            {
                                _ResultAction();
                                _ResultAction = null;
                            }
                            break;
                        default:
                            RequestRaidAttack();
                            break;
                    }
                }
                else if(_CurHitDamage > _limitDamgage)
                {
                    RequestRaidAttack();
                }

                // Runs every frame only while the deadline has not passed, so the HUD timer stops
                // at the last value it showed.
                UpdateTime();
            }
            else
            {
                // Reaching the deadline counts as a fail on the client. FailFinish clears
                // _StartCombat, so this branch runs once.
                _curResultState = ResultState.Fail;
                FailFinish();
            }
        }
    }

    // 키 입력 값
    private void InputProcess()
    {
        // Forwards touches in the Swipe_Excute phase to InputController on each combat frame and
        // ignores every other phase. The touch list is read through the TouchManager singleton on
        // every access.
        if (SingletonGameObjectBase<TouchManager>.Instance._touches != null)
        {
            if (SingletonGameObjectBase<TouchManager>.Instance._touches.Count > 0)
            {
                for (int i = 0; i < SingletonGameObjectBase<TouchManager>.Instance._touches.Count; i++)
                {
                    TouchInfoPhase state = SingletonGameObjectBase<TouchManager>.Instance._touches[i]._touchState;
                    switch (state)
                    {
                        case TouchInfoPhase.Swipe_Excute:   // 스와이핑 실행 - 이동
                            SingletonGameObjectBase<InputController>.Instance.UpdateScreenTouchSwipe(SingletonGameObjectBase<TouchManager>.Instance._touches[i]);
                            break;
                    }
                }
            }
        }
    }

    // 레이드 공격은 플레이어 데미지 체크해서 전투중일떄 보내주자.
    public void RequestRaidAttack()
    {
        // The send time is stamped first, so the Update interval restarts even in Test play, where
        // no request is sent.
        _AttackSendTime = Time.realtimeSinceStartup;
        // The damage is read and zeroed before the request, so hits that land after this line
        // count toward the next flush.
        int damage = _CurHitDamage;
        _curHitDamage._Value = 0;

        if (SingletonBase<GameInfo>.Instance._GamePlayType != GamePlayType.Test)
            ProtocolManager.Instance.modeProtocol.RequestRaidAttack(damage);
    }

    // 에셋 로딩
    public void PrepareAssets()
    {
        // Only asks the Assets singleton to prepare the raid, common actor, pet and pet skill
        // groups; this class keeps no loading state of its own.
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareBossRaidAssets();
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareCommonActorAssets();
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetAssets();
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetAssets();
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetSkillAssets();
    }

    // 정보 입력 (스폰할때 넣어준다)
    public void SetInfo()
    {
        // Refreshes the HUD bar from _HpPercent, then calls SetHp(1) on the boss object found by
        // _MonsterCode. If no RaidMonsterBase with that code exists, the object step is skipped.
        RefreshHp();

        RaidMonsterBase raidBase = SingletonGameObjectBase<ObjectManager>.Instance.FindObject(_RaidInfo._MonsterCode) as RaidMonsterBase;

        if (raidBase != null)
            raidBase.SetHp(1);
    }

    // Hp 리프레쉬
    public void RefreshHp()
    {
        // Until InitUI creates the bar, _Hp is null and the refresh does nothing.
        if (_Hp != null)
        {
            // _HpPercent is scaled by 0.01 before reaching the HP bar; for example 50
            // gives 0.5. The success path in SetRaidFromSuccess scales the same field
            // by 0.01 as well.
            _Hp.SetHpPercent(_RaidInfo._HpPercent * 0.01f);
        }
    }

    // 데미지 Hp 갱신
    public void SetDamageHp()
    {
        // HP 갱신
        RefreshHp();
    }

    // 치트 적용
    protected void TryApliyCheat()
    {
        // Applies one camera request and then clears the flag. The main camera is switched to None
        // and then BossRaidPlayer with the shake option set, the same sequence ReceiveRevive uses.
        // With no main camera the request is still consumed.
        if (_CameraApply == false)
        {
            return;
        }

        if (SingletonBase<CameraManager>.Instance._mainCamera != null)
        {
            // 지속될 예정
            // 원래 카메라로 되돌리기
            SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
            SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.BossRaidPlayer);
            SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.1f, 0.01f);
        }

        _CameraApply = false;
    }

    // 공격 피격
    public void AddPlayerHitDamage(NpcRootBase raidMonster, float damage)
    {
        // Only hits on the current boss count. The object must be a RaidMonsterBase whose _RaidSeq
        // equals _RaidInfo._MonsterSeq; other NPCs, and raid monsters with a different sequence,
        // add nothing and do not refresh the HUD.
        if (raidMonster == null)
        {
            return;
        }

        RaidMonsterBase bossMonster = raidMonster as RaidMonsterBase;
        if (bossMonster != null && bossMonster._RaidSeq == _RaidInfo._MonsterSeq)
        {
            // Convert.ToInt32 on a float rounds to the nearest integer, with ties going to the
            // even one: 12.5 adds 12, 13.5 adds 14, and 12.6 adds 13.
            _curHitDamage._Value += Convert.ToInt32(damage);

            if (_Hud != null)
            {
                _Hud.DisplayDamage();
            }

            RefreshHp();
        }
        return;
    }

    // UI 초기화
    public void InitUI()
    {
        // Each widget is created only when missing, so repeated calls keep the existing ones. The
        // HP bar gets its starting percent only when it is created; after that RefreshHp keeps it
        // current.
        if (_Hud == null)
            _Hud = UIBossRaidHud.Create();

        if (_Hp == null)
        {
            _Hp = UIBossRaidHp.Create();
            _Hp.SetHpPercent(_RaidInfo._HpPercent * 0.01f);
        }
    }

    // AI 캐릭 생성
    public void CreateRaidAI()
    {
        // AI 캐릭터
        if (_FakeAIList == null)
        {
            // The list is recreated if null and emptied otherwise, so heroes from an earlier spawn
            // round are no longer tracked here.
            _FakeAIList = new List<FakePartyHero>();
        }
        if (_FakeAIList.Count > 0)
        {
            _FakeAIList.Clear();
        }

        // The ready count restarts at zero before spawning, so only callbacks from this round are
        // counted.
        _readyAIPlayerCount = 0;

        if (_AIInfos != null &&
            _AIInfos.Count > 0)
        {
            int min = _AIInfos.Count;
            // Walks backwards so that RemoveAt(i) on a rejected member only shifts entries that
            // have already been visited.
            for (int i = min - 1; i >= 0; i--)
            {
                bool validityUser = false;

                // A member spawns only if it has at least one equipped item, every equipped item
                // code exists in the DataTable, and a non-null weapon is equipped. Any failure
                // leaves validityUser false and removes the member below.
                Dictionary<Constants.EquipmentParts, EquipmentItem> equipList = SingletonBase<ItemManager>.Instance.GetCharacterEquipItems(_AIInfos[i]._CharSeq);

                if (equipList != null &&
                    equipList.Count > 0)
                {
                    // 일부 장비 코드라도 없으면 스폰 안해!
                    bool validity = true;

                    var Work = equipList.Values.GetEnumerator();
                    while (Work.MoveNext())
                    {
                        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(Work.Current._ItemCode) == false)
                        {
                            // 있으면 코드 없는장비 있음!
                            validity = false;
                            break;
                        }
                    }

                    // 무기가 있는지 확인
                    if (validity == true &&
                        equipList.ContainsKey(Constants.EquipmentParts.Weapon) == true)
                    {
                        // The weapon's enchant level is passed to the spawn as weaponGrade. The
                        // spawn position is drawn at random, x from −0.08 to 0.08 and z from 0.05
                        // to 0.08, with y and rotation at zero.
                        EquipmentItem weapon = equipList[Constants.EquipmentParts.Weapon];
                        if (weapon != null)
                        {
                            // 무기 강화 수치 
                            int weaponGrade = weapon._EnchantLevel;

                            // 생성.
                            FakePartyHero fakeheor = SingletonGameObjectBase<CharacterManager>.Instance.CreateFakePartyHero(_AIInfos[i]._AICharInfo, _AIInfos[i]._CharSeq, new Vector3(UnityEngine.Random.Range(-0.08f, 0.08f), 0, UnityEngine.Random.Range(0.05f, 0.08f)), new Vector3(0, 0, 0), _AIInfos[i]._Vip, weaponGrade, (spawnFakeHero) =>
                            {
                                // This callback can run after the loop has finished. It marks the
                                // member ready and starts a coroutine that keeps auto play off and
                                // turns the hero once its actor is fully created.
                                _readyAIPlayerCount++;

                                StartCoroutine(ToggleAutoPlayAndRotate(spawnFakeHero, false));
                            });

                            // 널 체크
                            if (fakeheor != null)
                            {
                                // A member counts as spawned only when the create call returns an
                                // object. Its ready callback is counted separately, so
                                // _IsReadyAIPlayers can lag behind this list.
                                validityUser = true;
                                _FakeAIList.Add(fakeheor);
                            }
                        }
                    }
                }

                // 무기 없음
                if (validityUser == false)
                {
                    // 인벤에서 삭제
                    SingletonBase<ItemManager>.Instance.RemoveInven(_AIInfos[i]._CharSeq);
                    // AI 정보에서 삭제
                    _AIInfos.RemoveAt(i);
                }
            }
        }
    }

    // 오토 켜주고 돌려주고
    IEnumerator ToggleAutoPlayAndRotate(FakePartyHero fakeHero, bool isAuto)
    {
        // Polls once per frame until the hero's actor reports _IsCompleteCreate, then acts once
        // and exits. If that never happens, the coroutine keeps polling for as long as this
        // component runs it.
        while (true)
        {
            if (fakeHero != null &&
                fakeHero._ActorRoot != null &&
                fakeHero._ActorRoot._IsCompleteCreate == true)
            {
                // 오토 플레이
                SingletonBase<GameInfo>.Instance.ToggleAutoPlay(fakeHero._ActorRoot, isAuto);

                // 회전
                Vector3 dir = new Vector3(0f, 0f, -1f);
                // Transform.LookAt with a Vector3 turns the actor toward that world position, here
                // the point (0, 0, −1).
                fakeHero._ActorRoot.transform.LookAt(dir);

                break;
            }
            yield return 0;
        }
    }

    // 공격에 대한 응답
    public void ReceiveAttack()
    {
        // The HUD and the send stamp are refreshed first. Then status 1 finishes the raid as a
        // success, status 2 stops combat and requests the result, and any other status refreshes
        // the boss info so play continues.
        SetScore();

        _AttackSendTime = Time.realtimeSinceStartup;

        switch (_RaidInfo._Status)
        {
            case 1:
                SuccesFinish();
                break;
            case 2:
                _StartCombat = false;
                RequestRaidResult();
                break;
            default:
                SetInfo();
                break;
        }
    }

    // 레이드 스킬 쿨타임 초기화
    private void ResetRaidSkillCoolTime()
    {
        // Resets the use time on each of the boss's four skill-action states that is a
        // RaidMonsterSkillStateBase. A missing boss or a state of another type is skipped.
        RaidMonsterBase raidBase = SingletonGameObjectBase<ObjectManager>.Instance.FindObject(_RaidInfo._MonsterCode) as RaidMonsterBase;
        if (raidBase != null)
        {
            var state = raidBase._StateMachine.GetState(Constants.ObjectState.ActorSkillAction) as RaidMonsterSkillStateBase;
            if (state != null)
                state.ResetSkillUseTime();

            state = raidBase._StateMachine.GetState(Constants.ObjectState.ActorSkillAction2) as RaidMonsterSkillStateBase;
            if (state != null)
                state.ResetSkillUseTime();

            state = raidBase._StateMachine.GetState(Constants.ObjectState.ActorSkillAction3) as RaidMonsterSkillStateBase;
            if (state != null)
                state.ResetSkillUseTime();

            state = raidBase._StateMachine.GetState(Constants.ObjectState.ActorSkillAction4) as RaidMonsterSkillStateBase;
            if (state != null)
                state.ResetSkillUseTime();
        }
    }

    // 전투 시작
    public void StartCombat()
    {
        // The boss's skill timers are reset before it is sent to ActorNextActionThink, so the
        // fresh timers are already in place when that state begins.
        ResetRaidSkillCoolTime();
        RaidMonsterBase raidBase = SingletonGameObjectBase<ObjectManager>.Instance.FindObject(_RaidInfo._MonsterCode) as RaidMonsterBase;

        if (raidBase != null)
            raidBase.ChangeState(Constants.ObjectState.ActorNextActionThink);

        // AI 오토 플레이
        if (_FakeAIList != null &&
            _FakeAIList.Count > 0)
        {
            // Auto play is turned on through the same wait-until-created coroutine used at spawn,
            // so members still loading start acting once they finish.
            int count = _FakeAIList.Count;
            for (int i = 0; i < count; i++)
            {
                // Npc는 자동작동 하지 않아..
                StartCoroutine(ToggleAutoPlayAndRotate(_FakeAIList[i], true));
            }
        }

        // 초기 표시기
        InitDefault();

        // Paints the timer once before the first combat frame of Update.
        UpdateTime();

        StartSubMonster();

        // The flags and send stamp are set last. Because _AttackSendTime is set to now, the first
        // regular flush comes a full _PacketTime after combat starts.
        _StartCombat = true;
        _isStepEnd = true;
        _AttackSendTime = Time.realtimeSinceStartup;
    }

    // 서브 몬스터 시작
    public void StartSubMonster()
    {
        // Only monster code 403030204 has sub-monster start behaviour here; for any other code
        // this method does nothing.
        int code = _RaidInfo._MonsterCode;

        switch (code)
        {
            case 403030204:
                {
                    List<int> list = GetSubMonsterCodeList();

                    if (list != null &&
                        list.Count > 0)
                    {
                        int count = list.Count;
                        float weight = 0;
                        for (int i = 0; i < count; i++)
                        {
                            ObjectBase objectBase = SingletonGameObjectBase<ObjectManager>.Instance.FindObject(list[i]);
                            if (objectBase != null)
                            {
                                HydraBase hydra = objectBase as HydraBase;

                                if (hydra != null)
                                {
                                    // Each found sub monster is hidden, given a hit area of 0, and
                                    // moved to AutoPlayerDetour with its weight.
                                    hydra.SetVisible(false);
                                    hydra.SetHitArea(0);
                                    // The weight accumulates, with each sub monster adding a
                                    // random 1 to 3. With two sub monsters, the first gets 1 to 3
                                    // and the second always gets at least 1 more than the first,
                                    // between 2 and 6.
                                    weight += UnityEngine.Random.Range(1.0f, 3.0f);    // 우회 가중치 셋팅
                                    hydra.ChangeState(Constants.ObjectState.AutoPlayerDetour, false, weight);
                                }
                            }
                        }
                    }
                }
                break;
        }
    }

    // 시간 업데이트
    public void UpdateTime()
    {
        if (_Hp != null)
        {
            // Whole seconds left until the deadline described in Update. Convert.ToInt32 rounds to
            // the nearest value, so 12.4 shows 12 and 12.6 shows 13; negative values are not sent
            // to the HUD.
            int remainSec = Convert.ToInt32(_RaidInfo._EndTime + _RaidInfo._RecordTime - Time.realtimeSinceStartup);

            if (remainSec >= 0)
                _Hp.UpdateTime(remainSec);
        }
    }

    // 결과 보낸다.
    public void RequestRaidResult()
    {
        // Nothing is done once the raid is in the Result state, so a call after the result has
        // arrived neither snapshots nor sends.
        if (_CurStateType != BossRaidStateType.Result)
        {
            // HERO의 경험치값과 레벨을 미리 셋팅
            if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
            {
                // Snapshot of the hero's player-class level and normal accumulated exp, taken only
                // when a hero exists; otherwise the previous values remain.
                _PrevLv = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[(int)Constants.CharacterClassType.Player]._Value;
                _PrevExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentAccumulateExp;
            }

            // Any unsent damage goes out inside the result request rather than as a separate
            // attack flush.
            int damage = _curHitDamage._Value;
            _curHitDamage._Value = 0;

            // test 방지
            if (_RaidInfo._MonsterSeq > 0)
                ProtocolManager.Instance.modeProtocol.RequestRaidResult(damage);
        }
    }

    // 결과 받았다.
    public void ReceiveRaidResult()
    {
        // For status 1 or 2, the first reply moves to Success or Fail. A reply that arrives while
        // already in that state moves on to Result. Any other status goes straight to Result.
        switch (_RaidInfo._Status)
        {
            case 1:
                {
                    if (_CurStateType != BossRaidStateType.Success)
                    {
                        ChangeState(BossRaidStateType.Success);
                    }
                    else
                    {
                        ChangeState(BossRaidStateType.Result);
                    }
                }
                break;
            case 2:
                {
                    if (_CurStateType != BossRaidStateType.Fail)
                    {
                        ChangeState(BossRaidStateType.Fail);
                    }
                    else
                    {
                        ChangeState(BossRaidStateType.Result);
                    }
                }
                break;
            default:
                ChangeState(BossRaidStateType.Result);
                break;
        }
    }

    // 레이드 부활 요청
    public void RequestRevive()
    {
        // With too few gems, a popup offers the gem shop and no request is sent. Otherwise the
        // revival request goes out and ReceiveRevive handles the reply.
        if (GetNeedGemCount() > SingletonBase<GameInfo>.Instance._userInfo._Gem._Value)
        {
            UISystemPopUp.ShowNotEnoughGem(() =>
            {
                SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GemShop);
            });
        }
        else
        {
            ProtocolManager.Instance.modeProtocol.RequestRaidRevival();
        }
    }

    // 부활 젬 가져오기
    public int GetNeedGemCount()
    {
        int result = 0;

        // The cost is base plus per-death times _Revival, capped at a maximum, with all three
        // values read from DataTable rows. With a base of 10, per-death of 5 and _Revival of 3 the
        // sum is 25; a maximum of 20 would return 20.
        int initGem = System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800303017, "value"));
        int raidDeathGem = System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800303018, "value"));

        result = initGem + (raidDeathGem * _RaidInfo._Revival);
        int maxGem = System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800303019, "value"));
        if (result > maxGem)
            result = maxGem;

        return result;
    }


    // 초기 표시기들
    public void InitDefault()
    {
        // Each widget is refreshed only if its container exists at the time of the call, so
        // calling this before the UI is built does nothing.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIPotionSlot.GetDefaultName()) == true)
        {
            UIPotionSlot slot = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPotionSlot.GetDefaultName()) as UIPotionSlot;
            if (slot != null)
                slot.Setup();
        }

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISkillBar.GetDefaultName()) == true)
        {
            UISkillBar skillBar = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISkillBar.GetDefaultName()) as UISkillBar;
            if (skillBar != null)
                skillBar.ReviveRaidRefresh();
        }
    }

    // 부활에 대한 응답
    public void ReceiveRevive()
    {
        // Revive order: boss skill timers reset, result popup closed, damage total cleared, hero
        // resurrected, camera and UI restored, revive buffs applied, and finally the return to
        // Progress.
        ResetRaidSkillCoolTime();

        // 부활 UI 안보이게
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIBossRaidResult.GetDefaultName());

        // 부활이니까 점수 초기화
        _curHitDamage._Value = 0;
        if (_Hud != null)
        {
            _Hud.DisplayDamage();
        }

        // 플레이어 부활
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null &&
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null)
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.ChangeState(Constants.ObjectState.ActorResurrection);
        }

        // 카메라 원상복귀
        SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
        // The same None-then-BossRaidPlayer switch and shake setting as TryApliyCheat.
        SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.BossRaidPlayer);
        SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.1f, 0.01f);

        // 부활 시 화면만 변경하여 새로운 오토 표시기 같은 경우는 스테이트 상에서 변경이 필요
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIBtnAutoBattle.GetDefaultName()) == true)
        {
            UIBtnAutoBattle autoBattle = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBtnAutoBattle.GetDefaultName()) as UIBtnAutoBattle;
            if (autoBattle != null)
                autoBattle.SetState();
        }

        // 초기 표시기
        InitDefault();

        // 부활 상태 효과 작동
        int buffCode = 701040001;
        // The revive buffs come from the table row for this code through GetRaidBuffEvent. They
        // are delivered to the hero's actor as messages only when the hero and its actor exist.
        List<BuffEvent> buffevent = GetRaidBuffEvent(buffCode);
        if (buffevent != null && buffevent.Count > 0)
        {
            int count = buffevent.Count;
            if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null &&
                SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null)
            {
                for (int i = 0; i < count; i++)
                {
                    SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.OnMessage(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot, buffevent[i]);
                }
            }
        }

        // 미니 UI 버프 아이콘 출력및 보스레이드 버프 Noti로 이동.
        UIPlayerStateBar.CallAddAndChangeModeBuff(buffCode);
        UIModeNotice.Create(UIModeNotice.NoticeType.PlayerBuffGreen, 1f, null, buffCode);
        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_buff, 1f, false);
        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_revive);
        // Progress is entered last, after the hero, camera, UI and buffs have been restored.
        ChangeState(BossRaidStateType.Progress);
    }

    // 레이드 버프 이벤트 생성
    public List<BuffEvent> GetRaidBuffEvent(int buffCode)
    {
        // Reads up to two buff slots from the row for buffCode, using keys buff1_* and buff2_*. A
        // slot whose code is zero is skipped, and damage buffs are skipped too, so the list can be
        // empty but is never null.
        List<BuffEvent> result = new List<BuffEvent>();

        for (int i = 1; i <= 2; i++)
        {
            // Key 획득
            string valueBuffKeyValue = "buff" + i;

            // 효과 코드
            int effectId = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buffCode, valueBuffKeyValue + "_code");
            if (effectId == 0) continue;

            // 효과 정보 셋팅 (힐또는 버프일 경우)
            BuffEventInfo buffEventInfo = null;

            if (Buff.IsDamageBuff(effectId) == false)
            {
                buffEventInfo = new BuffEventInfo(buffCode);
                if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null &&
                    SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null)
                {
                    // 본인 셋팅
                    buffEventInfo._Owner = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
                }

                buffEventInfo._BuffCode = effectId;

                // _tictime is optional and keeps the BuffEventInfo default when the key is absent.
                // Reach and scope are stored as hundredths, so a table value of 150 becomes 1.5.
                buffEventInfo._BuffTotalTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buffCode, valueBuffKeyValue + "_time");
                if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(buffCode, valueBuffKeyValue + "_tictime") == true)
                    buffEventInfo._BuffTickTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buffCode, valueBuffKeyValue + "_tictime");
                buffEventInfo._BuffValueType = (BuffValueType)(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buffCode, valueBuffKeyValue + "_type");
                buffEventInfo._BuffAreaType = (BuffAreaType)(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buffCode, valueBuffKeyValue + "_area_type");
                buffEventInfo._BuffValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buffCode, valueBuffKeyValue + "_value");
                buffEventInfo._BuffReach = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buffCode, valueBuffKeyValue + "_reach") * 0.01f;
                buffEventInfo._BuffAngle = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buffCode, valueBuffKeyValue + "_angle");
                buffEventInfo._BuffScope = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buffCode, valueBuffKeyValue + "_scope") * 0.01f;
                buffEventInfo._TargetType = (BuffTargrtType)(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buffCode, valueBuffKeyValue + "_target");

                result.Add(new BuffEvent(buffEventInfo));
            }
        }

        return result;
    }

    // 레이드 나가기
    public void RequestOut()
    {
        // Unsent damage is dropped without being sent before the scene changes to the village.
        _curHitDamage._Value = 0;
        SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.MyVillage);
    }

    // 레이드 상태 받기
    public ResultState GetRaidResultState()
    {
        // Any status other than 1 or 2, including 0, is reported as GemRevive.
        switch (_RaidInfo._Status)
        {
            case 2:
                return ResultState.Fail;
            case 1:
                return ResultState.Success;
            default:
                return ResultState.GemRevive;
        }
    }

    // 레레벨값 조정
    public void TestRaidSetLv(int level)
    {
        // Only takes effect in Test play; in any other play type the level stays as ParseRaidData
        // set it.
        if (SingletonBase<GameInfo>.Instance._GamePlayType == GamePlayType.Test)
        {
            _RaidInfo._MonsterLevel = level;
        }
    }

    // 레이드 조회도 여기서도 한단.
    public void ReceiveState(int raidSeq, int raidCode, int status, int raidStartTime)
    {
        // A non-positive sequence or raid code, or a negative status, ends the call with no
        // change.
        if (raidSeq <= 0 ||
            raidCode <= 0 ||
            status < 0)
        {
            return;
        }

        // The display name is resolved through a chain: the raid code gives a monster code, which
        // gives an easy_data_code, which gives the localized name.
        int monCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(raidCode, "monster_code");
        int easyDataCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(monCode, "easy_data_code");
        string name = LocalizationUtil.FindName(easyDataCode);

        // A negative start time posts the notice to system chat three times, then requests raid
        // info. Raid codes whose last digit is 4 use the second message; for example, 1234 picks
        // 920878002.
        if (raidStartTime < 0)
        {
            int  ment = 920878001;
            if((raidCode % 10) == 4)
            {
                ment = 920878002;
            }

            Constants.StringReplace notice = new Constants.StringReplace(
                LocalizationUtil.GetMent(ment),
                name);

            SingletonGameObjectBase<ChatManager>.Instance.ReceiveSystemBoardcast(notice._NewText);
            SingletonGameObjectBase<ChatManager>.Instance.ReceiveSystemBoardcast(notice._NewText);
            SingletonGameObjectBase<ChatManager>.Instance.ReceiveSystemBoardcast(notice._NewText);

            ProtocolManager.Instance.modeProtocol.RequestInformRaid();
        }
        else if (raidStartTime > 0)
        {
            // 호출 전에.. 이미 마을인지도 파악을 하였음.
            // 진행 중이지만 레이드 데이터가 없을 때 (값이 없을 때)
            if (_RaidInfo._MonsterSeq > 0)
            {
                // Only for a positive start time with a loaded raid (_MonsterSeq above zero). In
                // the raid scene the pending damage is flushed; in the village, _CheckState is
                // raised before raid info is requested. A start time of exactly 0 does nothing.
                switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
                {
                    case SceneType.BossRaid:
                        RequestRaidAttack();
                        break;
                    case SceneType.MyVillage:
                        _CheckState = true;
                        ProtocolManager.Instance.modeProtocol.RequestInformRaid();
                        break;
                }
            }
        }
    }

    // Clear 시에도 조회해서 대입
    public void CheckReceiveState(Dictionary<string, object> receivedData)
    {
        // Missing keys default to 0. A missing raid_code therefore fails the guard, while a
        // missing status passes as 0, prints nothing, and still clears _CheckState.
        if (receivedData == null)
        {
            return;
        }

        int raidCode = 0;
        int status = 0;

        if (receivedData.ContainsKey("raid_code"))
            raidCode = Convert.ToInt32(receivedData["raid_code"]);

        if (receivedData.ContainsKey("status"))
            status = Convert.ToInt32(receivedData["status"]);

        if (raidCode <= 0 ||
            status < 0)
        {
            return;
        }

        int monCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(raidCode, "monster_code");
        int easyDataCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(monCode, "easy_data_code");
        string monsterName = LocalizationUtil.FindName(easyDataCode);
        switch (status)
        {
            case 1:
                Constants.StringReplace success = new Constants.StringReplace(
                LocalizationUtil.GetMent(920878003),
                monsterName);
                SingletonGameObjectBase<ChatManager>.Instance.ReceiveSystemBoardcast(success._NewText);
                break;
            case 2:
                Constants.StringReplace fail = new Constants.StringReplace(
                LocalizationUtil.GetMent(920878004),
                monsterName);
                SingletonGameObjectBase<ChatManager>.Instance.ReceiveSystemBoardcast(fail._NewText);
                break;
        }

        _CheckState = false;
    }

    // 성공 끝
    public void SuccesFinish()
    {
        // In the raid scene this applies the success visuals and enters Success unless the raid is
        // already in Result. Anywhere else it only requests the raid list. Combat is switched off
        // in both cases.
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.BossRaid)
        {
            SetRaidFromSuccess();

            if (_CurStateType != BossRaidStateType.Result)
                ChangeState(BossRaidStateType.Success);
        }
        else
        {
            RequestInforms();
        }

        _StartCombat = false;
    }

    // 실패 끝
    public void FailFinish()
    {
        // Same split as SuccesFinish, except that in the raid scene the Fail state is entered
        // unconditionally.
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.BossRaid)
        {
            SetRaidFromFail();

            ChangeState(BossRaidStateType.Fail);
        }
        else
        {
            RequestInforms();
        }

        _StartCombat = false;
    }

    // AI 실패 상태 작동
    IEnumerator AIFailState(FakePartyHero fakeHero)
    {
        // Waits like ToggleAutoPlayAndRotate until the actor is created, then turns auto play off
        // and moves the actor to ActorDie.
        while (true)
        {
            if (fakeHero != null &&
                fakeHero._ActorRoot != null &&
                fakeHero._ActorRoot._IsCompleteCreate == true)
            {
                // 오토 꺼준고..
                SingletonBase<GameInfo>.Instance.ToggleAutoPlay(fakeHero._ActorRoot, false);
                // 딜링은 멈추도록 상태 변환
                fakeHero._ActorRoot.ChangeState(Constants.ObjectState.ActorDie);

                break;
            }
            yield return 0;
        }
    }

    // 스코어 셋팅
    public void SetScore()
    {
        // Only refreshes the HUD damage display; the score itself is _CurHitDamage.
        if (_Hud != null)
            _Hud.DisplayDamage();
    }

    // 앱 정지 시 (홈버튼)
    public void OnAppPause(bool pauseStatus)
    {
        // 준비 단계에서는 동작을 원하지 않는다.
        if (_isStepEnd == false)
        {
            return;
        }

        // 누군가 홈버튼을 누루고 들어올경우.
        if (pauseStatus == false)
        {
            // 원래 최적의 상태로 돌려준다.
            ChangeState(BossRaidStateType.End);
        }
    }

    // 성공에 대한 설정
    public void SetRaidFromSuccess()
    {
        if (_Hp != null)
        {
            // This path scales _HpPercent by 0.01, the same factor as in RefreshHp.
            _Hp.SetHpPercent(_RaidInfo._HpPercent * 0.01f);
        }

        // 몬스터
        RaidMonsterBase raidBase = SingletonGameObjectBase<ObjectManager>.Instance.FindObject(_RaidInfo._MonsterCode) as RaidMonsterBase;

        // The boss dies at once, while every object of each sub-monster code, not just the first,
        // dies after its own random delay between 0.01 and 0.5.
        if (raidBase != null)
            raidBase.ChangeState(Constants.ObjectState.ActorDie);

        // 서브 몬스터
        List<int> list = GetSubMonsterCodeList();

        if (list != null &&
            list.Count > 0)
        {
            int count = list.Count;
            for (int i = 0; i < count; i++)
            {
                List<RaidMonsterBase> subDelList = SingletonGameObjectBase<ObjectManager>.Instance.FindObjectList<RaidMonsterBase>(list[i]);
                if (subDelList != null &&
                    subDelList.Count > 0)
                {
                    int subCount = subDelList.Count;
                    for (int j = 0; j < subCount; j++)
                    {
                        if (subDelList[j] != null)
                        {
                            subDelList[j].ChangeState(Constants.ObjectState.ActorDie, false, UnityEngine.Random.Range(0.01f, 0.5f));
                        }
                    }
                }
            }
        }
    }

    // 실패에 대한 설정
    public void SetRaidFromFail()
    {
        // Each AI member gets its own AIFailState coroutine, so members still loading die once
        // they finish creating.
        if (_FakeAIList != null &&
            _FakeAIList.Count > 0)
        {
            int count = _FakeAIList.Count;
            for (int i = 0; i < count; i++)
            {
                StartCoroutine(AIFailState(_FakeAIList[i]));
            }
        }

        //몬스터는 살려둔다..

        //플레이어,
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null &&
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null)
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.ChangeState(Constants.ObjectState.ActorDie);
        }
    }

    /// <summary>
    /// Sets the HUD clock to 0 when the bar exists; UpdateTime overwrites it on the next combat
    /// frame.
    /// </summary>
    public void InitTime()
    {
        if (_Hp != null)
        {
            _Hp.SetTime(0);
        }
    }

    // 레이드 Sub monster 를 ..
    public List<int> GetSubMonsterCodeList()
    {
        // Returns sub1 then sub2, keeping only positive codes. If sub1 is missing and sub2 is
        // present, sub2 moves to index 0, which changes where SpawnSubMonster places it.
        List<int> monsterList = new List<int>();

        // 서브몬스터 1
        int subMonsterCode1 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_RaidInfo._RaidCode, "sub_monster1_code");
        if (subMonsterCode1 > 0)
            monsterList.Add(subMonsterCode1);

        // 서브몬스터 2
        int subMonsterCode2 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_RaidInfo._RaidCode, "sub_monster2_code");
        if (subMonsterCode2 > 0)
            monsterList.Add(subMonsterCode2);
        return monsterList;
    }

    // 프리팹 로딩하기 위한 몬스터 리스트
    public List<int> GetPrepareAssetMonsterCodeList()
    {
        // Returns null, not an empty list, for any monster code not listed, so callers must check
        // for null.
        switch (_RaidInfo._MonsterCode)
        {
            case 403030201:
            case 403030202:
            case 403030203:
            case 403030204:
                return new List<int>()
                {
                    403030205
                };
        }

        return null;
    }

    // 서브 몬스터 생성
    public void SpawnSubMonster()
    {
        List<int> list = GetSubMonsterCodeList();

        if (list != null &&
            list.Count > 0)
        {
            int count = list.Count;
            for (int i = 0; i < count; i++)
            {
                // The default placement, the same offset as the main monster with no rotation, is
                // used for any code or index not matched below.
                Vector3 offset = new Vector3(0f, 0f, -0.09f);
                Quaternion rotate = Quaternion.identity;

                // Placement depends on both list index and code. Slot 0 sits on the +x side and
                // slot 1 on the −x side, and 403030205 in slot 1 is also turned 317 degrees about
                // y.
                switch (i)
                {
                    case 0:
                        {
                            switch (list[i])
                            {
                                case 403030205:
                                    offset = new Vector3(0.04f, -0.015f, -0.109f);
                                    break;
                                case 403030206:
                                case 403030207:
                                    offset = new Vector3(0.05f, 0.01f, -0.15f);
                                    break;
                            }
                        }
                        break;
                    case 1:
                        {
                            switch (list[i])
                            {
                                case 403030205:
                                    offset = new Vector3(-0.055f, -0.015f, -0.115f);
                                    rotate = Quaternion.Euler(new Vector3(0f, 317f, 0f));
                                    break;
                                case 403030206:
                                case 403030207:
                                    offset = new Vector3(-0.05f, 0.01f, -0.15f);
                                    break;
                            }
                        }
                        break;
                }

                ObjectBase objBase = SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster(0, list[i], offset, rotate, false);
                // Codes 403030206 and 403030207 get their stone hydra spawned and start hidden;
                // every other code is left as spawned.
                switch (list[i])
                {
                    // 스톤 히드라 (히드라는 스톤 히드라와 같이 생성한다. 몸체의 초기상태는 약점 상태이다.)
                    case 403030206:
                    case 403030207:
                        if (objBase != null)
                        {
                            HydraBase hydraBase = objBase as HydraBase;
                            if (hydraBase != null)
                            {
                                hydraBase.SpawnStoneHydra();
                                hydraBase.SetVisible(false);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }

    // 가디언이 생성
    public void SpawnMainMonster()
    {
        // The four listed codes take the hydra path: spawn, then stone hydra, then hidden. Any
        // other code is a plain spawn at the same offset.
        switch (_RaidInfo._MonsterCode)
        {
            // 스톤 히드라 (히드라는 스톤 히드라와 같이 생성한다. 몸체의 초기상태는 약점 상태이다.)
            case 403030201:
            case 403030202:
            case 403030203:
            case 403030204:
                {
                    ObjectBase objBase = SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster(0, _RaidInfo._MonsterCode, new Vector3(0f, 0f, -0.09f), Quaternion.identity, false);
                    if (objBase != null)
                    {
                        HydraBase hydraBase = objBase as HydraBase;
                        if (hydraBase != null)
                        {
                            hydraBase.SpawnStoneHydra();
                            hydraBase.SetVisible(false);
                        }
                    }
                }
                break;
            default:
                {
                    ObjectBase objBase = SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster(0, _RaidInfo._MonsterCode, new Vector3(0f, 0f, -0.09f), Quaternion.identity, false);
                }
                break;
        }
    }

    // 조회 명령어
    public void RequestInforms(System.Action<bool> afterAction = null)
    {
        // The callback is passed through unchanged.
        ProtocolManager.Instance.modeProtocol.RequestInformRaids(afterAction);
    }

    // 레이드 시작 시 필요 정보 셋팅
    public void SetBossRaid()
    {
        // 몬스터 정보
        SetInfo();

        // AI 정보 파싱
        ParseAIData(_receivedAIInfo);
    }

    // 마을 표시기에 들어갈 샘네일 이미지 패스
    public int GetRaidVillageIconPathKey()
    {
        // Returns 0 when the raid code's row has no icon_thumbnail_key.
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_RaidInfo._RaidCode, "icon_thumbnail_key") == true)
        {
            return ((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_RaidInfo._RaidCode, "icon_thumbnail_key"));
        }
        return 0;
    }

    // 레이드 시작
    public void StartRaid()
    {
        // Requires an entry allowance and a playable time. Confirming the popup sends the start
        // request, and the scene changes only when that request reports success.
        if (_Enter > 0 && _RaidInfo.IsPlayableTime() == true)
        {
            UISystemPopUp.Show(new SystemPopupInfo(920101024,
                () =>
                {
                    ProtocolManager.Instance.modeProtocol.RequestStartRaid((isSuccess) =>
                    {
                        if (isSuccess)
                        {
                            SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.BossRaid);
                        }
                    });
                },
                null,
                UISystemPopUp.ButtonTextCode.OK,
                UISystemPopUp.ButtonTextCode.Cancel));
        }
    }

    // 이전 시즌 결과
    public void SetRaidLastResult(int result)
    {
        _RaidInfo.SetLastResult(result);
    }
    // 보상 받았는지에 대한 정보 셋팅
    public void SetLastSeasonReward(bool lastSeasonReward)
    {
        _RaidInfo.SetSeasonReward(lastSeasonReward);
    }
    public void SetLastSeasonGuildReward(bool lastSeasonGuildReward)
    {
        _RaidInfo.SetSeasonGuildReward(lastSeasonGuildReward);
    }

    // 시즌 정보 갱신
    public void UpdateLastSeansonInfo()
    {
    }

    public void SetInGameState(int ingameState)      // 게임시작 상태 셋팅
    {
        _RaidInfo._InGameState = ingameState;
    }

    // AI 정보
    public void SetAIData(System.Collections.ArrayList aiArrayList)
    {
        // Stores the reference only; parsing waits until SetBossRaid.
        _receivedAIInfo = aiArrayList;
    }

    // AI 정보 파싱
    public void ParseAIData(System.Collections.ArrayList aiArrayList)
    {
        // Other players' runes and _AIInfos are cleared before the null check, so even a null list
        // leaves both empty.
        SingletonBase<RuneManager>.Instance.ClearOtherPlayerRune();
        _AIInfos.Clear();

        if (aiArrayList == null)
        {
            return;
        }

        int min = aiArrayList.Count;
        for (int i = 0; i < min; i++)
        {
            // Entries that are not dictionaries, or that have no character block, are skipped.
            Dictionary<string, object> aiAllData = aiArrayList[i] as Dictionary<string, object>;

            if (aiAllData == null)
            {
                continue;
            }

            if (!aiAllData.ContainsKey("character"))
            {
                continue;
            }

            int characterSeq = 0;

            if (aiAllData.ContainsKey("character"))
            {
                Dictionary<string, object> characterData = aiAllData["character"] as Dictionary<string, object>;
                if (characterData == null)
                {
                    return;
                }

                int userSeq = Convert.ToInt32(characterData[Constants.Networks.ProtocolKey.UserSeq]);

                characterSeq = Convert.ToInt32(characterData["character_seq"]);

                int classCode = Convert.ToInt32(characterData["character_code"]);

                int levelCode = Convert.ToInt32(characterData["character_level_code"]);

                int paragonCode = Convert.ToInt32(characterData["character_paragon_code"]);

                string characterName = characterData["character_name"].ToString();

                RaidAIInfo aiInfo = new RaidAIInfo();
                aiInfo._UserSeq = userSeq;
                aiInfo._CharSeq = characterSeq;
                aiInfo._ClassCode = classCode;
                aiInfo._CharacterName = characterName;

                // Levels come from the level and paragon codes. The exp buffer has one zero entry
                // per character class type.
                int[] levels = GameUtil.Level.GetLevels(levelCode, paragonCode);
                int[] tmpExpBuffer = new int[(int)Constants.CharacterClassType.CountOfMaximum];

                aiInfo._AICharInfo = new CharacterInfo(aiInfo._CharSeq, aiInfo._ClassCode, aiInfo._CharacterName, levels, tmpExpBuffer, 0, 0, 0);

                _AIInfos.Add(aiInfo);
            }

            // 이건 서버에서 심각한 데이터 문제 (그냥 진행해도 좋지만 진행해도 오류~)
            if (characterSeq == SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq)
            {
                // The entry is already in _AIInfos at this point; only the inventory, pet, rune
                // and skill rebuild below is skipped for the hero's own sequence.
                continue;
            }

            // 기존 데이터 삭제 후 다시 넣는다
            SingletonBase<ItemManager>.Instance.RemoveInven(characterSeq);
            // Existing items and costumes for this sequence are removed before the new ones are
            // added, so parsing the same member again does not stack duplicates.
            SingletonBase<CostumeManager>.Instance.RemoveInventory(characterSeq);

            if (aiAllData.ContainsKey("equip"))
            {
                System.Collections.ArrayList equipData = aiAllData["equip"] as System.Collections.ArrayList;
                for (int j = 0; j < equipData.Count; j++)
                {
                    Dictionary<string, object> charEquipData = equipData[j] as Dictionary<string, object>;
                    if (charEquipData == null)
                    {
                        continue;
                    }

                    // 캐릭터 장비 아이템 추가
                    SingletonBase<ItemManager>.Instance.CreateAndAddItem(
                        characterSeq,
                        charEquipData,
                        InventoryCategory.CharacterEquip,
                        null
                        );
                }
            }

            if (aiAllData.ContainsKey("costume"))
            {
                System.Collections.ArrayList costumeData = aiAllData["costume"] as System.Collections.ArrayList;
                for (int j = 0; j < costumeData.Count; j++)
                {
                    Dictionary<string, object> costumeInfoData = costumeData[j] as Dictionary<string, object>;
                    if (costumeInfoData == null)
                    {
                        continue;
                    }

                    // 코스튬 아이템 추가
                    SingletonBase<CostumeManager>.Instance.AddItem(characterSeq, costumeInfoData);
                }
            }
            // Equipment is refreshed after both items and costumes have been added for this
            // sequence.
            SingletonBase<ItemManager>.Instance.RefreshHeroEquipment(characterSeq);

            // 펫 파싱
            if (aiAllData.ContainsKey("pet"))
            {
                Dictionary<string, object> petInfo = aiAllData["pet"] as Dictionary<string, object>;
                if (petInfo != null)
                {
                    System.Collections.ArrayList petEquipList = petInfo["equips"] as System.Collections.ArrayList;
                    if (petEquipList != null)
                    {
                        List<int> petEquipOrder = new List<int>();
                        // CreatePetInfoList fills petEquipOrder through ref, and the order and the
                        // pet list are stored together for the character sequence.
                        List<PetInfo> petEquipData = PetInfo.CreatePetInfoList(petEquipList, ref petEquipOrder);
                        SingletonGameObjectBase<PetManager>.Instance.SetPetList(characterSeq, petEquipOrder, petEquipData);
                    }
                    
                    if (petInfo.ContainsKey("stats"))
                    {
                        Dictionary<string, object> petConversionInfo = petInfo["stats"] as Dictionary<string, object>;

                        if (petConversionInfo != null)
                        {
                            int petHp = Convert.ToInt32(petConversionInfo["hp"]);
                            int petMp = Convert.ToInt32(petConversionInfo["mp"]);
                            int petAtk = Convert.ToInt32(petConversionInfo["atk"]);
                            int petDef = Convert.ToInt32(petConversionInfo["def"]);

                            SingletonGameObjectBase<PetManager>.Instance.SetPetStatConversionValuse(characterSeq, petHp, petMp, petAtk, petDef);
                        }
                    }
                }
            }

            // 룬 파싱
            if (aiAllData.ContainsKey("runes"))
            {
                System.Collections.ArrayList receiveRuneDatas = aiAllData["runes"] as System.Collections.ArrayList;
                if (receiveRuneDatas != null)
                {
                    for (int j = 0; j < receiveRuneDatas.Count; j++)
                    {
                        if (receiveRuneDatas[j] != null)
                        {
                            Dictionary<string, object> runeInfo = receiveRuneDatas[j] as Dictionary<string, object>;
                            if (runeInfo != null)
                            {
                                Rune equipData = SingletonBase<RuneManager>.Instance.GetParseData(runeInfo);
                                if (equipData != null)
                                {
                                    // Each rune's page number is derived from its slot position
                                    // before the rune is equipped on that page for the other
                                    // player.
                                    int pageNumber = SingletonBase<RuneManager>.Instance.GetRunePageNumber(equipData._Pos);
                                    SingletonBase<RuneManager>.Instance.OtherEquip(pageNumber, equipData._Sequence, equipData);
                                }
                            }
                        }
                    }
                }
            }

            // 캐릭터 스킬 파싱
            if (aiAllData.ContainsKey("skill"))
            {
                System.Collections.ArrayList skillInfo = aiAllData["skill"] as System.Collections.ArrayList;
                // The skill list is stored under the character sequence in CharacterSkillManager.
                SingletonBase<CharacterSkillManager>.Instance.SetSkillList(characterSeq, skillInfo);
            }
        }
    }

    // 보상 정보
    public void ParseTempRewardData(Dictionary<string, object> receivedData)
    {
        // Only receive.damage is used; it replaces _TempReward whenever the key is present.
        if (receivedData == null)
            return;

        if (receivedData.ContainsKey("receive"))
        {
            Dictionary<string, object> rewardInfo = receivedData["receive"] as Dictionary<string, object>;

            if (rewardInfo != null &&
                rewardInfo.ContainsKey("damage"))
            {
                _RaidInfo._TempReward = ParseRaidReward(rewardInfo["damage"] as System.Collections.ArrayList);
            }
        }
    }

    // 보상 정보들
    public void ParseRoundRewardData(Dictionary<string, object> receivedData)
    {
        // Each of the four reward categories is replaced only when its key is present. Absent keys
        // keep earlier values until ClearRaidReward(0) nulls them.
        if (receivedData == null)
            return;

        if (receivedData.ContainsKey("receive"))
        {
            Dictionary<string, object> rewardInfo = receivedData["receive"] as Dictionary<string, object>;

            if (rewardInfo != null)
            {
                // 데미지
                if (rewardInfo.ContainsKey("damage"))
                {
                    _RaidInfo._RoundDamageReward = ParseRaidReward(rewardInfo["damage"] as System.Collections.ArrayList);
                }

                // 랭킹
                if (rewardInfo.ContainsKey("rank"))
                {
                    _RaidInfo._RoundRankReward = ParseRaidReward(rewardInfo["rank"] as System.Collections.ArrayList);
                }

                // 클리어 보상 (데미지)
                if (rewardInfo.ContainsKey("clear_damage"))
                {
                    _RaidInfo._RoundClearDamageReward = ParseRaidReward(rewardInfo["clear_damage"] as System.Collections.ArrayList);
                }

                // 클리어 보상 (랭킹)
                if (rewardInfo.ContainsKey("clear_rank"))
                {
                    _RaidInfo._RoundClearRankReward = ParseRaidReward(rewardInfo["clear_rank"] as System.Collections.ArrayList);
                }
            }
        }

        if (receivedData.ContainsKey("inven"))
        {
            // The inven block is forwarded to ItemManager as an item update.
            SingletonBase<ItemManager>.Instance.ParseUpdateItemData(receivedData["inven"] as Dictionary<string, object>);
        }

        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.raid))
        {
            Dictionary<string, object> raidInfo = receivedData[Constants.Networks.ProtocolKey.raid] as Dictionary<string, object>;

            if (raidInfo != null)
            {
                if (raidInfo.ContainsKey("raid_code"))
                {
                    _RaidInfo._RewardRaidCode = Convert.ToInt32(raidInfo["raid_code"]);
                }

                if (raidInfo.ContainsKey("status"))
                {
                    _RaidInfo._RewardRaidStatus = Convert.ToInt32(raidInfo["status"]);
                }

                if (raidInfo.ContainsKey("raid_start"))
                {
                    //2014-02-11 15:18:46
                    DateTime time;
                    // CultureInfo("") is the invariant culture. ConvertTimeToUtc treats the parsed
                    // time, which has no kind, as local time. A parse failure leaves
                    // _RewardRaidStartTime unchanged.
                    if (DateTime.TryParse(raidInfo["raid_start"].ToString(), new CultureInfo(""), System.Globalization.DateTimeStyles.None, out time) == true)
                    {
                        _RaidInfo._RewardRaidStartTime = TimeZoneInfo.ConvertTimeToUtc(time);
                    }
                }
            }
        }
    }

    // 보상 정보 파싱
    public RaidInfo.RaidRewardInfo ParseRaidReward(System.Collections.ArrayList arrayList)
    {
        // Returns an empty info object, never null, when the list is null. Entries that are not
        // dictionaries are skipped.
        RaidInfo.RaidRewardInfo rl = new RaidInfo.RaidRewardInfo();

        if (arrayList != null)
        {
            int min = arrayList.Count;
            for (int j = 0; j < min; j++)
            {
                Dictionary<string, object> packet = arrayList[j] as Dictionary<string, object>;
                if (packet == null)
                {
                    continue;
                }

                RaidInfo.RaidRewardInfo.RewardItem item = new RaidInfo.RaidRewardInfo.RewardItem();
                item._RankCode = Convert.ToInt32(packet["code"]);
                item._ItemCode = Convert.ToInt32(packet["item_code"]);
                item._ItemCount = Convert.ToInt32(packet["item_count"]);
                rl._RewardItemList.Add(item);
            }
        }
        return rl;
    }

    // 참여 유저 수 수집
    public void SetParticipant(int participant, bool isSeason = false)
    {
        // isSeason selects _SeasonRankInfo; otherwise the value goes to the round info in
        // _RankInfo.
        if (isSeason)
            _RaidInfo._SeasonRankInfo._AllRanker = participant;
        else
            _RaidInfo._RankInfo._AllRanker = participant;
    }
    public void SetRoundPoint(string roundPoint, bool isSeason = false)  // point가 아닌 round 에서 갖고 오는 ingame state 에 따른 라운드수
    {
        if (isSeason)
            _RaidInfo._SeasonRankInfo.SetRoundPoint(roundPoint);
        else
            _RaidInfo._RankInfo.SetRoundPoint(roundPoint);
    }

    public void SetPoint(string point, bool isSeason = false)
    {
        if (isSeason)
            _RaidInfo._SeasonRankInfo.SetPoint(point);
        else
            _RaidInfo._RankInfo.SetPoint(point);
    }

    public void SetRank(int rank, bool isSeason = false)
    {
        if (isSeason)
            _RaidInfo._SeasonRankInfo._Rank = rank;
        else
            _RaidInfo._RankInfo._Rank = rank;
    }

    public void SetRate(int rate, bool isSeason = false)
    {
        if (isSeason)
            _RaidInfo._SeasonRankInfo._Rate = rate;
        else
            _RaidInfo._RankInfo._Rate = rate;
    }

    public void SetSeasonPlay(int seasonPlay)
    {
    }

    public void SetEnter(int enter)
    {
        _Enter = enter;
    }

    public void SetRemainDay(int remainDay)
    {
        _RaidInfo._RemainDay = remainDay;
    }

    // 데이터 파싱
    public void ParseData(Dictionary<string, object> data)
    {
        if (data == null)
        {
            return;
        }

        // 레이드 정보
        if (data.ContainsKey("daily"))
        {
            // The daily block is parsed first, so _RaidInfo's codes, status and times are current
            // before the rank and reward keys below.
            ParseRaidData(data["daily"] as Dictionary<string, object>);
        }

        // 랭킹
        if (data.ContainsKey("lists"))
        {
            ParseRankListData(data["lists"] as Dictionary<string, object>);
        }

        // 참여 유저
        if (data.ContainsKey("participant"))
        {
            // Top-level participant, point, rank and rate go to the season info (isSeason true);
            // the round_ keys go to _RankInfo.
            SetParticipant(Convert.ToInt32(data["participant"]), true);
        }

        // 포인트
        if (data.ContainsKey("point"))
        {
            SetPoint(data["point"].ToString(), true);
        }

        // 순위
        if (data.ContainsKey("rank"))
        {
            SetRank(Convert.ToInt32(data["rank"]), true);
        }

        // 순위 퍼센트
        if (data.ContainsKey("rate"))
        {
            SetRate(Convert.ToInt32(data["rate"]), true);
        }

        // 연맹 참여 유저
        if (data.ContainsKey("round_participant"))
        {
            SetParticipant(Convert.ToInt32(data["round_participant"]), false);
        }
        // 연맹 포인트
        if (data.ContainsKey("round_point"))
        {
            SetRoundPoint(data["round_point"].ToString(), false);
        }
        // 연맹 순위
        if (data.ContainsKey("round_rank"))
        {
            SetRank(Convert.ToInt32(data["round_rank"]), false);
        }
        // 연맹 순위 퍼센트
        if (data.ContainsKey("round_rate"))
        {
            SetRate(Convert.ToInt32(data["round_rate"]), false);
        }

        // 연맹 남은 시간
        if (data.ContainsKey("current_season"))
        {
            Dictionary<string, object> curseasondata = data["current_season"] as Dictionary<string, object>;
            if (curseasondata != null)
            {
                if (curseasondata.ContainsKey("remain"))
                {
                    SetRemainDay(Convert.ToInt32(curseasondata["remain"]));
                }
            }
        }

        //보상 체크 타입 때문에 보상체크 이전에 파싱 해줘야함.
        // 선행 오픈 체크
        if (data.ContainsKey("before_raid"))
        {
            Dictionary<string, object> raidInfo = data["before_raid"] as Dictionary<string, object>;
            if (raidInfo != null)
            {
                if (raidInfo.ContainsKey("raid_start"))
                {
                    DateTime time;
                    // Parsed with the current culture, unlike the invariant parse in
                    // ParseRoundRewardData. A parse failure clears _BeforeRaid.
                    if (DateTime.TryParse(raidInfo["raid_start"].ToString(), out time) == true)
                    {
                        _BeforeRaidOpenTime = TimeZoneInfo.ConvertTimeToUtc(time);
                        _BeforeRaid = true;
                    }
                    else
                        _BeforeRaid = false;

                }
            }
        }

        // 지난 시즌 보상
        if (data.ContainsKey("last_season"))
        {
            Dictionary<string, object> lastSeasonReward = data["last_season"] as Dictionary<string, object>;
            if (lastSeasonReward != null && lastSeasonReward.Count > 0)
            {
                // A non-empty last_season block marks the season reward as pending and confirmed;
                // CheckRaidReward later consumes _IsLastSeasonReward.
                _RaidInfo._IsLastSeasonReward = true;
                _RaidInfo._isRewardConfirm = true;

                // 지난 시즌 랭킹 리스트
                _RaidInfo._LastSeasonRankerList = ParseRankerList(lastSeasonReward["ranker"] as System.Collections.ArrayList);

                if (lastSeasonReward.ContainsKey("participant"))
                    _RaidInfo._LastSeasonRankInfo._AllRanker = Convert.ToInt32(lastSeasonReward["participant"]);
                if (lastSeasonReward.ContainsKey("rank"))
                    _RaidInfo._LastSeasonRankInfo._Rank = Convert.ToInt32(lastSeasonReward["rank"]);
                if (lastSeasonReward.ContainsKey("point"))
                    _RaidInfo._LastSeasonRankInfo.SetPoint(lastSeasonReward["point"].ToString());
                if (lastSeasonReward.ContainsKey("rate"))
                    _RaidInfo._LastSeasonRankInfo._Rate = Convert.ToInt32(lastSeasonReward["rate"]);

                if (lastSeasonReward.ContainsKey("reward"))
                {
                    Dictionary<string, object> rewardDic = lastSeasonReward["reward"] as Dictionary<string, object>;
                    if (rewardDic != null && rewardDic.Count > 0)
                    {
                        if (rewardDic.ContainsKey("cash")) // 연금석 보상 있으면
                        {
                            System.Collections.ArrayList cashData = rewardDic["cash"] as System.Collections.ArrayList;
                            // The cash reward must be a list of exactly one dictionary. Any other
                            // shape returns from ParseData here, so the keys after this point are
                            // not read in this call.
                            if (cashData == null || cashData.Count != 1)
                                return;

                            Dictionary<string, object> tmpCashData = cashData[0] as Dictionary<string, object>;
                            if (tmpCashData == null)
                                return;

                            if (tmpCashData.ContainsKey("count"))
                            {
                                _RaidInfo._LastSeasonReward.SetMoney(Convert.ToInt32(tmpCashData["count"]), 0, 0, 0);
                            }
                        }

                        if (rewardDic.ContainsKey("item")) // 아이템 보상 있으면
                        {
                            System.Collections.ArrayList itemData = rewardDic["item"] as System.Collections.ArrayList;
                            if (itemData == null)
                                return;

                            // Each item entry that is a dictionary is added with its code and
                            // count, and a missing key counts as 0.
                            itemData.ExForeach(item =>
                            {
                                Dictionary<string, object> tmpItem = item as Dictionary<string, object>;
                                if (tmpItem == null)
                                    return;

                                int code = 0;
                                int count = 0;

                                if (tmpItem.ContainsKey("code"))
                                    code = Convert.ToInt32(tmpItem["code"]);

                                if (tmpItem.ContainsKey("count"))
                                    count = Convert.ToInt32(tmpItem["count"]);

                                _RaidInfo._LastSeasonReward.AddItem(code, count);
                            });
                        }
                    }
                }
            }
        }

        if (data.ContainsKey("season_play"))
        {
            SetSeasonPlay(Convert.ToInt32(data["season_play"]));
        }

        // 참여가능여부
        if (data.ContainsKey("enter"))
        {
            SetEnter(Convert.ToInt32(data["enter"]));
        }

        // 이전 라운드 결과
        if (data.ContainsKey("round_reward"))
        {
            ParseRoundRewardData(data["round_reward"] as Dictionary<string, object>);
        }

        if (data.ContainsKey("IngameState"))
        {
            int ingameState = Convert.ToInt32(data["IngameState"]);
            SetInGameState(ingameState);
        }

        // Both village UI containers are refreshed after all keys have been applied.
        SingletonGameObjectBase<global::UIControlManager>.Instance.RefreshUIContainer(UIVillageMenu.GetDefaultName());
        SingletonGameObjectBase<global::UIControlManager>.Instance.RefreshUIContainer(UIBossRaid.GetDefaultName());
    }

    // 레이드 정보 파싱
    public void ParseRaidData(Dictionary<string, object> receivedData)
    {
        if (receivedData == null)
        {
            return;
        }

        if (receivedData.ContainsKey("raid_code"))
        {
            // The raid code also sets the monster code and monster level from its table row, so
            // those two fields always match the last raid code received.
            _RaidInfo._RaidCode = Convert.ToInt32(receivedData["raid_code"]);
            _RaidInfo._MonsterCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_RaidInfo._RaidCode, "monster_code");
            _RaidInfo._MonsterLevel = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_RaidInfo._RaidCode, "monster_level");
        }

        if (receivedData.ContainsKey("status"))
        {
            _RaidInfo._Status = Convert.ToInt32(receivedData["status"]);
        }

        if (receivedData.ContainsKey("idx"))
        {
            _RaidInfo._MonsterSeq = Convert.ToInt32(receivedData["idx"]);
        }

        if (receivedData.ContainsKey("rate"))
        {
            // Stored as a percentage; RefreshHp scales it by 0.01, so a rate of 37.5 draws the bar
            // at 0.375.
            _RaidInfo._HpPercent = Convert.ToDouble(receivedData["rate"]);
        }

        if (receivedData.ContainsKey("packet_time"))
        {
            _RaidInfo._PacketTime = Convert.ToInt32(receivedData["packet_time"]);
        }

        if (receivedData.ContainsKey("revival"))
        {
            _RaidInfo._Revival = Convert.ToInt32(receivedData["revival"]);
        }

        if (receivedData.ContainsKey("revival_limit"))
        {
            _RaidInfo._RevivalLimit = Convert.ToInt32(receivedData["revival_limit"]);
        }

        if (receivedData.ContainsKey("settlement_time"))
        {
            Dictionary<string, object> time = receivedData["settlement_time"] as Dictionary<string, object>;
            // Settlement start and end are stored in local time.
            _RaidInfo._SettlementStartTime = GameUtil.ServerTimeStamp2LocalDateTime(Convert.ToInt64(time["start"]));
            _RaidInfo._SettlementEndTime = GameUtil.ServerTimeStamp2LocalDateTime(Convert.ToInt64(time["end"]));
        }

        if (receivedData.ContainsKey("available_time"))
        {
            Dictionary<string, object> time = receivedData["available_time"] as Dictionary<string, object>;

            // 레이드 배너에 표시될 시간 값 셋팅
            _RaidInfo._availableStartTime = GameUtil.ServerTimeStamp2LocalDateTime(Convert.ToInt64(time["start"]));
            _RaidInfo._availableEndTime = GameUtil.ServerTimeStamp2LocalDateTime(Convert.ToInt64(time["end"]));

            // 실제 게임 플레이 시간값 셋팅
            _RaidInfo._OpenTime = GameUtil.ServerTimeStamp2UTCDateTime(Convert.ToInt64(time["start"]));
            _RaidInfo._CloseTime = GameUtil.ServerTimeStamp2UTCDateTime(Convert.ToInt64(time["end"]));

            // _StartTime and _EndTime are seconds from now to open and close. If the raid opened
            // 10 minutes ago and closes in an hour, they are −600 and 3600. _RecordTime, stamped
            // on every call below, pairs with _EndTime to form the combat deadline.
            DateTime nowTime = DateTime.UtcNow;

            _RaidInfo._StartTime = (long)(_RaidInfo._OpenTime - nowTime).TotalSeconds;
            _RaidInfo._EndTime = (long)(_RaidInfo._CloseTime - nowTime).TotalSeconds;
        }

        if (receivedData.ContainsKey("enter"))
        {
            SetEnter(Convert.ToInt32(receivedData["enter"]));
        }

        // clientreceive 시간
        _RaidInfo._RecordTime = Time.realtimeSinceStartup;

        //보상...
        if (receivedData.ContainsKey("reward_state"))
        {
            // reward_state is converted to bool, so any non-zero value marks the reward as
            // confirmed.
            _RaidInfo._isRewardConfirm = Convert.ToBoolean(receivedData["reward_state"]);
        }

        SingletonGameObjectBase<global::UIControlManager>.Instance.RefreshUIContainer(UIVillageMenu.GetDefaultName());
    }

    // 레이드 랭킹 리스트 파싱
    public void ParseRankListData(Dictionary<string, object> receivedData)
    {
        // The dictionary is cleared first and each list is added at most once; an absent key
        // leaves no entry for that rank state.
        _RaidInfo._RaidRankerDic.Clear();

        if (receivedData.ContainsKey("total"))
        {
            _RaidInfo._RaidRankerDic.Add(RaidInfo.RankState.Season, ParseRankerList(receivedData["total"] as System.Collections.ArrayList));
        }

        if (receivedData.ContainsKey("friend"))
        {
            _RaidInfo._RaidRankerDic.Add(RaidInfo.RankState.Friend, ParseRankerList(receivedData["friend"] as System.Collections.ArrayList));
        }

        if (receivedData.ContainsKey("round"))
        {
            _RaidInfo._RaidRankerDic.Add(RaidInfo.RankState.League, ParseRankerList(receivedData["round"] as System.Collections.ArrayList));
        }
    }

    // 랭커 리스트 파싱
    List<RaidRankerInfo> ParseRankerList(System.Collections.ArrayList arrayList)
    {
        // Entries that are not dictionaries are skipped. A positive vip_code is turned into
        // vip_value through the DataTable, and level and paragon codes are converted to plain
        // levels.
        List<RaidRankerInfo> rankerList = new List<RaidRankerInfo>();

        if (arrayList != null)
        {
            int min = arrayList.Count;
            for (int i = 0; i < min; i++)
            {
                Dictionary<string, object > rankerPacket = arrayList[i] as Dictionary<string, object>;
                if (rankerPacket == null)
                {
                    continue;
                }

                int userSeq = Convert.ToInt32(rankerPacket[Constants.Networks.ProtocolKey.UserSeq]);
                int charSeq = Convert.ToInt32(rankerPacket[Constants.Networks.ProtocolKey.CharacterSeq]);

                int charCode = Convert.ToInt32(rankerPacket["character_code"]);

                string charName = rankerPacket["character_name"].ToString();

                int levelCode = Convert.ToInt32(rankerPacket["character_level_code"]);
                int paragonCode = Convert.ToInt32(rankerPacket["character_paragon_code"]);
                int intVip = Convert.ToInt32(rankerPacket["vip_code"]); // 해당 캐릭터 vip code

                int vip = 0;
                if (intVip > 0)
                    vip = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(intVip, "vip_value");
                else
                    vip = 0;

                string point = rankerPacket["point"].ToString();

                int rank = Convert.ToInt32(rankerPacket["rank"]);

                int gs = Convert.ToInt32(rankerPacket["character_gs"]);

                RaidRankerInfo rankerInfo = new RaidRankerInfo(userSeq, charSeq, charCode, charName,
                    GameUtil.Level.GetLevel(levelCode), GameUtil.Level.GetLevel(paragonCode),
                    vip, point, rank, gs);
                rankerList.Add(rankerInfo);
            }
        }

        return rankerList;
    }

    // 레이드 보상 확인
    public void CheckRaidReward()
    {
        // The flag is cleared before the nested call, so that call skips this branch and can open
        // the round reward window if round rewards exist; the season reward window is then
        // created.
        if (_RaidInfo._IsLastSeasonReward)
        {
            _RaidInfo._IsLastSeasonReward = false;
            CheckRaidReward();

            var seasonReward = UILastSeasonReward.Create(UILastSeasonReward.RewardType.Normal);
            seasonReward.SetRaidMyInfo(_RaidInfo._LastSeasonRankInfo._Rank, _RaidInfo._LastSeasonRankInfo._Point, _RaidInfo._LastSeasonRankInfo._PointUnit);
            seasonReward.SetRaidReward(_RaidInfo._LastSeasonReward);
            seasonReward.SetRaidRanker(_RaidInfo._LastSeasonRankerList);
        }
        else if (_RaidInfo._RoundDamageReward != null || _RaidInfo._RoundRankReward != null)
        {
            UIRaidSuccessReward.Create();
        }
    }

    // 보상 정보 삭제
    public void ClearRaidReward(int rewardType)
    {
        // 0 이면 모두 삭제
        switch (rewardType)
        {
            // Only type 0 is handled, nulling all four round reward sets; any other value changes
            // nothing.
            case 0:
                {
                    _RaidInfo._RoundClearDamageReward = null;
                    _RaidInfo._RoundClearRankReward = null;
                    _RaidInfo._RoundDamageReward = null;
                    _RaidInfo._RoundRankReward = null;
                }
                break;
        }
    }

    // 레이드의 데미지 보상 코드 가져오기
    public List<int> GetDamageRankCodeListFromRaidCode(int raidCode)
    {
        List<int> result = new List<int>();

        // Scans every code in the boss raid reward category and keeps those whose reward_type is 2
        // and whose raid_code matches. An empty list is returned when nothing matches or the
        // category has no codes.
        List<int> list = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.ModeBossRaidReward));

        if (list != null)
        {
            int count = list.Count;
            for (int i = 0; i < count; i++)
            {
                int type = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(list[i], "reward_type");
                int code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(list[i], "raid_code");

                if (type == 2 && raidCode == code)
                {
                    result.Add(list[i]);
                }
            }
        }

        return result;
    }
}
