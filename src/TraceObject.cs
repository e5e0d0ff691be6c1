/*
 * Keeps a game object at a fixed offset from a target transform each frame once SetOffset has been
 * called. It can also remove the object through the ResourceManager when an optional lifetime runs
 * out.
 */
using UnityEngine;

public class TraceObject : MonoBehaviour
{
    protected Transform _target = null;
    protected Vector3 _offset = Vector3.zero;
    protected float? _lifeTime = null;
    protected bool _isSetOffset = false;

    public void SetOffset(Transform target, Vector3 offset, float? lifeTime = null)
    {
        _target = target;
        _offset = offset;
        // Omitting the lifetime keeps any lifetime set by an earlier call.
        if (lifeTime.HasValue)
        {
            _lifeTime = lifeTime;
        }
        _isSetOffset = true;
    }

    protected void Update()
    {
        if (_target == null || _isSetOffset == false)
        {
            return;
        }

        gameObject.transform.position = _target.transform.position + _offset;

        // A zero or missing lifetime means following with no limit. The countdown only runs while
        // the target exists, so a 2 s lifetime removes the object after about 2 s of following.
        if (_lifeTime.HasValue && _lifeTime.Value > 0.0f)
        {
            _lifeTime -= Time.deltaTime;
            if (_lifeTime.Value <= 0.0f)
            {
                SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this, 0.0f);
            }
        }
    }
}
