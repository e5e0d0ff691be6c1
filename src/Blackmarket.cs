/*
 * Village building that reads its NPC code from the data table row for its object code and places
 * that NPC's controller at a fixed local offset. Once its mesh components are ready, it registers
 * and enters a single active state, and it sends its first entrance-menu action to the gacha shop
 * content.
 */
using UnityEngine;

/// <summary>
/// 블랙마켓.
/// Caution: 변경시 UIRaderState, UICombatSelectBuilding.BuildingAction, Colosseum001.asset 확인 요망
/// </summary>
public class Blackmarket : BuildingBase
{
    protected override void InitNpcController()
    {
        int npcCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "npc_code");
        // The offset is in this building's local space, because BuildingNpcController.Init parents
        // the controller to the building before applying it.
        _NpcController = BuildingNpcController.Create(this, npcCode, new Vector3(0.008873845f, 0.004280956f, 0.03658149f), new Quaternion(0f,0f,0f,0f));
    }

    public override void InitStateMachine()
    {
        BlackmarketActiveState activeState = new BlackmarketActiveState(this);
        this._StateMachine.AddState(Constants.ObjectState.BuildingActive, activeState);

        ChangeState(Constants.ObjectState.BuildingActive);
    }

    protected override void Entering()
    {
        base.Entering();        
    }

    protected override void BuildingAction1()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GachaShop);
    }
}
