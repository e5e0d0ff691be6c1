/*
 * Defers the standard destruction sequence. Entering only stores the base Enter in the owner's
 * _CompleteAction and switches the dungeon manager to FailDefenseObject, so the destroy effect
 * starts only when that action is invoked. When destruction finishes, the camera moves back to the
 * character.
 */
using UnityEngine;

public class DefenseObjectDailyDungeonDestroyState : DefenseObjectDestroyState
{
    public DefenseObjectDailyDungeonDestroyState(StageObjectBase owner) : base(owner)
    {
    }

    public override void Enter()
    {
        DefenseObjectDailyDungeon dailyDungeonObject = _DefenseObject as DefenseObjectDailyDungeon;

        if (dailyDungeonObject)
        {
            dailyDungeonObject._CompleteAction = CompleteAction;
        }

        SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.ChangeState(ModeDailyDungeonConstants.ModeDailyDungeonStateType.FailDefenseObject);
    }

    void CompleteAction()
    {
        base.Enter();
    }

    public override void DestroyComplete()
    {
        DailyDungeonMovingAction action = SingletonGameObjectBase<ModeDailyDungeonManager>.Instance._DailyDungeonMovingAction;
        action.StartCameraMove(DailyDungeonMovingAction.CrystalAction.MoveCameraToCharacter);
    }
}
