/*
 * Completes once the target spawn object, if it is a Monster or NPC, has spawned and its actor is
 * in combat or dead.
 */
using UnityEngine;
using Constants;

public class Qualification_ActorCombat : QualificationBase
{
    ////////////////////////////////////////////////////////////////////////////
    // Using field variable
    ////////////////////////////////////////////////////////////////////////////
    public SpawnObject _TargetObject = null;

    ////////////////////////////////////////////////////////////////////////////
    // Control
    ////////////////////////////////////////////////////////////////////////////
    [HideInInspector]
    protected override void CheckQualification()
    {
        if (_TargetObject == null)
        {
            return;
        }

        // Other categories return on every check, so the condition never completes.
        CodeTableCategory category = Constans.GetCategory(_TargetObject._ObjectCode);
        switch (category)
        {
            case CodeTableCategory.Monster:
            case CodeTableCategory.NPC:
                break;

            default:
                return;
        }

        // Nothing is checked before spawning finishes.
        if (!_TargetObject._IsSpawnComplete)
        {
            return;
        }

        // A root that is gone or is not an Actor casts to null and counts as done.
        Actor monster = _TargetObject._ObjectRoot as Actor;

        if (monster == null)
        {
            Complete();
            return;
        }

        if (monster._IsCombat || monster._IsDie)
        {
            Complete();
        }
    }
}
