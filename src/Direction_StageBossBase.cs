/*
 * Common base for boss directions. DirectionProccess finishes at once when no boss spawn objects
 * are set; otherwise it hands each call to StepProccess, which subclasses override. The default
 * StepProccess puts the hero into ActorBossDirection in party or fake-party play and keeps the
 * fake hero waiting.
 */
using UnityEngine;

public class Direction_StageBossBase : Direction_ZoneBase
{
    public SpawnObject[] _bossObject;

    protected override void Enter()
    {
        base.Enter();
    }

    protected override void Leave()
    {
        base.Leave();
    }

    protected override void DirectionProccess()
    {
        if (_bossObject == null)
        {
            _IsDirectionComplete = true;
            return;
        }

        StepProccess();
    }

    protected virtual void StepProccess()
    {
        if( SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay == true ||
            SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty == true )
        {
            // Checked first because this runs on every call and the state should only be entered
            // once.
            if( _player._CurrentStateKey != Constants.ObjectState.ActorBossDirection )
            {
                _player.ChangeState( Constants.ObjectState.ActorBossDirection );
            }

            if( SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty == true )
            {
                SingletonGameObjectBase<FieldPlayManager>.Instance.WaitFakeHero(true);
            }
        }
    }
}
