/*
 * Singleton component with one public method whose body is empty, so calling it has no effect.
 */
using UnityEngine;


public class DoActionManager : SingletonGameObjectBase<DoActionManager>
{
    public void AddDoAction()
    {
        
    }
}
