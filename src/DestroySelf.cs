/*
 * Destroys its own GameObject through the ResourceManager singleton when asked.
 */
using UnityEngine;

public class DestroySelf : MonoBehaviour
{
    public void DestroyObject()
    {
        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this.gameObject);
    }
}
