/*
 * HeavyHammer's states reuse the shared village NPC bases. The talking state changes which
 * interactions the owner offers during a conversation: entering it turns building entry off and
 * quest talk on.
 */
using UnityEngine;

public class HeavyHammerGlobalState : VillageNpcGlobalState
{
	public HeavyHammerGlobalState(VillageNpcBase owner) : base(owner)
	{
	}
}
public class HeavyHammerIdleState : VillageNpcIdleState
{
	public HeavyHammerIdleState(VillageNpcBase owner) : base(owner)
	{
	}
}
public class HeavyHammerWantToTalkState : VillageNpcWantToTalkState
{
	public HeavyHammerWantToTalkState(VillageNpcBase owner) : base(owner)
	{
	}
}

public class HeavyHammerTalkingState : VillageNpcTalkingState
{
    public HeavyHammerTalkingState(VillageNpcBase owner) : base(owner)
    {
    }

    public override void Enter()
    {
        // The base hook runs before the interaction switch.
        base.Enter();

        // 대장간
        _owner._ObjectInterectionController.EnableInterection(Constants.InterectionType.EnterBuilding, false);
        _owner._ObjectInterectionController.EnableInterection(Constants.InterectionType.TalkToQuest, true);
    }

    public override void Leave()
    {
        base.Leave();

        // 대장간
        _owner._ObjectInterectionController.EnableInterection(Constants.InterectionType.EnterBuilding, true);
        // This is Enter's pair reversed, so building entry returns and quest talk is withdrawn
        // once the conversation ends.
        _owner._ObjectInterectionController.EnableInterection(Constants.InterectionType.TalkToQuest, false);
    }
}
