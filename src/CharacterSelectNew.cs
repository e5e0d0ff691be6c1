using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using OBTARIX;
using Constants;
using Proud;

public class CharacterSelectNew : MonoBehaviour
{
	#region Variables

	private const int _MaxCharacterSlotCount = 5;

	/// <summary>
	/// 메인 카메라
	/// </summary>
    private Transform _mainCameraTransform = null;

    /// <summary>
    /// 씬에 있는 원본 카메라 위치
    /// </summary>
    private Vector3 _originalCameraPosition;

    /// <summary>
    /// 씬에 있는 원본 카메라 회전값
    /// </summary>
    private Vector3 _originalCameraAngles;

    /// <summary>
    /// 케릭터 선택시 이동할 카메라 거리 보정값
    /// </summary>
    private Vector3 _selectModeCameraOffset = new Vector3(-0.002f, 0.000f, 0.000f);
			   
    /// <summary>
    /// 케릭터 선택시 이동할 카메라 각도 보정값
    /// </summary>
    private Vector3 _selectModeCameraAngle = new Vector3(0.000f, 0.000f, 0.000f);

    /// <summary>
    /// 회전을 위한 루트 트랜스폼(이 겜오브젝트를 로딩하여 플레이어들의 부모로 삼고 회전한다)
    /// </summary>
	private Transform _selectorRoot;

    /// <summary>
    /// 플레이어 슬롯들 뒤에 생성되는 이펙트가 선택됨에 따라 이동된다.
    /// </summary>
    private Transform[] _slotEffects;

	/// <summary>
	/// 플레이어들을 담을 트랜스폼 배열
	/// </summary>
	private Transform[] _playerSlots;

    /// <summary>
    /// 생성완료뒤 선택되어지도록 하는 후처리작업을 위한 Step 수단 변수
    /// Update에서 정해진 회수대로 처리 - 
    ///    0 - 대기상태
    ///    1 - 선택모드 설정
    ///    2 - ~ 9 - 생성완료 후 대기
    ///    10 - Complete 이펙트 생성
    ///    11 - ~ 12 - 이펙트 시간 guard
    ///    13 - Select 애니메이션 실행
    /// </summary>
    private int _commandNum = 0;

    /// <summary>
    /// Hero하위 뼈대 보유하지 않은 프리뷰 모델 배열
    /// </summary>
    private HeroActorPreviewModel[] _previewModels;

    /// <summary>
    /// 현재 선택된 슬롯의 번호 - 각 슬롯은 인덱스 번호로 정해짐(0 ~ 4)
    /// </summary>
	private int _currentIndex = 0;

    /// <summary>
    /// 이전에 선택된 슬롯의 번호
    /// </summary>
    private int _prevIndex = 0;

    /// <summary>
    /// 케릭터 선택 모드인지 아닌지 - 케릭터 선택모드에서는 카메라가 달라짐
    /// </summary>
    private bool _isSelectMode = false;

    /// <summary>
    /// 각 직업별 기본 장비 하나씩 초기화
    /// </summary>
    private int[] _defaultEquipCodes = new int[5];

	private Vector3 _originalArcherScale;
	
	/// <summary>
	/// 회전각(역방향)
	/// </summary>
    private static float _rotateAngle = 72;

    /// <summary>
    /// 회전 애니메이션 재생시간
    /// </summary>
    private static readonly float _rotateDuration = 340 * 0.001f;

    /// <summary>
    /// 회전 애니메이션 보정값
    /// </summary>
    private static readonly float _durationFactor = 350 * 0.001f;

    /// <summary>
    /// 회전 애니메이션 Ease(HOTween 참조)
    /// </summary>
    private static readonly EaseType _rotateEaseType = EaseType.EaseOutCirc;

    #endregion Variables

    #region Initializes

    /// <summary>
    /// Scans every child transform by name: PlayerRoot_N fills slot N-1, SelectorRoot is the
    /// turning stand, and the named scenery pieces get endless yoyo drifts.
    /// </summary>
    private void Awake()
    {
        _commandNum = 0;
        _currentIndex = 0;
        _isSelectMode = false;
        _defaultEquipCodes = new int[ 5 ];

		_selectorRoot = null;
		_playerSlots = new Transform[ 5 ];
        _slotEffects = new Transform[ 5 ];

		// 하위 트랜스폼 배열 알아오기
		Transform[] childTransforms = this.transform.GetComponentsInChildren<Transform>();
        for ( int i = 0 ; i < childTransforms.Length ; ++i )
        {
			// 플레이어 루트 알아오기
			string objectName = childTransforms[i].name;
			if( objectName.Contains( "PlayerRoot_" ) == true )
			{
				// The name suffix must be a number, because Convert.ToInt32 throws on anything
				// else; PlayerRoot_1 to PlayerRoot_5 map to slots 0 to 4 and other numbers are
				// ignored.
				int playerIndex = Convert.ToInt32( objectName.Replace( "PlayerRoot_", string.Empty ) ) - 1;
                if ( -1 < playerIndex && playerIndex < _playerSlots.Length )
                {
					_playerSlots[ playerIndex ] = childTransforms[ i ];
					if( _playerSlots[ playerIndex ] != null )
					{
                        // Each slot's EffectRoot is moved up to the slot's parent so it stays put
                        // when the slot transform is swapped out in SetCharacters.
                        _slotEffects[ playerIndex ] = _playerSlots[ playerIndex ].FindChild( "EffectRoot" );
                        _slotEffects[ playerIndex ].transform.parent = _playerSlots[ playerIndex ].transform.parent;
					}
                }
			}
			else if( objectName.Contains("SelectorRoot") == true )
			{
				_selectorRoot = childTransforms[ i ];
			}
			else if( objectName.Contains("characterSelection_fix") == true )
			{
				HOTween.To( childTransforms[ i ], 23.0f, new TweenParms().Prop("localPosition", new PlugVector3Y( 0.02f, true ) ).Ease( EaseType.Linear ).Loops(-1, LoopType.Yoyo) );
			}
			else if( objectName.Contains("background_cloud_s02_movement_1") == true )
			{
				HOTween.To( childTransforms[ i ], 12.0f, new TweenParms().Prop("localPosition", new PlugVector3X( 0.01f, true ) ).Ease( EaseType.Linear ).Loops(-1, LoopType.Yoyo) );
			}
			else if( objectName.Contains("background_cloud_s02_movement_2") == true )
			{
				HOTween.To( childTransforms[ i ], 7.0f, new TweenParms().Prop("localPosition", new PlugVector3X( -0.01f, true ) ).Ease( EaseType.Linear ).Loops(-1, LoopType.Yoyo) );
			}
        }
    }
    #endregion Initializes

    #region MonoBehaviour methods

    private void Start()
    {
		_mainCameraTransform = this.transform.FindChild( "Main Camera" );
		if( _mainCameraTransform != null )
        {
			_originalCameraPosition = _mainCameraTransform.transform.localPosition;
			_originalCameraAngles = _mainCameraTransform.transform.localEulerAngles;
        }

        SingletonGameObjectBase<CharacterSelector>.Instance.SetController(this);

        // 1. LobbyCharacterManager.LobbyCharacterList로 캐릭터 슬롯 세팅
        _commandNum = 1;
    }

    /// <summary>
    /// Post-creation sequence driven one frame per value: 1 sets the mode once, 2 to 9 wait eight
    /// frames so the new model can finish, 10 spawns the effect, 11 and 12 wait two more frames, 13
    /// plays the select animation and returns to idle at 0.
    /// </summary>
    private void Update()
    {
        switch( _commandNum )
        {
            // Value 1 is set by Start so the mode is chosen a frame later, after the singleton
            // controller link is in place; any stored hero means select mode, none means create
            // mode.
            case 1:
                {
					// 생성된 캐릭터가 있으면 선택모드로 변경
                    SetSelectMode( ( SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterCount() > 0 ) );

                    _commandNum = 0;
                    break;
                }

            case 2:
                _commandNum = 3;
                break;

            case 3:
                _commandNum = 4;
                break;

            case 4:
                _commandNum = 5;
                break;

            case 5:
                _commandNum = 6;
                break;

            case 6:
                _commandNum = 7;
                break;

            case 7:
                _commandNum = 8;
                break;

            case 8:
                _commandNum = 9;
                break;

            case 9:
                _commandNum = 10;
                break;

            case 10:
                CreateCompleteEffect();
                _commandNum = 11;
                break;

            case 11:
                _commandNum = 12;
                break;

            case 12:
                _commandNum = 13;
                break;

            case 13:
                CreateCompleteAnimation();
                _commandNum = 0;	// 모든 생성완료 처리작업 완료
                break;
        }
    }
    #endregion MonoBehaviour methods

    #region Public Methods

    /// <summary>
    /// Resets the selection to slot 0, sets the camera for the mode, rebuilds the models, snaps the
    /// stand back to zero yaw and opens or switches the selection UI.
    /// </summary>
    public void SetSelectMode( bool isSelectMode )
    {
        _currentIndex = 0;
        _prevIndex = 0;

        _isSelectMode = isSelectMode;
        if ( _isSelectMode == true )
        {
			// Select mode offsets the camera from the pose recorded in Start; Start must have
			// found "Main Camera" or this throws.
			_mainCameraTransform.transform.localPosition = _originalCameraPosition + _selectModeCameraOffset;
			_mainCameraTransform.transform.localEulerAngles = _originalCameraAngles + _selectModeCameraAngle;

            // 캐릭터 생성완료후 캐릭터 로드 (캐릭터 선택 씬 스타트)
            LoadPlayerCharacters();
        }
        else
        {
			_mainCameraTransform.transform.localPosition = _originalCameraPosition;
			_mainCameraTransform.transform.localEulerAngles = _originalCameraAngles;

            // 캐릭터 생성시에는 생성 가능한 캐릭터만 로드 (캐릭터 생성 씬시작)
            LoadCreatableCharacters();
        }

        // 씬시작되면 케릭터 선택 애니메이션 실행 - 가운데 케릭터 선택 이펙트(효과) 및 애니메이션 시작
        HOTween.Kill( _selectorRoot );
        // Slot 0 sits at yaw 0, matching _currentIndex reset above.
        _selectorRoot.localEulerAngles = new Vector3( 0.0f, 0.0f, 0.0f );

        // 선택 모드별 배경 및 포어그라운드 설정
        for ( int i = 0 ; i < _previewModels.Length ; ++i )
        {
            if ( _previewModels[ i ] != null )
            {
                if ( _currentIndex == i )
                {
                    _previewModels[ i ].SetActorLayer( "Default" );
                }
                else
                {
                    _previewModels[ i ].SetActorLayer( "Background" );
                }
            }
        }

        // 캐릭터 생성/선택 UI로 이동 & 전환
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICharacterSelect.GetDefaultName()))
        {
            UICharacterSelect.ChangeType(_isSelectMode ? UICharacterSelect.SelectType.Select : UICharacterSelect.SelectType.Create);
        }
        else
        {
            UICharacterSelect.Create(_isSelectMode ? UICharacterSelect.SelectType.Select : UICharacterSelect.SelectType.Create);
        }
    }

	/// <summary>
	/// 캐릭터 생성완료 후 어떤 캐릭터를 선택할 것인지 설정하기 때문에 이 함수를 먼저 호출해 현재 인덱스를 가장 최근에 생성된 캐릭터 인덱스로 이동시킨다
	/// 이후 Update의 커맨드번호에 따른 처리를 수행(CreateCompleteEffect, CreateCompleteAnimation)
	/// </summary>
	/// <param name="characterSequence"></param>
	public void CreateComplete( int characterSequence )
	{
        // 방금 생성된 캐릭터 번호를 구해 _currentIndex를 아래 함수로 이동시킴
        int characterIndex = SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterIndex(characterSequence);
        // The lobby index is wrapped to the five slots; the stand is then snapped, without a
        // tween, to that slot's angle, for example index 2 gives 144 degrees.
        _currentIndex = characterIndex % _playerSlots.Length;

		// 씬시작되면 케릭터 선택 애니메이션 실행 - 가운데 케릭터 선택 이펙트(효과) 및 애니메이션 시작
		HOTween.Kill( _selectorRoot );
        _selectorRoot.localEulerAngles = new Vector3( 0.0f, _currentIndex * _rotateAngle, 0.0f );

		//프리뷰 셋팅
        _previewModels[_currentIndex].SetActorLayer("Default");

        // 선택되도록 후처리 함수 호출 그리고 회전
        UICharacterSelect.SelectSlot(characterIndex);

        // Starts the Update countdown that leads to CreateCompleteEffect and
        // CreateCompleteAnimation.
        _commandNum = 2;
	}

    public void CreateCompleteAnimation()
    {
        if (_playerSlots != null && _currentIndex < _playerSlots.Length &&
            _previewModels[_currentIndex] != null && _previewModels[_currentIndex]._AnimationController != null)
        {
            SelectAnimation(_currentIndex, null);
        }
    }

    public void CreateCompleteEffect()
    {
        int pathKey = 550109;
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddPlayerAsset(pathKey);
        SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(pathKey, () =>
        {
            // Runs once the bundle loads; the effect is placed just below the hero's Bip001 bone
            // and follows it through TraceObject with the same offset.
            Transform bip = GameUtil.FindTransformByName(_playerSlots[_currentIndex], "Bip001");
            if (bip != null)
            {
                const float TERM = -0.005f;
                SimpleParticle particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(pathKey, "AssetBundleCacheAutoDelete", bip.position + new Vector3(0f, TERM, 0f), Quaternion.identity, null, null);
                particle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;

                TraceObject trace = particle._RootObject.GetComponent<TraceObject>();

                if (trace == null)
                {
                    trace = particle._RootObject.AddComponent<TraceObject>();
                }

                if (trace != null)
                {
                    trace.SetOffset(bip, particle.transform.position - bip.position);
                }
            }
        });
    }

    #endregion Public Methods

    #region Private Methods

	/// <summary>
	/// 생성 가능한 캐릭터가 아닌 실제 생성된 캐릭터 로드(최대 생성 가능 케릭터: 5개)
	/// </summary>
	private void LoadPlayerCharacters()
    {
        SetCharacters(SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterList(), SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel);
    }

    private void LoadCreatableCharacters()
    {
		//DataTableID 30은 직업테이블
        List<int> heroClassIdList = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(30);

        string[] itemKeys = {"item1_code",
							 "item2_code",
							 "item3_code",
							 "item4_code",
							 "item5_code",
							 "item6_code",
							 "item7_code",
							 "item8_code",
							 "item9_code",
							 "item10_code"};

        List<LobbyCharacterInfo> characters = new List<LobbyCharacterInfo>();
        // Sized by the class count while reading; replaced below by one entry per shown slot.
        _defaultEquipCodes = new int[heroClassIdList.Count];
        List<int> slotEquipCodes = new List<int>();
        for (int i = 0; i < heroClassIdList.Count; i++)
        {
			//30_class_info. start_item_group_code : 초기 장비세트분류(장비세트 js에서 찾기위해)
            _defaultEquipCodes[i] = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(heroClassIdList[i], "start_item_group_code");

            // With a zero start set the class is skipped and gets no slot.
            if (_defaultEquipCodes[i] > 0)
            {
                bool makeAble = Convert.ToBoolean(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(heroClassIdList[i], "make_able"));

                if (makeAble == false)
                {
                    continue;
                }

                List<int> equipItemList = new List<int>();

                // 소유/미소유 여부에 관계없이 착용하지 않은 장비 기본으로 표현
                for (int j = 0; j < itemKeys.Length; j++)
                {
                    int itemCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_defaultEquipCodes[i], itemKeys[j]);
                    if (itemCode > 0)
                    {
                        equipItemList.Add(itemCode);
                    }
                }

                if (equipItemList.Count > 0)
                {
                    int[] level = new int[2];
                    for (int j = 0; j < level.Length; j++)
                    {
                        level[j] = 0;
                    }
                    level[0] = 1;       // 초기 레벨은 1

                    // Sequence 0 marks a hero that does not exist yet; the class code doubles as
                    // its name.
                    characters.Add(new LobbyCharacterInfo(0, heroClassIdList[i], heroClassIdList[i].ToString(), level, equipItemList));
                    slotEquipCodes.Add(_defaultEquipCodes[i]);
                }
            }
        }

        _defaultEquipCodes = slotEquipCodes.ToArray();

        // VIP level 0 is passed because these heroes belong to no account.
        SetCharacters(characters, 0);
    }

    /// <summary>
    /// 씬 시작시 선택할 케릭터 모델들 세팅
    /// </summary>
    /// <param name="characters"></param>
    /// <param name="vip"></param>
    private void SetCharacters(List<LobbyCharacterInfo> characters, int vip)
    {
        if (_playerSlots != null && _playerSlots.Length > 0)
        {
			// 케릭터 뼈대를 갖지 않은 게임오브젝트로 대체 - 외형만 출력되도록 선처리
			for( int i = 0 ; i < _playerSlots.Length ; ++i )
			{
				GameObject rootObj = _playerSlots[ i ].gameObject;
				GameObject pooledObj = new GameObject( _playerSlots[ i ].gameObject.name );
				
				// 프리뷰모델의 인스턴스 생성은 메쉬와 텍스쳐를 파츠별로 갖고 있으므로 사방으로 선처리하고 출력가능
				pooledObj.AddComponent<HeroActorPreviewModel>();

				pooledObj.transform.parent = rootObj.transform.parent;
				// Every replacement gets this fixed uniform scale instead of the slot's own scale.
				pooledObj.transform.localScale = new Vector3( 1.327206f, 1.327206f, 1.327206f );
				pooledObj.transform.localPosition = rootObj.transform.localPosition;
				pooledObj.transform.localRotation = rootObj.transform.localRotation;

				// The slot array now points at the new object, so the old one can be handed to the
				// resource manager below.
				_playerSlots[ i ] = pooledObj.transform;

				// 리소스매니져의 ObjectPool에 넣기 - ObjectPool이 설정에서 활성화 안되있으면 즉시 파괴됨
				SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject( rootObj );
			}
	
			_previewModels = new HeroActorPreviewModel[_playerSlots.Length];

            for (int i = 0; i < _playerSlots.Length; i++)
            {
                if (characters != null && characters.Count > 0 && i < characters.Count)
                {
					_previewModels[ i ] = _playerSlots[ i ].gameObject.GetComponent<HeroActorPreviewModel>();
					_previewModels[ i ].SetActorLayer("Default");
                    _previewModels[i].Init(characters[i]._Sequence, characters[i]._HeroClassCode, vip, false);
                    if (_isSelectMode == true)
                    {
                        _previewModels[i].SetEquipItemList(SingletonBase<ItemManager>.Instance.GetCharacterDisplayEquips(characters[i]._Sequence));
                    }
                    else
                    {
                        _previewModels[i].SetEquipItemList(characters[i]._EquipItemList, null);
                    }
					
					GameUtil.SetAllChildShadowSetting( _playerSlots[ i ], true, false );

                    // The scale of this class is saved so it can be restored after it is hidden at
                    // zero scale.
                    if(characters[i]._HeroClassCode == 300000002)
					{
						_originalArcherScale = _playerSlots[ i ].transform.localScale;
					}

					// 아이들 상태 보장을 위해 무조건 Default 타입으로 Spawn
					_previewModels[ i ].Spawn( "Default", null );
                }
            }
        }
    }

    /// <summary>
    /// 프리뷰로 모델을 재생성해야하는 장비 레어도변경후 또는 직업 변경후 프리뷰 셋팅하는 함수
    /// </summary>
    /// <param name="classCode"></param>
    /// <param name="equipSetCode"></param>
    public void SetPreviewEquip(int classCode, int equipSetCode)
    {
        // Only create mode swaps gear, and only on a finished model of the matching class.
        if (_isSelectMode == false)
        {
            if (_previewModels[_currentIndex] != null &&
                _previewModels[_currentIndex]._ObjectCode == classCode &&
                _previewModels[_currentIndex]._IsCompleteCreate == true)
            {
                _previewModels[_currentIndex].Deselect();
                _previewModels[_currentIndex].SetEquipItemList(equipSetCode);
                _previewModels[_currentIndex]._PartsController.SetMeshObject();
                if(_playerSlots[_currentIndex] != null)
                {
                    GameUtil.SetAllChildShadowSetting(_playerSlots[_currentIndex].transform, true, false);
                }
            }
        }
    }

    /// <summary>
    /// 캐릭터의 Animation을 회전시키는 함수
    /// </summary>
    /// <param name="rotateDelta"></param>
    public void RotateCharacter(float rotateDelta)
    {
        if (_previewModels.GetLength(0) > _currentIndex
            && _previewModels[_currentIndex] != null
            && _previewModels[_currentIndex]._AnimationController != null
            && _previewModels[_currentIndex]._AnimationController.transform != null)
        {
            Vector3 angle = _previewModels[_currentIndex]._AnimationController.transform.localEulerAngles;

            // A drag delta is tripled and subtracted, so a positive drag turns the hero the other
            // way.
            angle.y -= rotateDelta * 3;

			_previewModels[ _currentIndex ]._AnimationController.transform.localRotation = Quaternion.Euler( angle );
        }
    }

    /// <summary>
    /// 캐릭터 생성 후 선택 애니메이션 전에 호출되는 함수
    /// 궁수 캐릭터는 선택 애니메이션 전까지 숨겨둔다
    /// </summary>
    /// <param name="characterSequence"></param>
    public void SelectPrepareAnimation(int characterSequence)
    {
        int lobbyCharacterIndex = SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterIndex(characterSequence);
        if(lobbyCharacterIndex > -1)
        {
            // Wrapped to the slot count like the other index paths; an index not found (-1 or
            // lower) is ignored.
            int index = lobbyCharacterIndex % _playerSlots.Length;
            if (_playerSlots != null && index < _playerSlots.Length && 
                _previewModels[index] != null &&
                _previewModels[index]._ObjectCode == 300000002)
            {
                _previewModels[index].transform.localScale = Vector3.zero;
            }
        }
    }

    public void SelectAnimation(int index, Action selectCompleteEvent = null)
    {
        if (index > -1)
        {
            index %= _playerSlots.Length;
            if (_playerSlots != null && index < _playerSlots.Length && _previewModels[index] != null)
            {
                _previewModels[index].Select(selectCompleteEvent);
                if (_previewModels[index]._ObjectCode == 300000002)
                {
                    _previewModels[index].transform.localScale = _originalArcherScale;
                }
            }
        }
    }

    /// <summary>
    /// 회전 함수
    /// </summary>
    /// <param name="index"></param>
    public void Rotate(int index)
    {
        // The index is wrapped into the slot count before comparing, so any non-negative slot
        // number maps onto one of the five slots; a negative index stays negative after the
        // modulo.
        index %= _playerSlots.Length;

        if (_currentIndex != index)
        {
            int oldIndex = _currentIndex;
            _prevIndex = _currentIndex;
            _currentIndex = index;

            // Number of 72-degree steps between the stand's current yaw and the target;
            // localEulerAngles.y is read back in the 0 to 360 range, so the factor is not the
            // shortest way round.
            float tweenFactor = Mathf.Abs(_selectorRoot.localEulerAngles.y - _currentIndex * _rotateAngle) / _rotateAngle;

            // Duration grows with the number of slots crossed but is shortened by a factor per
            // extra slot: one slot gives 0.34s, two slots give 0.68 - 0.35 = 0.33s, three give
            // 1.02 - 0.70 = 0.32s.
            float tweenDuration = _rotateDuration * tweenFactor - (tweenFactor - 1) * _durationFactor;

            // 케릭터 선택 애니메이션
            HOTween.Kill( _selectorRoot );
            HOTween.To( _selectorRoot, tweenDuration, new TweenParms().Prop( "localEulerAngles",
                                                                             new PlugVector3Y( _currentIndex * _rotateAngle, false ) ).Ease( _rotateEaseType ).OnComplete( RotateComplete ) );

            // 고르게 1따발총으로 캐릭터 바꾸면 캐릭터 레이어 달라지면서 조명 셋팅 틀어짐방지
            if (_currentIndex > -1 && _currentIndex < _playerSlots.Length)
            {
                for (int i = 0; i < _previewModels.Length; i++)
                {
                    if (_previewModels[i] != null)
                    {
                        // 선택된 캐릭터와 이전에 선택되었던 케릭터는 Foreground로 올림
                        if (_currentIndex == i || oldIndex == i)
                        {
                            _previewModels[i].SetActorLayer("Default");
                        }
                        else
                        { 
                            _previewModels[i].SetActorLayer("Background");
                        }
                    }
                }

                if (_previewModels[index] != null)
                {
					//케릭터 회전 등 이동 시 기본장비 셋팅 
                    if (_isSelectMode == false && _defaultEquipCodes[index] > 0 &&
                        _previewModels[index]._EquipSetCode != _defaultEquipCodes[index])
                    {
                        SetPreviewEquip(_previewModels[index]._ObjectCode, _defaultEquipCodes[index]);
                    }
					// The turntable yaw applied by RotateCharacter is reset so the newly chosen
					// hero faces forward again.
					if( _previewModels[ index ]._AnimationController != null )
					{
						// 회전 애니메이션(360도 방향 초기화)
						_previewModels[ _currentIndex ]._AnimationController.transform.localRotation = Quaternion.Euler( 0, 0, 0 );
					}
					// The hero with this class code is hidden at zero scale during the turn;
					// RotateComplete or SelectAnimation restores the scale stored in
					// SetCharacters.
					if( _previewModels[ index ]._ObjectCode == 300000002 )
					{
						// 회전 애니메이션 가려줌
						_previewModels[ index ].transform.localScale = new Vector3( 0, 0, 0 );
					}

                    _previewModels[index].Idle();
                }
            }
        }
    }

    /// <summary>
    /// Runs when the stand tween ends: only the chosen hero keeps the Default layer, only its slot
    /// effect is shown, the previous hero is deselected and the chosen one plays its select.
    /// </summary>
    private void RotateComplete()
    {
        if ( _currentIndex > -1 && _currentIndex < _playerSlots.Length)
        {
	        for ( int i = 0 ; i < _previewModels.Length ; ++i )
	        {
                if (_previewModels[i] != null)
                {
                    // 선택된 캐릭터만 Foreground로 올림
                    if (_currentIndex == i)
                    {
                        _previewModels[i].SetActorLayer("Default");
                    }
                    else
                    {
                        _previewModels[i].SetActorLayer("Background");
                    }
                }
	        }

            // 선택 이펙트
	        for ( int i = 0 ; i < _slotEffects.Length ; ++i )
	        {
                // Assumes every slot found an EffectRoot in Awake; a null entry here throws.
                _slotEffects[i].gameObject.SetActive(_currentIndex == i);
	        }

            if (_previewModels[_currentIndex] != null)
            {
                if (_prevIndex > -1 && _prevIndex < _playerSlots.Length && _previewModels[_prevIndex] != null)
                {
                    _previewModels[_prevIndex].Deselect();
                }

                _previewModels[_currentIndex].Select(null);

                if (_previewModels[_currentIndex]._ObjectCode == 300000002)
                {
                    _previewModels[_currentIndex].transform.localScale = _originalArcherScale;
                }
            }
        }
    }

    public void DestroyCharacterModel(int sequence)
    {
        for (int i = 0; i < _previewModels.Length; i++)
        {
            if (_previewModels[i] != null && _previewModels[i]._HeroSeq == sequence)
            {
                _previewModels[i].Destroy();
                SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_previewModels[i].gameObject);
            }
        }
    }
	
    #endregion Private Methods
}
