/*
 * Plays a monster's spawn-in. The monster is shrunk to zero on Enter and given its full scale on
 * the first Update. The navigation agent stays off until the start animation ends, then the state
 * changes to idle.
 */
using Ralrerix;
using UnityEngine;

public class MonsterStartState : BaseMonsterState
{
    protected bool bbk;
    // The raid start states keep the same first-Update flag under these names.
    protected bool _bScaleComplate;
    protected bool _isChangeScale;
    public MonsterStartState(MonsterRootBase owner) : base(owner)
    {
    }

    public override void Enter()
    {
        bbk = false;

        // Zero scale hides the model until the first Update.
        _owner.transform.localScale = new Vector3(0, 0, 0);

        _owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.start_001), WrapMode.Once, false);
        // The agent stays disabled while the start animation plays, so navigation does not move
        // the monster.
        _owner._NavAgentController.enabled = false;
    }

    public override void Update()
    {
        if (!bbk)
        {
            bbk = true;
            _owner.transform.localScale = Vector3.one * _owner._Scale;
        }
        
        // The state waits until the start animation stops playing.
        if (!_owner._AnimationController._IsPlaying)
        {
            _owner._NavAgentController.enabled = true;
            _owner.ChangeState(Constants.ObjectState.ActorIdle, true);
        }
    }
}
