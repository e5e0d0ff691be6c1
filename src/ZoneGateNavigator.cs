/*
 * Keeps one shared arrow object that points horizontally at a target transform. Create reuses the
 * static instance, moving it under a new parent, or loads the arrow prefab and attaches this
 * component. After creation, Setup gathers the child particle systems that SetVisible toggles.
 * LateUpdate re-aims the arrow each frame, hiding it near the target and clearing the target on
 * arrival. SetNextTarget aims at the nearest trigger that is neither used nor waiting.
 */
using UnityEngine;

public class ZoneGateNavigator : MonoBehaviour
{
    /// <summary>
    /// Single shared instance used by the static Create, Show and Hide.
    /// </summary>
    private static ZoneGateNavigator _zoneGateNavigator;
    protected ParticleSystem[] _zoneGateArrowParticle;
    protected Transform _target;
    protected bool _isVisible;
    public ZoneGateNavigator()
    {
    }
    public static ZoneGateNavigator Create(Transform parent)
    {
        if (_zoneGateNavigator != null)
        {
            // Reusing the instance resets its local position and rotation under the new parent.
            _zoneGateNavigator.transform.parent = parent;
            _zoneGateNavigator.transform.localPosition = new Vector3(0f, 0f, 0f);
            _zoneGateNavigator.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            return _zoneGateNavigator;
        }
        GameObject arrowObject = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(566904, null, true);
        if (arrowObject != null)
        {
            arrowObject.name = "zonegate_arrow";
            arrowObject.transform.parent = parent;
            arrowObject.transform.localPosition = new Vector3(0f, 0f, 0f);
            arrowObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            // The component is added at runtime, so its particle array stays empty until Setup
            // runs.
            _zoneGateNavigator = arrowObject.AddComponent<ZoneGateNavigator>();
            return _zoneGateNavigator;
        }
        // If the prefab fails to load, null is returned and the static instance is left unchanged.
        return null;
    }
    public static void Show()
    {
        // Show and Hide switch the whole object, while SetVisible switches only its particle
        // children.
        _zoneGateNavigator.gameObject.SetActive(true);
    }
    public static void Hide()
    {
        _zoneGateNavigator.gameObject.SetActive(false);
    }
    private void LateUpdate()
    {
        // Runs after every Update, so aiming uses this frame's final positions.
        CalculateRotation();
    }
    public void Setup()
    {
        _zoneGateArrowParticle = GetComponentsInChildren<ParticleSystem>();
        // Setting the flag to true before ClearTarget forces SetVisible(false) to actually
        // deactivate the children, so they start hidden.
        _isVisible = true;
        ClearTarget();
    }
    public void Destroy()
    {
        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this, 0f);
    }
    public void CalculateRotation()
    {
        if (_target != null)
        {
            Vector3 position = transform.position;
            float sqrDistance = (_target.position - position).sqrMagnitude;
            // Thresholds are squared: 0.0025 is 0.05², and 9e-06 is 0.003². Beyond 0.05 the arrow
            // shows and aims, between 0.003 and 0.05 it hides but keeps the target, and within
            // 0.003 the target is cleared.
            if (sqrDistance > 0.0024999997f)
            {
                SetVisible(true);
                Vector3 targetPosition = _target.position;
                // The target height is set to the arrow's, so it rotates only around the vertical
                // axis.
                targetPosition.y = position.y;
                Quaternion rotation = transform.rotation;
                rotation.SetLookRotation(targetPosition - position);
                transform.rotation = rotation;
            }
            else if (sqrDistance < 9e-06f)
            {
                ClearTarget();
            }
            else
            {
                SetVisible(false);
            }
        }
        else
        {
            ClearTarget();
        }
    }
    public void SetVisible(bool isVisible)
    {
        // Children are switched only when the flag changes.
        if (_isVisible != isVisible)
        {
            _isVisible = isVisible;
            for (int i = 0; i < _zoneGateArrowParticle.Length; i++)
            {
                _zoneGateArrowParticle[i].gameObject.SetActive(_isVisible);
            }
        }
    }
    public void ClearTarget()
    {
        _target = null;
        SetVisible(false);
    }
    public void SetTarget(Transform target)
    {
        // A null target is ignored and the current target is kept.
        if (target != null)
        {
            _target = target;
            CalculateRotation();
            // This shows the arrow even when CalculateRotation just hid or cleared it for being
            // close; the next LateUpdate re-evaluates.
            SetVisible(true);
        }
    }
    public void SetNextTarget()
    {
        ZoneBlockTrigger nearest = null;
        // Scans the triggers found in the scene on every call.
        ZoneBlockTrigger[] triggers = Object.FindObjectsOfType<ZoneBlockTrigger>();
        for (int i = 0; i < triggers.Length; i++)
        {
            if (triggers[i]._IsUsed)
            {
                continue;
            }
            if (triggers[i].IsWait())
            {
                continue;
            }
            if (nearest == null)
            {
                nearest = triggers[i];
            }
            else if ((triggers[i].transform.position - transform.position).sqrMagnitude < (nearest.transform.position - transform.position).sqrMagnitude)
            {
                nearest = triggers[i];
            }
        }
        // If no trigger qualifies, the current target is left unchanged.
        if (nearest != null)
        {
            SetTarget(nearest.transform);
        }
    }
}
