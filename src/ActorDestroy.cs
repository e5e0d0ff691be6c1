/*
 * Fade-out effect tied to one Actor. ActorInit stores the actor and starts the inherited disappear
 * with the given time and renderers. SelfDestroy then removes the actor's records, helpers and
 * object before removing this component.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// <para> 설        명 : 캐릭터 파괴 효과 </para>
/// </summary>

public class ActorDestroy : DisappearObject
{
    // Protected ===============================================================
    protected Actor _owner;

    public void ActorInit(Actor owner, float time, List<Renderer> changeReneders = null)
    {
        _owner = owner;

        Init(time, changeReneders);
    }

    public override void SelfDestroy()
    {
        // Teardown runs only while an owner is stored, and the owner is cleared at the end, so a
        // second call skips straight to releasing this component.
        if (_owner != null)
        {
            SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
            // The shadow is looked up by this effect's own gameObject, not by the owner's.
            SingletonBase<ShadowManager>.Instance.RemoveShadow(gameObject);

            ShakeSupporter shake = _owner.GetComponentInChildren<ShakeSupporter>();
            if (shake != null)
            	SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(shake);

			_owner._PartsController.DestroyMeshObject();
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);
            _owner = null;
        }
        // Runs whether or not an owner was set, so this component is released in both cases.
        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this);
    }
}
