/*
 * Shared base for zone directions that pause the fight while a direction plays. Enter raises the
 * boss-direction flag, takes the hero, turns off its fever effect, sets every living actor's force
 * group to None, locks input and resets _step. Leave undoes each of these and puts the hero into
 * ActorIdle, or into AutoPlayerIdle under auto play. Init registers the stage command controller
 * before setting up qualifications. The actor changes stay paired only when subclasses call both
 * base.Enter and base.Leave.
 */
using UnityEngine;
using System.Collections.Generic;

public class Direction_ZoneBase : DirectionBase
{
    /// <summary>
    /// Set in Enter and used by subclasses and by Leave, so Leave depends on Enter having run
    /// first.
    /// </summary>
    protected Player _player;

    List<Actor> _ActorList;
    /// <summary>
    /// Saved force groups keyed by _UniqueCode. Dictionary.Add throws on a repeated key, so
    /// starting a second time without an end in between fails.
    /// </summary>
    Dictionary<int, Constants.ForceGroupType> _dicActorForceGroup;

    public void Init()
    {
        AddStageCommandController();

        InitQualification();
    }

    protected override void Enter()
    {
        base.Enter();
        SingletonGameObjectBase<FieldPlayManager>.Instance.SetBossDirection(true);
        _player = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
        _player.SetScreenFeverEffectActive(false);
        ActorDirectionStart();

        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.None);
        // Subclass step machines always begin at 0 on each entry.
        _step = 0;
    }

    protected override void Leave()
    {
        base.Leave();
        SingletonGameObjectBase<FieldPlayManager>.Instance.SetBossDirection(false);

        _player.SetScreenFeverEffectActive(true);
        ActorDirectionEnd();

        if( SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto )
        {
            _player.ChangeState( Constants.ObjectState.AutoPlayerIdle );
        }
        else
        {
            _player.ChangeState(Constants.ObjectState.ActorIdle);
        }

        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
    }

    /// <summary>
    /// Each living actor's force group is saved by unique code before being set to None;
    /// ActorDirectionEnd clears the saved codes again.
    /// </summary>
    protected void ActorDirectionStart()
    {
        List<Actor> list = SingletonGameObjectBase<ObjectManager>.Instance.GetActorsList();
        if (list == null || list.Count <= 0)
        { 
            return; 
        }

        if (_ActorList == null)
        {
            _ActorList = new List<Actor>();
        }

        if (_dicActorForceGroup == null)
        {
            _dicActorForceGroup = new Dictionary<int, Constants.ForceGroupType>();
        }
        
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null || list[i]._IsDie == true)
            {
                continue;
            }

            _ActorList.Add(list[i]);
            _dicActorForceGroup.Add(list[i]._UniqueCode, list[i]._ForceGroup);
            list[i].ChangeForceGroup(Constants.ForceGroupType.None);
        }
    }

    protected void ActorDirectionEnd()
    {
        if (_ActorList == null || _ActorList.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < _ActorList.Count; i++)
        {
            // Actors that died during the direction get no group change back, but their entries
            // are still dropped by the clears below.
            if (_ActorList[i] == null || _ActorList[i]._IsDie == true)
            {
                continue;
            }

            if (!_dicActorForceGroup.ContainsKey(_ActorList[i]._UniqueCode))
            {
                continue;
            }

            _ActorList[i].ChangeForceGroup(_dicActorForceGroup[_ActorList[i]._UniqueCode]);
        }

        _ActorList.Clear();
        _dicActorForceGroup.Clear();
    }
}
