/*
 * Builds and tints a monster's mesh. CreateMeshObject reads the prefab key from the data table,
 * registers it as a dynamic stage-zone asset and starts loading. Only in the load callback is the
 * mesh equipped under the monster, CompleteCreateMesh called and SetColor applied. SetColor paints
 * every renderer that has no ParticleSystem white in hard-mode field scenes for monsters, or for
 * GoldMandrake, and black otherwise.
 */
using UnityEngine;
using OBTARIX;

/// <summary>
/// 몬스터 전용 파츠 컨트롤러
/// </summary>
public class MonsterActorPartsController : ObjectPartsControllerBase
{
    protected NpcRootBase _monster;

    /// <summary>
    /// 생성자
    /// </summary>
    public MonsterActorPartsController(NpcRootBase monster, System.Action CreatePartsAfterEvent,
        System.Action DestroyPartsPrecedEvent)
        : base(CreatePartsAfterEvent, DestroyPartsPrecedEvent)
    {
        _monster = monster;
    }

    /// <summary>
    /// 메시 객체 생성
    /// (오버라이딩한 함수 내에서 반드시 CompleteCreateMesh() 호출해야 함.)
    /// </summary>
    protected override void CreateMeshObject()
    {
        // The monster's object code selects the mesh prefab through the prefab_key column.
        int prefabKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_monster._ObjectCode, "prefab_key");
        // 몬스터의 메쉬프리팹을 스테이지 동적 에셋으로 등록한 뒤 로딩한다.
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDynamicStageZoneAsset(prefabKey);
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadDynamicStageZoneAssets(delegate()
        {
            // The callback checks the controller and the monster before using them.
            if (this != null && _monster != null)
            {
                _MeshObject = EquipItem(
                    _monster.transform, 
                    prefabKey, 
                    "AssetBundleCacheAutoDelete");
                CompleteCreateMesh();
                // SetColor runs after the mesh is equipped, because it tints _MeshObject and does
                // nothing while it is null.
                SetColor();
            }
        });

        
        return;
    }

    /// <summary>
    /// 메시 색상 지정
    /// </summary>
    protected void SetColor()
    {
        // The default is opaque black; the condition below switches it to white.
        Color color = new Color(0, 0, 0);
        if ((SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene() == true &&
            SingletonGameObjectBase<StageManager>.Instance._IsHardMode == true &&
            _monster.IsMonster() == true) ||
            IsMaterialApplyObject() == true)
        {
            color = new Color(1f, 1f, 1f, 1f);
        }

        // The colour is worked out first, but nothing is painted until a mesh exists.
        if (_MeshObject == null)
        {
            return;
        }
        Renderer[] renders = _MeshObject.GetComponentsInChildren<Renderer>();

        for (int i = 0; i < renders.Length; ++i)
        {
            if (renders[i].GetComponent<ParticleSystem>() != null) // <--- 파티클 시스템의 머테리얼은 건드리지 않도록 하자.
            {
                continue;
            }

            if (renders[i].material != null)
            {
                renders[i].material.color = color;
            }
        }
    }

    /// <summary>
    /// 머터리얼을 적용하는 객체인지 판단
    /// </summary>
    private bool IsMaterialApplyObject()
    {
        // Only GoldMandrake gets the white material regardless of scene and hard mode.
        if (_monster is GoldMandrake)
        {
            return true;
        }

        return false;
    }
}
