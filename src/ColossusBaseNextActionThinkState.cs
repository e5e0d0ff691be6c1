/// <summary>
/// When the colossus has its _useRoar flag set, this think state clears the flag and forces skill
/// action 4; otherwise it runs the normal next-action thinking.
/// </summary>
public class ColossusBaseNextActionThinkState : MonsterNextActionThinkState
{
    public ColossusBaseNextActionThinkState(MonsterRootBase owner)
        : base(owner)
    {

    }

    public override void Update()
    {
        ColossusBase owner = _owner as ColossusBase;
        if (owner != null && owner._useRoar)
        {
            owner._useRoar = false;
            _owner.ChangeState(Constants.ObjectState.ActorSkillAction4, true);
        }
        else
        {
            base.Update();
        }
    }
}
