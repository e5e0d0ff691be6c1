/*
 * Like the spawn-group count, but over every spawn group of a zone. Each Monster or NPC spawn
 * object, plus any with object code 400 whatever its category, counts when its actor is in
 * _ActorState. The total is kept in _currentCount so GetQualificationInfo can show progress.
 * Completion compares the total with _Count as at least (_IsHigher) or at most. In the editor,
 * _IsAll sets _Count to the number of such spawn objects in the zone's groups.
 */
using UnityEngine;
using Constants;
using System.Text;

[ExecuteInEditMode]
public class Qualification_ActorStateCountInZone : QualificationBase
{
    ////////////////////////////////////////////////////////////////////////////
    // Using field variable
    ////////////////////////////////////////////////////////////////////////////
    public ZoneController _TargetZone = null;

    public Constants.ObjectState _ActorState = Constants.ObjectState.None;

    public int _Count = 0;
    /// <summary>
    /// Recomputed from zero on every check; it serves only as a progress value for display.
    /// </summary>
    private int _currentCount = 0;

    [HideInInspector]
    public bool _IsHigher = true;

    public bool _IsAll = true;

    ////////////////////////////////////////////////////////////////////////////
    // Initialize
    ////////////////////////////////////////////////////////////////////////////
    protected override void UpdateChildInEditor()
    {
        if (!Application.isPlaying)
        {
            if (_IsAll)
            {
                int monsterCount = 0;

                if (_TargetZone == null)
                    return;

                // Editor counting walks the hierarchy of each group under the zone.
                SpawnGroupController[] spawnGroup = _TargetZone.GetComponentsInChildren<SpawnGroupController>();
                for (int i = 0; i < spawnGroup.Length; i++)
                {
                    SpawnObject[] spawnObjects = spawnGroup[i].GetComponentsInChildren<SpawnObject>();
                    for (int j = 0; j < spawnObjects.Length; j++)
                    {
                        if (spawnObjects[j]._ObjectCode == 400)
                        {
                            monsterCount += 1;
                            continue;
                        }

                        CodeTableCategory category = Constans.GetCategory(spawnObjects[j]._ObjectCode);
                        switch (category)
                        {
                            case CodeTableCategory.Monster:
                            case CodeTableCategory.NPC:
                                monsterCount += 1;
                                break;

                            default:
                                break;
                        }
                    }
                }

                // This replaces whatever _Count held before.
                _Count = monsterCount;
            }
        }
    }

    ////////////////////////////////////////////////////////////////////////////
    // Control
    ////////////////////////////////////////////////////////////////////////////
    protected override void CheckQualification()
    {
        _currentCount = 0;

        // Without a zone the count stays 0 and no comparison is made.
        if (_TargetZone == null)
            return;

        // Runtime counting uses the zone's group list and each group's spawn list.
        SpawnGroupController[] spawnGroup = _TargetZone._SpawnObjectGroupList;
        for (int i = 0; i < spawnGroup.Length; i++)
        {
            SpawnObject[] spawnObjects = spawnGroup[i]._SpawnObjectList;
            for (int j = 0; j < spawnObjects.Length; j++)
            {
                // Code 400 skips the category filter and goes straight to the spawn check.
                if (spawnObjects[j]._ObjectCode == 400)
                {
                }
                else
                {
                    CodeTableCategory category = Constans.GetCategory(spawnObjects[j]._ObjectCode);
                    switch (category)
                    {
                        case CodeTableCategory.Monster:
                        case CodeTableCategory.NPC:
                            break;

                        default:
                            continue;
                    }
                }

                // Objects that have not spawned add nothing to the count.
                if (!spawnObjects[j]._IsSpawnComplete)
                {
                    continue;
                }

                Actor monster = spawnObjects[j]._ObjectRoot as Actor;
                Constants.ObjectState monsterState = Constants.ObjectState.None;

                // A root that is gone or is not an Actor counts as ActorDie.
                if (monster == null)
                {
                    monsterState = Constants.ObjectState.ActorDie;
                }
                else
                {
                    monsterState = monster._StateMachine._CurrentKey;
                }

                if (monsterState == _ActorState)
                {
                    _currentCount += 1;
                }
            }

        }

        // For example, with 5 required dead and _IsHigher set, 4 dead keeps waiting and 5
        // completes.
        if (_IsHigher)
        {
            if (_currentCount >= _Count)
            {
                Complete();
            }
        }
        else
        {
            if (_currentCount <= _Count)
            {
                Complete();
            }
        }
    }

    public override string GetQualificationInfo()
    {
        StringBuilder builder = new StringBuilder();
        // Gives the component's ToString followed by " : current/required", for example ending in
        // " : 2/5".
        builder.Append(ToString());
        builder.Append(" : ");
        builder.Append(_currentCount.ToString());
        builder.Append("/");
        builder.Append(_Count.ToString());

        return builder.ToString();
    }
}
