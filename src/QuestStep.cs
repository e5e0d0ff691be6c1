/*
 * Subclasses of QuestStepBase: the global step adds nothing, and QuestStep adds a step order
 * value.
 */
using UnityEngine;

[ExecuteInEditMode]
public class QuestGlobalStep : QuestStepBase
{

}


[ExecuteInEditMode]
public class QuestStep : QuestStepBase
{
    public int Step_InEditorParam = 100;

    // Step 순서
    [HideInInspector]
    public int _Step = 100;
}
