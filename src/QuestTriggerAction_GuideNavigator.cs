/*
 * Drives the hero's zone gate navigator in one of three modes, checked in order. With _isNextZone
 * set, it advances to the next target; otherwise, with a target list, it points at the first
 * parameter's object; otherwise it hides the navigator if one exists.
 */
using UnityEngine;

public class QuestTriggerAction_GuideNavigator : QuestTriggerActionBase
{
    [SerializeField]
    protected bool _isNextZone;

    [SerializeField]
    protected QuestTriggerParameters _target;

    protected override void TriggerActionProccess()
    {
        // _isNextZone takes priority, so a configured _target is ignored whenever it is set.
        if(_isNextZone)
        {
            if(SingletonGameObjectBase<CharacterManager>.Instance._Hero != null && SingletonGameObjectBase<CharacterManager>.Instance._Hero._ZoneGateNavigator != null)
            {
                SingletonGameObjectBase<CharacterManager>.Instance._Hero._ZoneGateNavigator.SetNextTarget();
            }
        }
        else if(_target != null)
        {
            ObjectBase objectBase = _target.GetFirstParameter() as ObjectBase;

            if(objectBase != null)
            {
                // The navigator is created on demand before Show and SetTarget are called, so the
                // target can be assigned even when the hero had no navigator yet.
                if(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ZoneGateNavigator == null)
                {
                    SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateZoneGateNavigator();
                }

                ZoneGateNavigator.Show();
                SingletonGameObjectBase<CharacterManager>.Instance._Hero._ZoneGateNavigator.SetTarget(objectBase.transform);
            }
        }
        else
        {
            if(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ZoneGateNavigator != null)
            {
                ZoneGateNavigator.Hide();
            }
        }
    }
}
