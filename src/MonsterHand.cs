/*
 * Drives a hand trap that idles until it has a target and then attacks. It finds its effect and
 * body transforms by name, sets up an animation controller on the body, and registers either the
 * single-player or the party-play set of states, starting in CommonIdle. CheckTarget drops a
 * target that has died or left sight. GetEffectPathKey maps effect names to keys. The attack sound
 * is kept as one tracked looping clip.
 */
using UnityEngine;

public class MonsterHand : TrapBase
{
    public Transform _EffectDummy;
    public Transform _MonsterHandBody;

    public OBTARIX.Audio _atkAudio;

    public override void InitMeshObjectComponent()
    {
        if (_EffectDummy == null)
        {
            // Looks up by name any transform that was not already assigned.
            _EffectDummy = GameUtil.FindTransformByName(transform, "Effect_dummy");
        }
        if (_MonsterHandBody == null)
        {
            _MonsterHandBody = GameUtil.FindTransformByName(transform, "Monsterhand_Body");
        }

        // The body transform must be found by this point. The controller is taken from the body's
        // children or, failing that, added to the body itself.
        _AnimationController = _MonsterHandBody.GetComponentInChildren<AnimationControllerBase>();

        if (_AnimationController == null)
        {
            _AnimationController = _MonsterHandBody.gameObject.AddComponent<AnimationControllerBase>();
        }

        _AnimationController.Initialize(this, "monsterhand_", "Characters/Monster/Prop_monster/Monster_hand/Animation/");
        

        if (_EffectDummy == null)
        {
            _EffectDummy = GameUtil.FindTransformByName(transform, "Effect_dummy");
        }
        if (_MonsterHandBody == null)
        {
            _MonsterHandBody = GameUtil.FindTransformByName(transform, "Monsterhand_Body");
        }
    }
    public override void InitStateMachine()
    {
        if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay == false)
        {
            // Both state sets share MonsterHandAttackState; only party play adds CommonReadyOrder.
            _StateMachine.SetGlobalState(new MonsterHandGlobalState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonIdle, new MonsterHandIdleState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonAttack, new MonsterHandAttackState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonAttackDelay, new MonsterHandAttackDelayState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonEnd, new MonsterHandEndGameState(this));
        }
        else
        {
            _StateMachine.SetGlobalState(new ObdeniaMonsterHandGlobalState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonIdle, new ObdeniaMonsterHandIdleState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonAttack, new MonsterHandAttackState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonAttackDelay, new ObdeniaMonsterHandAttackDelayState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonEnd, new ObdeniaMonsterHandEndGameState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonReadyOrder, new ObdeniaMonsterHandReadyOrderState(this));
        }

        ChangeState(Constants.ObjectState.CommonIdle);
    }

    protected override void _Spawn()
    {
        base._Spawn();
        // On spawn, any transform that is still missing is looked up again.
        if (_EffectDummy == null)
        {
            _EffectDummy = GameUtil.FindTransformByName(transform, "Effect_dummy");
        }
        if (_MonsterHandBody == null)
        {
            _MonsterHandBody = GameUtil.FindTransformByName(transform, "Monsterhand_Body");
        }
    }

    public override int GetEffectPathKey(string effectName)
    {
        int index = 0;

        // Names are lowercased first, so Effect01_Start maps to 563303. An unknown name leaves
        // index at 0 and falls back to the base lookup. MonsterHandEffect lists the same four
        // keys.
        switch (effectName.ToLower())
        {
            case "atkzone_loop":
                index = 563300;
                break;
            case "effect01_start":
                index = 563303;
                break;
            case "effect01_loop":
                index = 563302;
                break;
            case "effect01_end":
                index = 563301;
                break;
        }

        if (index == 0)
        {
            return base.GetEffectPathKey(effectName);
        }

        return index;
    }
    public bool CheckTarget()
    {
        if (_TargetObject != null)
        {
            // In party play, a client that is not the net master keeps its target without any
            // distance check.
            if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay == true)
            {
                if (SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == false)
                {
                    return true;
                }
            }

            // Distance is measured on the ground plane with height ignored, then reduced by the
            // target's radius. A hand at (0,5,0) and a target at (3,0,4) with radius 1 give 5 - 1
            // = 4. An overlapping target is clamped to 0.
            float dist = Vector3.Distance(new Vector3(transform.position.x, 0f, transform.position.z), new Vector3(_TargetObject.transform.position.x, 0f, _TargetObject.transform.position.z)) - _TargetObject._Radius;

            if (dist < 0f)
            {
                dist = 0f;
            }
            // A target beyond _NotifySight, or a dead one, is removed from the threat list if it
            // is an Actor, then cleared, and false is returned.
            if (dist > _NotifySight || _TargetObject._IsDie == true)
            {
                if (_TargetObject is Actor)
                {
                    _ThreatLevelList.RemoveTarget(_TargetObject as Actor);
                }
                ChangeTarget(null);
                return false;
            }

            return true;
        }

        return false;
    }

    public void PlayAtkSound()
    {
        // Stopping first keeps only one looping attack clip tracked in _atkAudio.
        StopAtkSound();
        _atkAudio = _ObjectAudioController.PlaySound(454405, 1f, "monsterhand_atk01_loop", true);
    }

    public void StopAtkSound()
    {
        if (_atkAudio != null)
        {
            SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(_atkAudio);
            // Clearing the reference makes a repeated StopAtkSound call do nothing.
            _atkAudio = null;
        }
    }
}
