/*
 * Shows one rune in an inventory slot and turns a press on that slot into a popup, a highlight
 * and, once the finger moves far enough, a floating rune. SetInfo clears the slot and places it,
 * binds the rune's grade animation and a child UIRune view, and hooks the slot button to
 * OnClickSlot. OnClickSlot acts only while the rune inventory container is open, and routes by
 * RuneManager's current state to the compose or equip handlers. Update then follows a touch that a
 * handler started, reading and resetting flags shared through RuneManager. Initialize runs from
 * Awake and must run before SetInfo, because every later step uses the child components it caches.
 */
using UnityEngine;
using TorratixDataTable;
using OBTARIX;

public class UIItemRune : UIContainerRoot {
	/// <summary>
	/// Last state passed to SetOutLineActive. SetInfo calls Clear first, which sets it to false, so
	/// SetInfo always ends with the outline hidden.
	/// </summary>
	private bool _isOutLineActive = false;

    private UIRune _uiRune = null;
	private Rune _rune = null;
    public Rune _Rune {
        get {
            return _rune;
        }
    }
	private UIRuneInvenPopup _uiRunePopup = null;

	// Tooltip
	private bool _bShowTooltip;
	private Transform _targetUI;
	private eUI_TYPE _eUitype;

	/// <summary>
	/// True from a TAP that starts a touch until the touch is released. While it is false, Update
	/// returns at once.
	/// </summary>
	private bool _IsTouching = false;
	/// <summary>
	/// Ensures a single drag spawns at most one action rune. It is reset on mouse up and by the
	/// table-code SetInfo overload.
	/// </summary>
	private bool _IsCreatedRune = false;
	/// <summary>
	/// World-space start point of the touch. Update measures the drag distance from this point.
	/// </summary>
	private Vector3 _InitMousePos;
	/// <summary>
	/// Copy of the TAP pointer, kept so Update can retarget its target object to the spawned action
	/// rune.
	/// </summary>
	private POINTER_INFO _CopyedPtr;

    // -----------------------------------------
    // Obj
    // -----------------------------------------
    protected PackedSprite _imgBg;
    protected PackedSprite _imgGrade;
    protected PackedSprite _imgOutLine;
    protected PackedSprite _imgChecker;
    protected UIButton _btnSlot;
    protected Transform _runeContainer;
    protected Transform _RuneToolTip;

    #region UNITY_FUNC
    public static string GetDefaultName() {
		return "UIItemRune";
	}

    /// <summary>
    /// Loads resource 351231 as a GameObject, takes its UIItemRune, and parents it under parent at
    /// pos with z -10 and a uniform scale. Returns null when the resource is not a GameObject.
    /// </summary>
    public static UIItemRune Create(Transform parent, Vector2 pos, float scale = 1f) {
        GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351231, null, true) as GameObject;
		if (prefab == null)
			return null;

		UIItemRune ui = prefab.GetComponent<UIItemRune>();
		ui.transform.parent = parent;
		ui.transform.localPosition = new Vector3(pos.x, pos.y, -10f);
		ui.transform.localRotation = new Quaternion(0, 0, 0, 0);
		ui.transform.localScale = new Vector3(scale, scale, scale);

		return ui;
	}

	/// <summary>
	/// Runs Initialize so the child references exist before any SetInfo or input callback uses
	/// them.
	/// </summary>
	void Awake() {
        Initialize();
	}
	#endregion
	
	#region PUBLIC_FUNC
    /// <summary>
    /// 컴포넌트 초기화
    /// </summary>
    private void Initialize() {
        // The lookups are chained: _btnSlot is found under _imgBg, and the grade, outline,
        // checker, tooltip anchor and rune container are found under _btnSlot. Renaming or moving
        // one child therefore breaks every lookup that depends on it.
        _imgBg = FindChildComponent<PackedSprite>(transform, "_imgBg");

        _btnSlot = FindChildComponent<UIButton>(_imgBg.transform, "_btnSlot");
        _imgGrade = FindChildComponent<PackedSprite>(_btnSlot.transform, "_imgGrade");
        _imgOutLine = FindChildComponent<PackedSprite>(_btnSlot.transform, "_imgOutLine");
        _imgChecker = FindChildComponent<PackedSprite>(_btnSlot.transform, "_imgChecker");
        _RuneToolTip = FindChildComponent<Transform>(_btnSlot.transform, "_RuneToolTip");
        _runeContainer = _btnSlot.transform.FindChild("_runeContainer");
        // The child UIRune view is created once per item and reused by every later SetInfo.
        // Destory removes it by name.
        _uiRune = UIRune.Create(_runeContainer, Vector2.zero);
    }

	/// <summary>
	/// Resets the touch flags, then builds a Rune from the table code using RuneManager's
	/// _ItemRuneNumber and zeros for the last two arguments. It then delegates to the Rune
	/// overload.
	/// </summary>
	public void SetInfo(int runeTableCode, Vector2 showPos) {
		_IsTouching = false;
		_IsCreatedRune = false;

		// 테이블 코드로 근원 정보 반환시에는 로컬 시퀀스와 0레벨만이 넘어간다.
		SetInfo(new Rune(SingletonBase<RuneManager>.Instance._ItemRuneNumber, runeTableCode, 0, 0), showPos);
	}

	public void SetInfo(Rune rune, Vector2 showPos) {
		// Clear runs before the null check, so the previous rune, popup, animation and input
		// delegate are dropped even when rune is null. In that case the slot stays hidden at
		// showPos.
		Clear ();

		SetPos(showPos);

		if(rune == null) 
			return;

		_btnSlot.gameObject.SetActive(true);

		// The grade sprite below plays the rank minus one, so a rank 1 rune plays animation 0.
		_rune = rune;

		// 컴포넌트 연결
		_imgGrade.PlayAnim(_rune.GetTableInfo().GetRank() - 1);
		_uiRune.Setup(_rune, Vector2.one, false, false);

		// 인풋 델리게이트 설정
		_btnSlot.RemoveInputDelegate(this.OnClickSlot);
		// Removing the delegate before adding it keeps exactly one OnClickSlot registration when
		// SetInfo is called repeatedly.
		_btnSlot.AddInputDelegate(this.OnClickSlot);
		
		SetCheckerActive ( false );
        SetOutLineActive(_isOutLineActive);
    }

	public void SetToolTip(bool bShow, eUI_TYPE eUIType, Transform ui = null)
	{
		_eUitype = eUIType;
		_bShowTooltip = bShow;
		_targetUI = ui;
	}

    public void SetCheckerActive(bool isActive) {
		if (_imgChecker != null) {
			_imgChecker.gameObject.SetActive(isActive);
		}
	}

	/// <summary>
	/// Records the state even when the outline sprite was not found.
	/// </summary>
	public void SetOutLineActive(bool isActive) {
        _isOutLineActive = isActive;
		if (_imgOutLine != null) {
			_imgOutLine.gameObject.SetActive(isActive);
		}
	}
	
	/// <summary>
	/// The null checks let Clear run before Initialize has found components. Hiding _btnSlot also
	/// hides the grade, outline, checker and rune view nested under it.
	/// </summary>
	public void Clear() {
		_rune = null;
		
		if(_uiRunePopup != null)
			_uiRunePopup.Close();

		if (_imgGrade != null) {
			_imgGrade.StopAnim();
		}
		if (_btnSlot != null) {
			_btnSlot.gameObject.SetActive(false);
			_btnSlot.RemoveInputDelegate(this.OnClickSlot);
		}
		SetCheckerActive(false);
		SetOutLineActive(false);
	}
	#endregion

	#region CAHCED_FUNC
	/// <summary>
	/// Places the item at z -50, not at the -10 that Create uses.
	/// </summary>
	private void SetPos(Vector2 pos, float scale = 1f) {
		transform.localPosition = new Vector3(pos.x, pos.y, -50f);
		transform.localScale = new Vector3(scale, scale, scale);
	}

    #region Click Slot
        /// <summary>
        /// 끌어서 움직일때 아이템 팝업을 출력하는 기능 추가
        /// </summary>
	private void OnClickSlot(ref POINTER_INFO ptr) {
        // Ignores input when no rune is bound or when the UIRuneInven container does not exist.
        if (_rune == null || !SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneInven.GetDefaultName()))
            return ;

        // The two compose states skip runes that the open compose UI already holds. The Equip
        // state splits on whether the rune is equipped, and any other state does nothing.
        switch(SingletonBase<RuneManager>.Instance._runeStateType) {
        case RuneConstant.RuneStateType.DesignCompose:
            UIRuneDesignCompose designUi = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneDesignCompose>(UIRuneDesignCompose.GetDefaultName());
            if (designUi && designUi.IsRegistRune(_rune))
                return ;
            OnClickSlotByCompose(ref ptr);
            break;
        case RuneConstant.RuneStateType.Compose:
            UIRuneCompose ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneCompose>(UIRuneCompose.GetDefaultName());
            if (ui && ui.IsAddedRune(_rune._Sequence))
                return ;
            OnClickSlotByCompose(ref ptr);
            break;
        case RuneConstant.RuneStateType.Equip:
            if (_rune.IsEquip()) {
                OnClickSlotByEquippedRune(ref ptr);
            } else {
                OnClickSlotByInventoryRune(ref ptr);
            }
            break;
        }
	}

	/// <summary>
	/// Equipped runes only get the popup and the outline. No touch tracking starts, so Update never
	/// drags them.
	/// </summary>
	private void OnClickSlotByEquippedRune(ref POINTER_INFO ptr) {
		switch (ptr.evt) {
		case POINTER_INFO.INPUT_EVENT.TAP:
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			// 선택된 소리
			PlayUISound(UIConstants.UISound.select_item);
			// 클릭 액션
			PlayClickAction(ptr.targetObj.transform);

            UIRuneInvenPopup.Create(_rune, _RuneToolTip.position);

            SetOutLineActive(true);
            break;
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.RELEASE_OUTSIDE:
		case POINTER_INFO.INPUT_EVENT.RELEASE_UPSIDE:
            SetOutLineActive(false);
			break;
		}
	}
	private void OnClickSlotByInventoryRune(ref POINTER_INFO ptr) {
		// While a dragged action rune exists, every event is ignored.
		if (SingletonBase<RuneManager>.Instance._CurActionRune != null)
			return;

		switch (ptr.evt) {
		case POINTER_INFO.INPUT_EVENT.TAP:
			// 드래그 액션 상태에서는 Init되지 않음 (예, 장비 꺼내진 근원 정보)
            if (SingletonBase<RuneManager>.Instance.IsTouchInventoryRune || SingletonBase<RuneManager>.Instance.IsTouchEquippedRune) {
				break;
			}
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			// 선택된 소리
			PlayUISound(UIConstants.UISound.select_item);
			// 클릭 액션
			PlayClickAction(ptr.targetObj.transform);

            UIRuneInvenPopup.Create(_rune, _RuneToolTip.position);
			_CopyedPtr = ptr;

			// Disables drag-drop for all targets and marks the inventory touch, so other slots
			// skip their TAP branch until the touch ends.
			SingletonBase<RuneManager>.Instance.SetDragDropAction(RuneConstant.RuneDragDropState.AllDisable);
            SetOutLineActive(true);
            SingletonBase<RuneManager>.Instance.IsTouchInventoryRune = true;
			_IsTouching = true;
			
			// Converts the touch or mouse point through the UI camera, so Update's 35-unit
			// threshold is measured in that camera's world space.
			_InitMousePos = SingletonBase<CameraManager>.Instance._uiCamera.GetComponent<Camera>().ScreenToWorldPoint(firstTouch());
			break;
		case POINTER_INFO.INPUT_EVENT.RELEASE:
			SingletonBase<RuneManager>.Instance.SetDragDropAction(RuneConstant.RuneDragDropState.AllActive);
            SingletonBase<RuneManager>.Instance.IsTouchInventoryRune = false;
			_IsTouching = false;
            SetOutLineActive(false);
			break;
		// Re-enables drag-drop but leaves _IsTouching and IsTouchInventoryRune set. Update clears
		// them when the mouse button goes up.
		case POINTER_INFO.INPUT_EVENT.RELEASE_UPSIDE:
			SingletonBase<RuneManager>.Instance.SetDragDropAction(RuneConstant.RuneDragDropState.AllActive);
            SetOutLineActive(false);
            break;
		}
	}

    /// <summary>
    /// Same flow as for an inventory rune, including setting IsTouchInventoryRune for runes shown
    /// in compose states.
    /// </summary>
    private void OnClickSlotByCompose(ref POINTER_INFO ptr) {
        if (SingletonBase<RuneManager>.Instance._CurActionRune != null)
            return;

        switch (ptr.evt) {
        case POINTER_INFO.INPUT_EVENT.TAP:
            // 드래그 액션 상태에서는 Init되지 않음 (예, 장비 꺼내진 근원 정보)
            if (SingletonBase<RuneManager>.Instance.IsTouchInventoryRune || SingletonBase<RuneManager>.Instance.IsTouchEquippedRune) {
                break;
            }
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            // 선택된 소리
            PlayUISound(UIConstants.UISound.select_item);
            // 클릭 액션
            PlayClickAction(ptr.targetObj.transform);

            UIRuneInvenPopup.Create(_rune, _RuneToolTip.position);
            _CopyedPtr = ptr;

            SingletonBase<RuneManager>.Instance.SetDragDropAction(RuneConstant.RuneDragDropState.AllDisable);
            SetOutLineActive(true);
            SingletonBase<RuneManager>.Instance.IsTouchInventoryRune = true;
            _IsTouching = true;

            _InitMousePos = SingletonBase<CameraManager>.Instance._uiCamera.GetComponent<Camera>().ScreenToWorldPoint(firstTouch());
            break;
        case POINTER_INFO.INPUT_EVENT.RELEASE:
            SingletonBase<RuneManager>.Instance.SetDragDropAction(RuneConstant.RuneDragDropState.AllActive);
            SetOutLineActive(false);
            SingletonBase<RuneManager>.Instance.IsTouchInventoryRune = false;
            _IsTouching = false;
            break;
        case POINTER_INFO.INPUT_EVENT.RELEASE_UPSIDE:
            SingletonBase<RuneManager>.Instance.SetDragDropAction(RuneConstant.RuneDragDropState.AllActive);
            SetOutLineActive(false);
            break;
        }
    }
    #endregion

    // 드레그앤드랍 기능을 쓰지 않는다 (구현하기에는 시간이 오래걸림, 또한 만일 구현하게 된다면, 한번 이상 실패가 일어났을 때, 정보가 덮어짐)
    // 대신에 터치를 이동이나, 유저에게 터치를 했음을 알리기 위해 필요
    #region Drag
    public void Update() {
        if (_IsTouching == false) {
            return;
        }

        // Mouse-up clears both RuneManager touch flags and re-enables drag-drop, whichever handler
        // started the touch.
        if (Input.GetMouseButtonUp(0)) {
            SingletonBase<RuneManager>.Instance.SetDragDropAction(RuneConstant.RuneDragDropState.AllActive);
            _IsTouching = false;
            _IsCreatedRune = false;
            SingletonBase<RuneManager>.Instance.IsTouchInventoryRune = false;
            SingletonBase<RuneManager>.Instance.IsTouchEquippedRune = false;

        } else if (Input.GetMouseButton(0)) {
            Vector3 mousePosition = SingletonBase<CameraManager>.Instance._uiCamera.GetComponent<Camera>().ScreenToWorldPoint(firstTouch());
            float dist = Vector3.Distance(_InitMousePos, mousePosition);

            // Example: a start at (0,0) and a current point at (30,20) give a distance of about
            // 36.06, which is 35 or more, so the action rune spawns once. A current point at
            // (20,20) gives 28.28, and nothing happens.
            if (dist >= 35.0f && _IsCreatedRune == false) {
                _IsCreatedRune = true;
                SetOutLineActive(false);

                // Any earlier action rune is closed and cleared first, so RuneManager holds only
                // one at a time.
                if (SingletonBase<RuneManager>.Instance._CurActionRune != null) {
                    SingletonBase<RuneManager>.Instance._CurActionRune.Close();
                    SingletonBase<RuneManager>.Instance._CurActionRune = null;
                }

                if (SingletonBase<RuneManager>.Instance._CurActionRune == null) {
                    // The new rune is created under the slot button at scale 3, set up from this
                    // rune, centered on its shape and given depth.
                    SingletonBase<RuneManager>.Instance._CurActionRune = UIRune.Create(_btnSlot.transform, Vector2.zero, 3.0f);
                    SingletonBase<RuneManager>.Instance._CurActionRune.Setup(_Rune, Vector2.one, true, true);
                    SingletonBase<RuneManager>.Instance._CurActionRune.SetRuneShapeCenterPosition();

                    SingletonBase<RuneManager>.Instance._CurActionRune.SetDepth(true);

                    // The touch point keeps its x and y but takes the slot's z, so the rune sits
                    // at the slot's depth under the finger. After it is placed, the copied TAP
                    // pointer is retargeted to the new rune's _runeContainer.
                    Vector3 pos = SingletonBase<CameraManager>.Instance._uiCamera.GetComponent<Camera>().ScreenToWorldPoint(firstTouch());
                    pos.z = _btnSlot.transform.position.z;
                    SingletonBase<RuneManager>.Instance._CurActionRune.transform.position = pos;

                    // 유저가 터치에 대해서 테이블 외부로 드래그 한다면, 
                    UIManager.instance.Retarget(_CopyedPtr.targetObj, SingletonBase<RuneManager>.Instance._CurActionRune._runeContainer);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first touch if there is one, otherwise the mouse position while the left button
    /// is held. With neither, it returns negative infinity on both axes.
    /// </summary>
    private Vector2 firstTouch() {
        if (Input.touchCount > 0) {
            return Input.touches[0].position;
        } else if (Input.GetMouseButton(0)) {
            return Input.mousePosition;
        }

        return new Vector2(float.NegativeInfinity, float.NegativeInfinity);
    }

	#endregion

    /// <summary>
    /// Removes only the child UIRune, through UIControlManager by its _name. This item's own object
    /// is left as it is.
    /// </summary>
    public void Destory() {
        if (_uiRune != null) {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_uiRune._name);
        }
    }
	#endregion
}
