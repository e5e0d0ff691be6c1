/*
 * Builds archer parts through the base hero parts controller with the given callbacks, but skips
 * creating the mesh object.
 */
using UnityEngine;

public class TestArcherPartsController : HeroActorPartsController
{
    public TestArcherPartsController(Actor hero, System.Action CreatePartsAfterEvent, System.Action DestroyPartsPrecedEvent) : base(hero, CreatePartsAfterEvent, DestroyPartsPrecedEvent)
    {
    }

    protected override void CreateMeshObject()
    {
        // 이펙트용으로 만드는 것이므로 이건 안한다.
    }

}
