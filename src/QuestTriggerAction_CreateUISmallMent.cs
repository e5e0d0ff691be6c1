/*
 * Shows a small ment popup for an NPC code and a ment code, attached to the first linked
 * parameter's transform with an anchor, offset, clickability and duration. An existing small ment
 * container is set up again instead of a second one being created.
 */
using UnityEngine;

public class QuestTriggerAction_CreateUISmallMent : QuestTriggerActionBase
{
    [SerializeField]
    private int _npcCode = 0;
    [SerializeField]
    private int _mentCode = 0;
    [SerializeField]
    private QuestTriggerParameters _targetObject = null;
    [SerializeField]
    private UIConstants.Anchor _anchor;
    [SerializeField]
    private Vector3 _offset = Vector3.zero;
    [SerializeField]
    private bool _isClickAble;

    /// <summary>
    /// Defaults to -1; the value is passed on unchanged to both Create and SetUp.
    /// </summary>
    [SerializeField]
    private float _duration = -1f;

    protected override void TriggerActionProccess()
    {
        UISmallMent uiSmallMent = null;

        Component targetObject  = null;
        Transform  targetTransform = null;
        // Without a parameter list, or with a non-Component first entry, the popup gets a null
        // target transform.
        if(_targetObject != null)
        {
            targetObject = _targetObject.GetFirstParameter() as Component;
            if(targetObject != null)
            {
                targetTransform = targetObject.transform;
            }
        }

        if (!SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISmallMent.GetDefaultName()))
        {
            uiSmallMent = UISmallMent.Create(_npcCode, _mentCode, targetTransform, _anchor, _offset, _isClickAble, _duration);
        }
        else
        {
            uiSmallMent = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISmallMent.GetDefaultName()) as UISmallMent;
            uiSmallMent.SetUp(_npcCode, _mentCode, targetTransform, _anchor, _offset, _isClickAble, _duration);
        }
    }

    /// <summary>
    /// These setters let other code choose the NPC and the ment before the action fires.
    /// </summary>
    public void SetNpcCode(int code)
    {
        _npcCode = code;
    }

    public void SetMentCode(int code)
    {
        _mentCode = code;
    }
}
