/*
 * Defers the special action the same way. Enter only stores the base Enter in the owner's
 * _CompleteAction, so the effect, HP bar removal and idle effect removal wait until it is invoked.
 * Once the effect ends, the camera moves back to the character.
 */
using UnityEngine;

public class DefenseObjectDailyDungeonSpecialAction : DefenseObjectSpecialAction
{
    public DefenseObjectDailyDungeonSpecialAction(StageObjectBase owner) : base(owner)
    {
    }

    public override void Enter()
    {
        DefenseObjectDailyDungeon dailyDungeonObject = _DefenseObject as DefenseObjectDailyDungeon;

        if (dailyDungeonObject)
        {
            dailyDungeonObject._CompleteAction = CompleteAction;
        }
    }

    void CompleteAction()
    {
        base.Enter();
    }

    public override void ClearComplete()
    {
        DailyDungeonMovingAction action = SingletonGameObjectBase<ModeDailyDungeonManager>.Instance._DailyDungeonMovingAction;
        action.StartCameraMove(DailyDungeonMovingAction.CrystalAction.MoveCameraToCharacter);
    }
}
