using UnityEngine;

/// <summary>
/// The global name of OBTARIX.SingletonGameObjectBase: both names share one instance per T,
/// because the statics live in the OBTARIX base.
/// </summary>
public class SingletonGameObjectBase<T> : OBTARIX.SingletonGameObjectBase<T> where T : Component, ISingletonBase
{
}
