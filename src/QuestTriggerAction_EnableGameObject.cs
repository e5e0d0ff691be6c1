/*
 * Shows or hides a scene object when the trigger fires. The first parameter, if it is a Component,
 * is the anchor, and either the anchor or a child found under it by path is set active or
 * inactive.
 */
using UnityEngine;

public class QuestTriggerAction_EnableGameObject : QuestTriggerActionBase
{
    [SerializeField]
    protected QuestTriggerParameters _questTriggerParameters;

    [SerializeField]
    protected string _targetPath;

    [SerializeField]
    protected bool _isEnable;

    protected override void TriggerActionProccess()
    {
        if(_questTriggerParameters == null)
        {
            return;
        }

        var target = _questTriggerParameters.GetFirstParameter() as Component;

        if(target != null)
        {
            // An empty path targets the anchor itself, while a path that finds no child changes
            // nothing rather than falling back to the anchor.
            if(!string.IsNullOrEmpty(_targetPath))
            {
                var child = GameUtil.FindChildByPath(target.transform, _targetPath);
                if (child != null)
                {
                    child.gameObject.SetActive(_isEnable);
                }
            }
            else
            {
                target.gameObject.SetActive(_isEnable);
            }
        }
    }
}
