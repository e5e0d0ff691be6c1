/*
 * Runs an on-screen joystick. Pressing or dragging on the move button shows a center knob under
 * the touch, limits it to maxMoveDistance from the button's center and publishes its offset as
 * _JoystickMoveDelta for other code to read. Releasing, or any event while the input controller's
 * Move flag is off, hides the knob and sets the delta to zero. The button's sphere collider is
 * enlarged while a touch is held and shrunk back when it ends.
 */
using UnityEngine;
using OBTARIX;

public class UICtnMoveController : UIContainerBase
{
    // control field
    private UIButton _uiBtnMove;
    private UIButton _uiBtnMoveCenter;
    private ParticleSystem _particleInput;
    private SphereCollider _col;
    private float norColliderSize;
    private float tochedColliderSize;

    /// <summary>
    /// _Awake sets this to 150.
    /// </summary>
    public float maxMoveDistance = 65f;
    // property
    public Vector2 _JoystickMoveDelta { get; private set; }

    // method
    public static new string GetDefaultName()
    {
        return "UICtnMoveController";
    }

    public static UICtnMoveController Create()
    {
        UICtnMoveController _uiContainer = Create<UICtnMoveController>(GetDefaultName(), (int)UIPrefabKeys.UICTN_MOVECONTROLLER, false, "AssetBundleCacheNoDelete");

        return _uiContainer;
    }

    // implement UIContainerBase virtual methods
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }
    protected override void _Awake()
    {
        base._Awake();
        maxMoveDistance = 150.0f;
    }
    protected override void SetChild()
    {
        // At a width of 2960 or 2792 with a height of 1440 the idle radius is a fixed 95;
        // elsewhere it is 130 scaled by _resizingRetio. The touched radius is always 200 scaled
        // the same way.
        if (Screen.width == 2960 || Screen.width == 2792)
        {
            if (Screen.height == 1440)
            {
                norColliderSize = 95.0f;
            }
            else
            {
                norColliderSize = 130.0f * _resizingRetio;
            }
        }
        else
        {
            norColliderSize = 130.0f * _resizingRetio;
        }
        tochedColliderSize = 200.0f * _resizingRetio;
        _particleInput = UIContainerRoot.FindChildComponent<ParticleSystem>(transform, "Particle_button_glow_blue");

        _uiBtnMove = UIContainerRoot.AddInputDelegate<UIButton>(transform, "UIBtnMove", ClickMoveBG);
        _col = _uiBtnMove.GetComponent<SphereCollider>();
        _col.radius = norColliderSize;

        _uiBtnMoveCenter = UIContainerRoot.FindChildComponent<UIButton>(_uiBtnMove.transform, "UIBtnMoveCenter");
        // The knob stays hidden until a press, and ClickMoveBG uses its active state to tell a new
        // touch from an ongoing drag.
        _uiBtnMoveCenter.gameObject.SetActive(false);
    }

    // protected methods
    protected void ClickMoveBG(ref POINTER_INFO ptr)
    {
        // Ends any drag at once if movement input is not allowed.
        if (GameUtil.IsMarked((int)SingletonGameObjectBase<InputController>.Instance._allowInputType, (int)AllowInputType.Move) == false)
        {
            MoveEnd();
            return;
        }

        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.PRESS:
                MoveStart(ptr.devicePos);
                break;

            case POINTER_INFO.INPUT_EVENT.NO_CHANGE:
            case POINTER_INFO.INPUT_EVENT.DRAG:
                // A drag seen while the knob is hidden starts a move, so a touch that arrives
                // without a PRESS still works.
                if (_uiBtnMoveCenter.gameObject.activeInHierarchy == false)
                {
                    MoveStart(ptr.devicePos);
                }
                else
                {
                    MoveUpdate(ptr.devicePos);
                }
                break;

            case POINTER_INFO.INPUT_EVENT.MOVE:
                break;

            // Any event not listed above ends the move.
            default:
                MoveEnd();
                break;
        }
    }

    // protected methods
    protected void MoveStart(Vector3 curPos)
    {
        _col.radius = tochedColliderSize;
        _uiBtnMoveCenter.gameObject.SetActive(true);
        MoveUpdate(curPos);
        if (_particleInput != null)
        {
            // Puts the glow effect at the move button's position and restarts it from the
            // beginning.
            _particleInput.transform.position = new Vector3(_particleInput.transform.parent.FindChild("UIBtnMove").transform.position.x, _particleInput.transform.parent.FindChild("UIBtnMove").transform.position.y, _particleInput.transform.parent.FindChild("UIBtnMove").transform.position.z);
            _particleInput.time = 0.0f;
            _particleInput.Play();
        }
    }

    protected void MoveUpdate(Vector3 curPos)
    {
        // Converts the touch to world space, then keeps the button's depth so that only x and y
        // follow the finger.
        Vector3 pos = SingletonGameObjectBase<UIControlManager>.Instance._uiCamera.ScreenToWorldPoint(curPos);
        pos.z = _uiBtnMove.transform.position.z;
        _uiBtnMoveCenter.transform.position = pos;

        // Clamps the knob to a circle of radius maxMoveDistance around its parent. With 150, a
        // local offset of (180, 240) has length 300 and becomes (90, 120).
        if (_uiBtnMoveCenter.transform.localPosition.sqrMagnitude > (maxMoveDistance * maxMoveDistance))
        {
            _uiBtnMoveCenter.transform.localPosition = _uiBtnMoveCenter.transform.localPosition.normalized * maxMoveDistance;
        }
        // Shifts the knob -10 in local z after the clamp. The delta keeps only x and y, because
        // assigning to a Vector2 drops z.
        _uiBtnMoveCenter.transform.localPosition += new Vector3(0, 0, -10);
        _JoystickMoveDelta = _uiBtnMoveCenter.transform.localPosition;
    }

    protected void MoveEnd()
    {
        _col.radius = norColliderSize;
        _JoystickMoveDelta = new Vector2(0, 0);
        _uiBtnMoveCenter.gameObject.SetActive(false);
        // Recenters the knob in x and y but keeps its z.
        _uiBtnMoveCenter.transform.localPosition = new Vector3(0, 0, _uiBtnMoveCenter.transform.localPosition.z);
    }
}
