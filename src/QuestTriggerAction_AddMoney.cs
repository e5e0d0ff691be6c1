/*
 * Asks the server, through the character protocol, to change gem, gold and powder by the inspector
 * amounts, passing zero between gold and powder and no callback.
 */
using UnityEngine;

public class QuestTriggerAction_AddMoney : QuestTriggerActionBase
{
    [SerializeField]
    private int gold = 0;

    [SerializeField]
    private int gem = 0;

    [SerializeField]
    private int powder = 0;

    protected override void TriggerActionProccess()
    {
        ProtocolManager.Instance.characterProtocol.RequestChangeMoney(gem, gold, 0, powder, null);
    }
}
