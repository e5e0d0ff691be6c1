/// <summary>
/// When the owner is a HydraBase with _useRoar set and the boss raid combat has started, clears the
/// flag and switches to ActorSkillAction4, so the roar runs only once. Otherwise it runs the normal
/// next-action thinking.
/// </summary>
public class HydraBaseNextActionThinkState : MonsterNextActionThinkState
{
    public HydraBaseNextActionThinkState(MonsterRootBase owner) : base(owner)
    {
    }

	public override void Update()
	{
		HydraBase hydra = _owner as HydraBase;
		if ( hydra != null && hydra._useRoar 
			&& SingletonGameObjectBase<BossRaidManager>.Instance._StartCombat )
		{
			hydra._useRoar = false;
			_owner.ChangeState( Constants.ObjectState.ActorSkillAction4 );
		}
		else
		{
			base.Update();
		}
	}
}
