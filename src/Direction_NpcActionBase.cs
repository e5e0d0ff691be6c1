/*
 * Init registers the stage command controller, then initializes qualification.
 */
using UnityEngine;

public class Direction_NpcActionBase : DirectionBase
{
    public void Init()
    {
        AddStageCommandController();
        InitQualification();
    }
}
