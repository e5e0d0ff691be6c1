/*
 * Base class for states typed by a reference type T; every hook does nothing, IsAbleChange returns
 * true and OnMessage returns false, so subclasses override only what they use.
 */
using UnityEngine;

public class State<T> where T : class
{
    public State()
    {

    }

    public virtual void Enter()
    {

    }

    public virtual void Update()
    {

    }

    public virtual void LateUpdate()
    {

    }

    public virtual void Leave()
    {

    }

    public virtual bool IsAbleChange()
    {
        return true;
    }

    public virtual bool OnMessage(T sender, BaseEvent evt)
    {
        return false;
    }

    public virtual void SetActionValue(params object[] args)
    {

    }
}
