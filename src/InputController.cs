/*
 * Routes player input on a singleton object. Each frame, Update counts down any movement block and
 * advances a timed window during which button input is allowed. It also turns an Escape key
 * release into tutorial, UI-back or quit handling. Touch moves, swipes, joystick direction, skill
 * actions and pet spawns are each gated by AllowInputType flags and reach the hero only after
 * SetPlayer has stored it. A swipe fires the first equipped active skill and leaves a direction
 * that GetMovementDirection returns once. The class also creates and destroys the move joystick,
 * skill bar and interaction button UI.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputController : SingletonGameObjectBase<InputController>
{
    public AllowInputType _allowInputType { get; private set; } //	allowed input(s) for different fade out types
    private bool _isInputAllowUpdate;   //	to determine whether to continuously update or not, for different event
    public float _stackTime;           //	accumulated time
    private float _checkStartTime;      //	start time of input check
    public float _checkEndTime;        //	end time of input check
    public bool _IsSwipeInput;          //	check if use swipe input

    private Quaternion screenMovementSpace;
    private Vector3 screenMovementForward;
    private Vector3 screenMovementRight;
    private Vector3 screenMovementSwipe;
    private UICtnMoveController _moveController;
    private UISkillBar _skillBar = null;

    private UIInterectionObject _uiInterectionObject = null;

    public UISkillBar SkillBar
    {
        get { return _skillBar; }
        set { _skillBar = value; }
    }

    private Player _player = null;

    public bool _IsInputAllow { get; private set; }         //	flag to determine whether button input is allowed or not
    public bool _IsInputAllowCheckOn { get; private set; }  //	flag to determine whether to use input check or not

    /// <summary>
    /// While set, touch moves and GetMovementDirection do nothing; Update counts _moveBlockTime
    /// down to clear it.
    /// </summary>
    protected bool _moveBlocked = false;
    protected float _moveBlockTime = 0f;

    /// <summary>
    /// Number of upcoming EnableUIInterctionObject calls to ignore; UIInterectionLock adds one and
    /// each ignored call removes one.
    /// </summary>
    public int _interectionLockCnt = 0;

	private float		_prevScale;

	protected override void _Awake()
	{
		Init();
	}

	/// <summary>
	/// Starts with all input allowed and samples the camera yaw; the timed input window stays off
	/// until StartInputAllowCheck runs.
	/// </summary>
	public void	Init()
    {
        SetAllowedInput(AllowInputType.All);
        SetMovementSpace();

        _IsInputAllow = false;
        _IsInputAllowCheckOn = false;
        _isInputAllowUpdate = false;
        _IsSwipeInput = false;
    }

    //	swipe actions of screen and buttons are allowed temporarily
    public void ResumeInputCheck()
    {
        if (_IsInputAllowCheckOn)
        {
            _isInputAllowUpdate = true;
        }
    }

    //	swipe actions of screen and buttons are disallowed temporarily
    public void StopInputCheck()
    {
        _isInputAllowUpdate = false;
    }

    //	set input time between start and end
    public void StartInputAllowCheck(float startTime, float endTime)
    {
        // Negative times are clamped to 0. With start 0.5 and end 2, input becomes allowed once
        // 0.5 seconds of unpaused frame time have accumulated, and the whole check resets at 2. An
        // end at or before the start closes the check without input ever being allowed.
        if (startTime < 0.0f) startTime = 0.0f;
        if (endTime < 0.0f) endTime = 0.0f;

        _IsInputAllowCheckOn = true;
        _isInputAllowUpdate = true;

        _IsInputAllow = false;
        _stackTime = 0.0f;

        _checkStartTime = startTime;
        _checkEndTime = endTime;
    }

    //	method for checking input
    private void UpdateInputAllowCheck()
    {
        // Time accumulates only on frames where Update calls this, so StopInputCheck pauses the
        // clock and ResumeInputCheck continues it.
        if (!_IsInputAllowCheckOn) return;

        _stackTime += Time.deltaTime;

        //	set allowed time when current time passed start time
        if (!_IsInputAllow && _stackTime >= _checkStartTime)
        {
            _IsInputAllow = true;
        }

        //	reset values when current time passed end time
        if (_stackTime >= _checkEndTime)
        {
            _IsInputAllowCheckOn = false;
            _IsInputAllow = false;

            _stackTime = 0.0f;
            _checkStartTime = 0.0f;
            _checkEndTime = 0.0f;
        }
    }

    public void SetMoveBlockTime(float t)
    {
        _moveBlocked = true;
        _moveBlockTime = t;
    }

    private void CheckMoveBlock()
    {
        // Counts down by frame time and clears the block once it reaches zero; a new
        // SetMoveBlockTime call replaces the remaining time rather than adding to it.
        _moveBlockTime -= Time.deltaTime;

        if (_moveBlockTime <= 0.0f)
        {
            _moveBlockTime = 0.0f;
            _moveBlocked = false;
        }
    }

    //	update input check
    void Update()
    {
        if (_moveBlocked)
        {
            CheckMoveBlock();
        }

        if (_isInputAllowUpdate)
        {
            UpdateInputAllowCheck();
        }

        KeyInputProcess();
    }

    private void KeyInputProcess()
    {
        //	메뉴 제외한 모든 곳
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnEscape();
        }
    }

    /// <summary>
    /// Order matters: a compulsory tutorial in progress shows its popup and consumes the key, then
    /// an open UI gets the back action. The quit popup appears only if neither handles the key.
    /// </summary>
    private void OnEscape()
    {
        //	강제 튜토리얼 체크
        if (SingletonGameObjectBase<QuestManager>.Instance.IsExistProgressCompulsionTutorial() == true)
        {
            SingletonBase<GameInfo>.Instance.ShowProgressCompulsionTutorialPopup();

            return;
        }

        //	UI 닫기
        if (SingletonGameObjectBase<UIControlManager>.Instance.OnInputBackKey())
        {
            return;
        }

        //	종료 팝업
        SingletonBase<GameInfo>.Instance.ShowQuitPopup();
    }

    public void SetPlayer(Player player)
    {
        // Only a hero player is stored; a null or non-hero player leaves the previous reference in
        // place.
        if (player != null && player.IsHero())
        {
            _player = player;
        }
    }

    public void SetMovementSpace()
    {
        if (Camera.main != null)
        {
			// Keeps only the camera's yaw, so forward and right stay flat on the ground plane
			// whatever the camera pitch. With no main camera, the previous vectors are kept.
			screenMovementSpace = Quaternion.Euler(0.0f, Camera.main.transform.eulerAngles.y, 0.0f);
            screenMovementForward = screenMovementSpace * Vector3.forward;
            screenMovementRight = screenMovementSpace * Vector3.right;
        }
    }

    public void CreateMoveController()
    {
        if (_moveController == null)
        {
            _moveController = UICtnMoveController.Create();
        }
    }

    public void DestroyMoveController()
    {
        if (_moveController != null)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UICtnMoveController.GetDefaultName(), "UI/Prefabs/Container/UICtnMoveController");
            _moveController = null;
        }
    }

    public void UpdateScreenTouchMove(TouchInfo touchInfo)
    {
        // Gated by the Move flag, the movement block and a stored player, in that order.
        if (!GameUtil.IsMarked((int)_allowInputType, (int)AllowInputType.Move)) return;

        if (_moveBlocked) return;

        if (_player == null) return;

        RaycastHit hit;

        // A hit on the Monster layer sends a target move and takes priority over the ground.
        // Otherwise a FieldBottom hit is snapped to the NavMesh within 0.01 units and, if a point
        // is found, sent as a position move.
        var ray = SingletonBase<CameraManager>.Instance._mainCamera._camera.ScreenPointToRay(new Vector3(touchInfo._currentPosition.x, touchInfo._currentPosition.y, 0));

        //	monster target
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Monster")))
        {
            Actor target = hit.transform.GetComponent<Actor>();

            if (target != null)
            {
                _player.OnMessage(null, new TouchMoveEvent(target, TouchMoveType.Target));
            }
        }
        else
        {
            NavMeshHit navHit;			

            //	position
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("FieldBottom")))
            {
                if (NavMesh.SamplePosition(hit.point, out navHit, 0.01f, NavMesh.AllAreas))
                {
                    _player.OnMessage(null, new TouchMoveEvent(navHit.position, TouchMoveType.Position));
                }
            }
        }
    }

    public void UpdateScreenTouchSwipe(TouchInfo touchInfo)
    {
        if (!GameUtil.IsMarked((int)_allowInputType, (int)AllowInputType.Move)) return;

        if (_player == null) return;

        // A pending swipe that GetMovementDirection has not yet consumed, or a skill already in
        // progress, causes further swipes to be ignored.
        if (_IsSwipeInput || _player._CurrentStateKey == Constants.ObjectState.ActorSkillAction) return;

        if (
        SingletonGameObjectBase<CharacterManager>.Instance._Hero != null
        && SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController != null)
        {
            List<CharacterSkill> _skills = SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.GetEquipedActiveSkillList();
            // Sorting by equip index puts the skill in the lowest equipped slot first.
            _skills.Sort(new SortEquipIndexCharacterSkill());

            if (_skills.Count > 0)
            {
                Skill skill = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.GetSkill(_skills[0]._Code);

                if (skill == null) return;

                // A skill still cooling down shows a not-available notice instead of firing.
                if (skill._RemainCoolTime > 0.0f)
                {
                    UINotice notice = UINotice.Create(false);
                    notice.ShowNotice(UINotice.NoticeMent.NotAvailable);
                    return;
                }

                // The swipe delta is mapped onto the ground plane the same way as the joystick,
                // e.g. delta (3, 4) with camera yaw 0 gives (3, 0, 4).
                screenMovementSwipe = screenMovementRight * touchInfo._movedPosition.x + screenMovementForward * touchInfo._movedPosition.y;

                // The flag is set before InputAction, so a GetMovementDirection call during that
                // action already returns the swipe vector; a rejected action clears the flag
                // again.
                _IsSwipeInput = true;

                if (!InputAction(_skills[0]._Code))
                {
                    _IsSwipeInput = false;
                }
            }
        }
    }

    /// <summary>
    /// Checks run in order: Move flag, movement block, pending swipe, then joystick. A pending
    /// swipe is returned once and then cleared, and without a joystick the result is zero.
    /// </summary>
    public Vector3 GetMovementDirection()
    {
        if (!GameUtil.IsMarked((int)_allowInputType, (int)AllowInputType.Move)) return new Vector3(0.0f, 0.0f, 0.0f);

        if (_moveBlocked) return new Vector3(0.0f, 0.0f, 0.0f);

        if (_IsSwipeInput)
        {
            _IsSwipeInput = false;
            return screenMovementSwipe;
        }

        Vector3 movedPos = new Vector3(0.0f, 0.0f, 0.0f);

        if (_moveController == null) return new Vector3(0.0f, 0.0f, 0.0f);

        // Joystick x maps to camera right and y to camera forward, e.g. (0.5, 1) with yaw 0 gives
        // (0.5, 0, 1).
        movedPos = screenMovementRight * _moveController._JoystickMoveDelta.x + screenMovementForward * _moveController._JoystickMoveDelta.y;

        return movedPos;
    }

    public void SetAllowedInput(AllowInputType allowInputType = AllowInputType.All)
    {
        _allowInputType = allowInputType;
    }

    public bool InputAction(int actionCode)
    {
        if (!GameUtil.IsMarked((int)_allowInputType, (int)AllowInputType.Skill))
        {
            UINotice notice = UINotice.Create(false);
            notice.ShowNotice(UINotice.NoticeMent.NotAvailable);
            return false;
        }

        if (_player == null) return false;

        // Codes above 1 retarget the player through GameUtil.RedirectionTarget before the action
        // event is sent; codes 0 and 1 skip this step. The result is whatever the player's message
        // handler returns.
        if (actionCode > 1)
        {
            GameUtil.RedirectionTarget(_player, actionCode);
        }
        return _player.OnMessage(null, new InputActionEvnet(actionCode));
    }

    public bool SpawnPet(int petSeq)
    {
        if (!GameUtil.IsMarked((int)_allowInputType, (int)AllowInputType.Pet))
        {
            UINotice notice = UINotice.Create(false);
            notice.ShowNotice(UINotice.NoticeMent.NotAvailable);
            return false;
        }

        return SingletonGameObjectBase<PetManager>.Instance.SpawnPet(petSeq);
    }

    /// <summary>
    /// Requires a hero with a skill controller. Slots are filled by each skill's equip index, then
    /// slot 0 is set to code 1 last, overwriting any skill placed there.
    /// </summary>
    public void CreateInputButtons()
    {
        _skillBar = UISkillBar.Create();

        var _skills = SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.GetEquipedActiveSkillList();
        for (int i = 0; i < _skills.Count; i++)
        {
            _skillBar.SetSkillSlot(_skills[i]._EquipIndex, _skills[i]._Code);
        }

        _skillBar.SetSkillSlot(0, 1);
    }

    public void DestroySkillBar()
    {
        if (_skillBar != null)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_skillBar._name);
        }
    }

    /// <summary>
    /// Creating the interaction UI also starts the object selecter, and both happen only while
    /// _uiInterectionObject is still unset.
    /// </summary>
    public void CreateUIInterection()
    {
        if (_uiInterectionObject == null)
        {
            _uiInterectionObject = UIInterectionObject.Create();
            SingletonGameObjectBase<InterectionObjectSelecter>.Instance.StartSelecter();
        }
    }

    public void DestroyUIInterection()
    {
        if (_uiInterectionObject != null)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIInterectionObject.GetDefaultName());
        }
    }

    public void DisableUIInterectionObject()
    {
        if (_uiInterectionObject != null)
        {
            _uiInterectionObject.DisableActionButton();
        }
    }

    public void UIInterectionLock()
    {
        ++_interectionLockCnt;
    }

    public void EnableUIInterctionObject(ObjectBase objectRoot)
    {
        // A pending lock consumes this call instead of enabling the button, e.g. two locks make
        // the next two calls do nothing and the third enables it.
        if (_interectionLockCnt > 0)
        {
            --_interectionLockCnt;
            return;
        }

        if (_uiInterectionObject != null)
        {
            _uiInterectionObject.EnableActionButton(objectRoot);
        }
    }
}
