/*
 * Shows a guide arrow on a UI object. The first parameter's Component is the default container,
 * and a child found by _path replaces it when one exists. The arrow is then created with the
 * serialized name, offset, rotation and alive time.
 */
using UnityEngine;

public class QuestTriggerAction_ShowUIGuideArrow : QuestTriggerActionBase
{
    [SerializeField]
    protected QuestTriggerObjectParameters _targetParameter;

    [SerializeField]
    protected Vector3 _offset;

    [SerializeField]
    protected float _rotate;

    [SerializeField]
    protected float _aliveTime = 1.0f;

    [SerializeField]
    protected string _uidName = "1";

    [SerializeField]
    protected string _path = string.Empty;



    protected override void TriggerActionProccess()
    {
        if (_targetParameter == null)
        {
            return;
        }

        Component target = _targetParameter.GetFirstParameter() as Component;
        if (target == null)
        {
            return;
        }

        GameObject container = target.gameObject;
        // When FindChildByPath returns null for the path, the arrow stays on the target's own
        // GameObject instead of failing.
        Transform component = GameUtil.FindChildByPath(target.transform, _path);
        if(component != null)
        {
            container = component.gameObject;
        }
        UIGuideArrow.Create(_uidName, container, _offset, _rotate, _aliveTime);
    }
}
