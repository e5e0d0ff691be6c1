/*
 * Village building whose NPC code comes from the data table and whose NPC controller sits at its
 * own local offset. Setting up the state machine registers and enters one active state. The first
 * three entrance-menu actions go through the content execution manager to item enchanting, item
 * evolution and item level-up.
 */
using UnityEngine;

/// <summary>
/// 대장간.
/// Caution: 변경시 UIRaderState, UICombatSelectBuilding.BuildingAction, Colosseum001.asset 확인 요망
/// </summary>
public class Blacksmith : BuildingBase
{
    protected override void InitNpcController()
    {
        int npcCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "npc_code");
        _NpcController = BuildingNpcController.Create(this, npcCode, new Vector3(0.03926224f, 0.001865055f, 0.009300804f), new Quaternion(0f, 0f, 0f, 0f));
    }

    public override void InitStateMachine()
    {
        BlacksmithActiveState activeState = new BlacksmithActiveState(this);
        this._StateMachine.AddState(Constants.ObjectState.BuildingActive, activeState);

        ChangeState(Constants.ObjectState.BuildingActive);
    }

    protected override void Entering()
    {
        base.Entering();        
    }

    protected override void BuildingAction1()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.EnchantItem);
    }

    protected override void BuildingAction2()
    {
        // Evolution and level-up pass explicit trailing arguments, while enchanting uses the
        // one-argument form of the call.
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.EvolutionItem, null, null, string.Empty);
    }

    protected override void BuildingAction3()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.LevelUpItem, null, null, null);
    }
}
