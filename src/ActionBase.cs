/*
 * Serializable ScriptableObject base for actions that carry an instance ID, an action type and an
 * optional callback. Subclasses override DoItAction, and Compare sorts actions by ascending
 * instance ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ActionBase : ScriptableObject, IComparer<ActionBase>
{
    [SerializeField]
    protected int actionInstanceID;
    public int ActionInstanceID
    {
        get { return actionInstanceID; }
        protected set { actionInstanceID = value; }
    }

    [SerializeField]
    protected DoAction actionType;
    public DoAction Type
    {
        get { return actionType; }
        set { actionType = value; }
    }

    public System.Action callBack;

    public int Compare(ActionBase x, ActionBase y)
    {
        return x.ActionInstanceID.CompareTo(y.ActionInstanceID);
    }

    protected void CallBack()
    {
        // A null callback is skipped, so subclasses can call this unconditionally.
        if (null != callBack)
            callBack();
    }

    public virtual bool DoItAction()
    {
        return false;
    }
}
