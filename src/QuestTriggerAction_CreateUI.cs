/*
 * Opens a UI by type name. The name is resolved to a type, and that type's public parameterless
 * Create method is invoked with no target, so that method must be static.
 */
using UnityEngine;
using System.Reflection;

public class QuestTriggerAction_CreateUI : QuestTriggerActionBase
{
    [SerializeField]
    protected string _UIName;

    protected override void TriggerActionProccess()
    {
        if (!string.IsNullOrEmpty(_UIName))
        {
            // An empty name, an unknown type, or a type without such a method each logs an error
            // instead of throwing.
            System.Type type = TypesConstants.GetType(_UIName);
            if (type != null)
            {
                MethodInfo methodInfo = type.GetMethod("Create", new System.Type[] { });

                if (methodInfo != null)
                {
                    methodInfo.Invoke(null, null);
                }
                else
                {
                    Debug.LogError(type.ToString() + " , Method Type Info Null!");
                }
            }
            else
            {
                Debug.LogError("not exsit ui : " + _UIName);
            }
        }
        else
        {
            Debug.LogError("not exsit ui : " + _UIName);
        }
    }
}
