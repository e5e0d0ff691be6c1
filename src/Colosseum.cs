using OBTARIX;
using HS.Debug;
using UnityEngine;

/// <summary>
/// 콜로배움.
/// Caution: 변경시 UIRaderState, UICombatSelectBuilding.BuildingAction, Colosseum001.asset 확인 요망
/// </summary>
public class Colosseum : BuildingBase
{
    #region Member.

    protected bool _isBossrelay;

    #endregion

    protected override void InitNpcController()
    {
        int npcCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "npc_code");
        this._NpcController = BuildingNpcController.Create(this, npcCode, new Vector3(0.017f, 0f, 0.05f), new Quaternion(0f, 0f, 0f, 0f));
    }

    public override void InitStateMachine()
    {
        ColosseumActiveState activeState = new ColosseumActiveState(this);
        this._StateMachine.AddState(Constants.ObjectState.BuildingActive, activeState);

        ChangeState(Constants.ObjectState.BuildingActive);
    }

    /// <summary>
    /// base.Entering creates the entrance UI. Both mode buttons are then disabled until the server
    /// reply arrives, and OnModeStateReceived re-enables each one according to its mode's
    /// availability.
    /// </summary>
    protected override void Entering()
    {
        base.Entering();

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIBuildingEntrance.GetDefaultName()))
        {
            var uiBuildingEntrance = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBuildingEntrance.GetDefaultName()) as UIBuildingEntrance;
            if (uiBuildingEntrance != null)
            {
                uiBuildingEntrance.SetButtonControllEnable(UIBuildingEntrance.BtnName.Nomal, false);
                uiBuildingEntrance.SetButtonControllEnable(UIBuildingEntrance.BtnName.Top, false);
            }
        }

        // The request is sent even when no entrance UI exists; the callback checks for the UI
        // again.
        ProtocolManager.Instance.modeProtocol.RequestInformModeTicket(Constants.ModeType.pvp, OnModeStateReceived);
    }

    protected override void BuildingAction1()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PVP, null, null, null);
    }

    protected override void BuildingAction2()
    {
        // The notice popup is shown only when the asynchronous PVP content actually started.
        bool isSuccess = SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.AsyncPvp, null, null, null);
        if (isSuccess == true)
        {
            SingletonGameObjectBase<IgaworksManager>.Instance.ShowPopup(IgaworksManager.eNOTICE_POPUP_TYPE.MOED_ASYNC_PVP);
        }
    }

    /// <summary>
    /// On a failed reply both buttons stay disabled from Entering. The UI is looked up by name
    /// again, and nothing happens when it is no longer open.
    /// </summary>
    private void OnModeStateReceived(bool isSuccess)
    {
        if (isSuccess == false)
        {
            return;
        }

        UIBuildingEntrance uiBuildingEntrance = null;

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIBuildingEntrance.GetDefaultName()))
        {
            uiBuildingEntrance = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBuildingEntrance.GetDefaultName()) as UIBuildingEntrance;
        }

        if (uiBuildingEntrance == null)
        {
            return;
        }

        System.Collections.Generic.List<UIBtnModeState.ModeState_Info> stateInfoList = new System.Collections.Generic.List<UIBtnModeState.ModeState_Info>();
        
        {
            // Asynchronous PVP section, tied to the Top button. Remaining time is record time plus
            // ticket remain minus realtimeSinceStartup; for example 100 + 50 − 120 gives 30. The
            // remaining count is clamped at zero, so a limit of 5 with 7 used gives 0.
            if (SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo.IsSettlementTime() == false)
            {
                float remainTime = SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._RecordTime + SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._Ticket._TargetRemain - Time.realtimeSinceStartup;
                int maxCount = SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._Ticket._TargetLimit;
                int remainCount = (maxCount - SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._Ticket._Target) > 0 ? (maxCount - SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._Ticket._Target) : 0;

                stateInfoList.Add((UIBtnModeState.ModeState_Info)(new UIBtnModeState.Ticket_Info(ModeInfoManager.ModeType.AsyncPvp, 920233005, remainCount, maxCount, remainTime, 0)));

                uiBuildingEntrance.SetButtonControllEnable(UIBuildingEntrance.BtnName.Top, true);
            }
            else
            {
                stateInfoList.Add(new UIBtnModeState.Settlement_Info(ModeInfoManager.ModeType.AsyncPvp, 920233604, SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._SettlementStartTimeStr, SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._SettlementEndTimeStr, 920233608));
                uiBuildingEntrance.SetButtonControllEnable(UIBuildingEntrance.BtnName.Top, false);
            }
        }

        {
            // PVP section, tied to the Nomal button. Outside playable time it shows either the
            // settlement window or the available window and disables the button; inside playable
            // time it shows remaining and maximum entries and enables it.
            if (PVPSystem.EnteringState.IsPlayableTime() == false)
            {
                if (PVPSystem.EnteringState.IsSettlementTime() == true)
                {
                    stateInfoList.Add(new UIBtnModeState.Settlement_Info(ModeInfoManager.ModeType.Pvp, 920233601, PVPSystem.EnteringState._settlementStartTimeStr, PVPSystem.EnteringState._settlementEndTimeStr, 920233605));
                }
                else
                {
                    stateInfoList.Add(new UIBtnModeState.Settlement_Info(ModeInfoManager.ModeType.Pvp, 920236024, PVPSystem.EnteringState._availableStartTimeStr, PVPSystem.EnteringState._availableEndTimeStr, 0));
                }
                uiBuildingEntrance.SetButtonControllEnable(UIBuildingEntrance.BtnName.Nomal, false);
            }
            else
            {
                stateInfoList.Add(new UIBtnModeState.Ticket_Info(ModeInfoManager.ModeType.Pvp, 920233002, PVPSystem.EnteringState._remainEnterCount, PVPSystem.EnteringState._maxEnterCount));
                uiBuildingEntrance.SetButtonControllEnable(UIBuildingEntrance.BtnName.Nomal, true);
            }
        }
        
        // The list holds exactly two entries, the asynchronous PVP state followed by the PVP
        // state, because each section adds one entry on every path.
        UIBtnModeState.Create(stateInfoList);
    }
}
