/*
 * Creates a guide text UI that shows a ment code, anchored at a transform taken from the first
 * linked object parameter, with an offset, width, lifetime, name and background type.
 */
using UnityEngine;

public class QuestTriggerAction_CreateGuidText : QuestTriggerActionBase
{
    [SerializeField]
    protected int _mentCode = 0;

	[SerializeField]
    protected int _width = 0;



    [SerializeField]
    protected QuestTriggerObjectParameters _targetObject = null;

    [SerializeField]
    protected Vector3 _offsetPosition = Vector3.zero;

    [SerializeField]
    protected string _path = "none";

    [SerializeField]
    protected float _aliveTime = 1f;

    [SerializeField]
    protected string _uidName;

    [SerializeField]
    protected UIGuideText.BGType _bgType;

    protected override void TriggerActionProccess()
    {
        // Codes of zero or less mean no text, so nothing is created.
        if (_mentCode <= 0)
            return;

        Transform targetTransform = null;
        // The anchor defaults to the object's own transform and switches to the child at the path
        // when one is found. With no object, the text gets a null transform.
        if(_targetObject != null)
        {
            Component targetObject = _targetObject.GetFirstParameter() as Component;
            if(targetObject != null)
            {
                targetTransform = targetObject.transform;
                Transform findedTransform = GameUtil.FindChildByPath(targetObject.transform, _path);
                if(findedTransform != null)
                {
                    targetTransform = findedTransform;
                }
            }
        }
        UIGuideText.Create(_width, _mentCode, targetTransform, _offsetPosition, _aliveTime, _uidName, _bgType);
    }
}
