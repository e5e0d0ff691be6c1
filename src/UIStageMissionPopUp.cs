/*
 * Shows a stage's main mission title and description for two seconds, locking player input and
 * holding the hero in the boss-direction state meanwhile. Create reads the mission ment code from
 * the data table and returns null when the stage or the code is not positive. Setup fills the
 * texts, opens the popup and blocks input. LateUpdate delays the two-second real-time countdown in
 * a field scene until field loading completes, then closes; a tap closes it early. CloseProccess
 * destroys the container, puts the hero back into an idle state that depends on auto-play and
 * restores all input, while Awake and OnDisable toggle boss direction on and off.
 */
using Holoville.HOTween;
using UnityEngine;

public class UIStageMissionPopUp : UIContainerBase
{
    //////////////////////////////////////////////////////////////////////////
    // constant

    private const float _showTime = 2.0f;
    //////////////////////////////////////////////////////////////////////////
    // variable
    
    // child component
    private BTButton _btnPopUpBg = null;
    private UIButton _btnBg = null;
    private UIText _txtMission = null;
    private UIText _txtMent = null;

    private float _openTime;
    private bool _show;

    protected override void _Awake()
    {
        // Boss direction set here is cleared in OnDisable, so the two bracket the popup's
        // lifetime.
        SingletonGameObjectBase<FieldPlayManager>.Instance.SetBossDirection(true);
    }

    public static string GetDefaultName()
    {
        return "UIStageMissionPopUp";
    }

    public static UIStageMissionPopUp Create(int StageCode)
    {
        // Returns null for a non-positive stage code, so callers must handle a missing popup.
        if (StageCode <= 0)
        {
            return null;
        }

        int missionCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(StageCode, "main_mission_ment_code");
        if (missionCode <= 0)
        {
            return null;
        }

        // ui
        UIStageMissionPopUp container = UIContainerBase.Create<UIStageMissionPopUp>(GetDefaultName(), 351260, false);

        // setup
        container.Setup(missionCode);

        return container;
    }

    protected override void SetActivatedInputBack()
    {
        // The back key is disabled, so the popup closes only by tap or by the timer.
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        base.SetChild();
        _btnPopUpBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnPopUpBg");
        _btnBg = UIContainerRoot.AddInputDelegate<UIButton>(transform, "_btnBg", OnClickOk);
        // Without the popup background the texts are never found, and Setup skips setting them.
        if (_btnPopUpBg != null)
        {
            _txtMission = UIContainerRoot.FindChildComponent<UIText>(_btnPopUpBg.transform, "_txtMission");
            _txtMent = UIContainerRoot.FindChildComponent<UIText>(_btnPopUpBg.transform, "_txtMent");
        }
    }

    public void Setup(int missionCode)
    {
        if (_txtMission != null)
        {
            _txtMission.SetText(missionCode, "title");
        }

        if (_txtMent != null)
        {
            _txtMent.SetText(missionCode, "description");
        }

        Open();

        // Input stays blocked until CloseProccess sets it back to All.
        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.None);
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.ChangeState(Constants.ObjectState.ActorBossDirection, true);
    }

    private void LateUpdate()
    {
        if (_isOpened && _show)
        {
            // Real time is used so the two-second display does not depend on Time.timeScale.
            if (Time.realtimeSinceStartup - _openTime > _showTime)
            {
                Close();
            }
        }

        // Until shown, a field scene waits for field loading to finish before starting the
        // countdown; any other scene starts it at once.
        if (!_show)
        {
            if (SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene())
            {
                if (SingletonGameObjectBase<FieldPlayManager>.Instance._FieldLoadingComplete == false)
                {
                    _show = false;
                }
                else
                {
                    _show = true;
                    _openTime = Time.realtimeSinceStartup;
                }
            }
            else
            {
                _show = true;
                _openTime = Time.realtimeSinceStartup;
            }
        }
    }

    protected void OnClickOk(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Other pointers are detargeted, leaving only the one that tapped.
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            OnClickOk();
        }
    }

    private void OnClickOk()
    {
        UIContainerRoot.PlayClickAction(_btnBg.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
        Close();
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName());
        // The idle state chosen depends on whether auto play is on.
        if (SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto)
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.ChangeState(Constants.ObjectState.AutoPlayerIdle, true);
        }
        else
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.ChangeState(Constants.ObjectState.ActorIdle, true);
        }
        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
    }

    protected void OnDisable()
    {
        // Clears the boss direction set in _Awake.
        SingletonGameObjectBase<FieldPlayManager>.Instance.SetBossDirection(false);
    }
}
