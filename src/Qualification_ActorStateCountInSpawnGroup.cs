/*
 * Counts the Monster and NPC spawn objects of one spawn group whose actor is in _ActorState. It
 * completes when that count is at least _Count (_IsHigher) or at most _Count. In the editor with
 * _IsAll set, _Count becomes the number of Monster and NPC spawn objects under the group.
 */
using UnityEngine;
using Constants;

[ExecuteInEditMode]
public class Qualification_ActorStateCountInSpawnGroup : QualificationBase
{
    ////////////////////////////////////////////////////////////////////////////
    // Using field variable
    ////////////////////////////////////////////////////////////////////////////
    public SpawnGroupController _TargetGroup = null;

    /// <summary>
    /// A spawned object whose root is no longer an Actor counts as ActorDie.
    /// </summary>
    public Constants.ObjectState _ActorState = Constants.ObjectState.None;

    public int _Count = 0;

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

                if (_TargetGroup == null)
                    return;

                // Finds active spawn objects on the group itself and in all its children.
                SpawnObject[] spawnObjects = _TargetGroup.GetComponentsInChildren<SpawnObject>();
                for (int i = 0; i < spawnObjects.Length; i++)
                {

                    CodeTableCategory category = Constans.GetCategory(spawnObjects[i]._ObjectCode);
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

                // This overwrites any hand-entered _Count whenever it runs.
                _Count = monsterCount;
            }
        }
    }

    ////////////////////////////////////////////////////////////////////////////
    // Control
    ////////////////////////////////////////////////////////////////////////////
    protected override void CheckQualification()
    {
        int currentCount = 0;
        // Runtime counting uses the group's _SpawnObjectList, not the hierarchy search used in the
        // editor.
        for (int i = 0; i < _TargetGroup._SpawnObjectList.Length; i++)
        {

            CodeTableCategory category = Constans.GetCategory(_TargetGroup._SpawnObjectList[i]._ObjectCode);
            switch (category)
            {
                case CodeTableCategory.Monster:
                case CodeTableCategory.NPC:
                    break;

                default:
                    continue;
            }

            if (!_TargetGroup._SpawnObjectList[i]._IsSpawnComplete)
            {
                // Objects that have not spawned yet add nothing to the count.
                continue;
            }

            Actor monster = _TargetGroup._SpawnObjectList[i]._ObjectRoot as Actor;
            Constants.ObjectState monsterState = Constants.ObjectState.None;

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
                currentCount += 1;
            }
        }

        // For example, _ActorState ActorDie with _Count 3 completes once three of them are dead or
        // gone. With _IsHigher false, a count of 0 before anything spawns already satisfies the
        // at-most test.
        if (_IsHigher)
        {
            if (currentCount >= _Count)
            {
                Complete();
            }
        }
        else
        {
            if (currentCount <= _Count)
            {
                Complete();
            }
        }

    }
}
