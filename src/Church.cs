/*
 * Village building that places its table-defined NPC at a fixed local offset, enters a single
 * active state once its mesh components are set up, and sends its first entrance-menu action to
 * the consumable item shop.
 */
using UnityEngine;

public class Church : BuildingBase
{
    protected override void InitNpcController()
    {
        int npcCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "npc_code");
        this._NpcController = BuildingNpcController.Create(this, npcCode, new Vector3(0.015f, 0f, 0.03f), new Quaternion(0f, 0f, 0f, 0f));
    }

    public override void InitStateMachine()
    {
        ChurchActiveState activeState = new ChurchActiveState(this);
        this._StateMachine.AddState(Constants.ObjectState.BuildingActive, activeState);

        ChangeState(Constants.ObjectState.BuildingActive);
    }

    protected override void BuildingAction1()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ConsumableItemShop);
    }
}
