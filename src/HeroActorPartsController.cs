/*
 * Builds and tears down the visible equipment of an actor, which includes armor, helmet, weapons,
 * sub weapon, wing and a fishing rod, and the effects that hang on them. Every model and effect is
 * kept in the nine-slot _partsModelList. CreateMeshObject loads the needed asset bundles, then
 * CreateMeshObjectExistence instantiates the parts in its load callback and resets the effect
 * flag. HandleUpdate later runs InitEffectObject, which attaches the forge and full enchant
 * effects once the armor and a weapon exist. The local hero uses don't-destroy asset loading with
 * the "AssetBundleCacheNoDelete" tag; other actors use player assets with "AssetBundleNoCache".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using OBTARIX;

public class HeroActorPartsController : ObjectPartsControllerBase
{
    protected Actor _hero;

    public int _Vipcode { get; set; }

    /// <summary>
    /// While true, each HandleUpdate call runs ShowLevelupEffect again; the load callback clears it
    /// once the mesh is ready.
    /// </summary>
    protected bool _isShowLevelupEffect = false;
    /// <summary>
    /// Guards InitEffectObject so effects are attached once per mesh build;
    /// CreateMeshObjectExistence resets it to false.
    /// </summary>
    private bool _isInitEffectObject = false;

    /// <summary>
    /// Slot layout used throughout: 0 armor mesh, 1 helmet, 2 right weapon (or the archer's arrow),
    /// 3 left weapon, 4 right forge effect, 5 left forge effect, 6 wing, 7 fishing rod, 8 sub
    /// weapon.
    /// </summary>
    protected GameObject[] _partsModelList = new GameObject[9];

    /// <summary>
    /// The two callbacks are handed to the base class unchanged; only the actor is stored here.
    /// </summary>
    public HeroActorPartsController(Actor hero, Action CreatePartsAfterEvent, Action DestroyPartsPrecedEvent)
        : base(CreatePartsAfterEvent, DestroyPartsPrecedEvent)
    {
        _hero = hero;        
    }

    /// <summary>
    /// Only one rod can exist: the call returns at once while slot 7 is occupied. The prefab key is
    /// read from the data table by fishCode, and the rod goes on _RightHandName for AssassinBase
    /// heroes or _RitghtWeaponPartsName for everyone else.
    /// </summary>
    public void CreateFishRodObjectExistence(int fishCode, string tag, bool unloadAssetBundle=false)
    {
        if (_partsModelList[7] != null)
        {
            return;
        }
        GameObject equipModel = null;
        int prefabCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(fishCode, "prefab_key");
        if (_hero as AssassinBase)
        {
            equipModel = EquipItem(_RightHandName, prefabCode, tag);
        }
        else
        {
            equipModel = EquipItem(_RitghtWeaponPartsName, prefabCode, tag);
        }

        // When asked, the rod's bundle is unloaded right after instantiation.
        if (unloadAssetBundle)
        {
            SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload(prefabCode);
        }

        _partsModelList[7] = equipModel;
        
        // Slots 2, 3 and 8 are hidden rather than destroyed, so DetachFishRodParts can show them
        // again.
        if (null != _partsModelList[2])
        {
            _partsModelList[2].SetActive(false);
        }
        if (null != _partsModelList[3])
        {
            _partsModelList[3].SetActive(false);
        }
        if (null != _partsModelList[8])
        {
            _partsModelList[8].SetActive(false);
        }
        
    }

    /// <summary>
    /// Reverses CreateFishRodObjectExistence: destroys the rod in slot 7 and reactivates any right
    /// weapon, left weapon and sub weapon that exist.
    /// </summary>
    public void DetachFishRodParts()
    {
        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_partsModelList[7]);

        if (null != _partsModelList[2])
        {
            _partsModelList[2].SetActive(true);
        }
        if (null != _partsModelList[3])
        {
            _partsModelList[3].SetActive(true);
        }
        if (null != _partsModelList[8])
        {
            _partsModelList[8].SetActive(true);
        }        
    }
    
    /// <summary>
    /// Instantiates every equipped part from equipItemList into its slot. It does nothing unless
    /// the actor exists, is active and has an Armor entry. A prefab key of zero or less leaves that
    /// part's slot untouched.
    /// </summary>
    private void CreateMeshObjectExistence(Dictionary<Constants.EquipmentParts, EquipmentItem> equipItemList, string tag, bool unloadAssetBundle=false)
    {
        if (_hero == null)
        {
            return;
        }
        if (_hero._IsActive == false)
        {
            return;
        }
        if (!equipItemList.ContainsKey(Constants.EquipmentParts.Armor))
        {
            return;
        }
        // Cleared so the next HandleUpdate re-attaches the forge and full enchant effects to the
        // new models.
        _isInitEffectObject = false;

        int prefabKey = -1;
        // Collects the keys actually instantiated so they can be unloaded at the end when
        // unloadAssetBundle is set.
        var prefabKeyList = new List<int>();
        prefabKey = equipItemList[Constants.EquipmentParts.Armor]._ItemTableInfo.PrefabKey;
        if (0 < prefabKey)
        {
            // The armor is the body mesh itself. It is attached to the actor's transform through
            // the static EquipItem overload and becomes _MeshObject as well as slot 0.
            _MeshObject = ObjectPartsControllerBase.EquipItem(_hero.transform, prefabKey, tag);
            _partsModelList[0] = _MeshObject;
            prefabKeyList.Add(prefabKey);
        }

        GameObject equipModel = null;
        if (equipItemList.ContainsKey(Constants.EquipmentParts.Helmet))
        {
            prefabKey = equipItemList[Constants.EquipmentParts.Helmet]._ItemTableInfo.PrefabKey;
            if (0 < prefabKey)
            {
                equipModel = EquipItem(_HeadPartsName, prefabKey, tag);
                _partsModelList[1] = equipModel;
                prefabKeyList.Add (prefabKey);
            }
        }

        if (equipItemList.ContainsKey(Constants.EquipmentParts.Weapon))
        {
            prefabKey = equipItemList[Constants.EquipmentParts.Weapon]._ItemTableInfo.PrefabKey;
            if (0 < prefabKey)
            {
                prefabKeyList.Add(prefabKey);

                // The class that may use the weapon decides the hands. Archers carry it in slot 3
                // and get a separate arrow in slot 2. Assassins put the same prefab on both hands,
                // in slots 3 and 2. Every other class uses only slot 2.
                switch (equipItemList[Constants.EquipmentParts.Weapon]._ItemTableInfo.NeedClass)
                {
                    case Constants.HeroClassCode.Archer:
                        equipModel = EquipItem(_LeftWeaponPartsName, prefabKey, tag);
    
                        _partsModelList[3] = equipModel;
                        ArcherBase archerHero = _hero as ArcherBase;
                        if (archerHero != null)
                        {
                            // The arrow key comes from ArcherBase, not from the item, and is not
                            // added to prefabKeyList, so it is never unloaded here.
                            prefabKey = ArcherBase._ArrowPathKey;
                            archerHero._AttachedArrow = EquipItem(_RitghtWeaponPartsName, prefabKey, tag);
                            // When the arrow has at least one child, the arrow is reset to the
                            // attach point and its first child is turned 270 degrees about Y.
                            if (archerHero._AttachedArrow.transform.childCount >= 1)
                            {
                                archerHero._AttachedArrow.transform.localPosition = new Vector3(0f, 0f, 0f);
                                archerHero._AttachedArrow.transform.GetChild(0).transform.localRotation = Quaternion.Euler(0f, 270f, 0f);
                            }
                            _partsModelList[2] = archerHero._AttachedArrow;
                        }
                        break;

                    case Constants.HeroClassCode.Assassin:
                        GameObject equipModelLeft = EquipItem(_AssassinLeftWeaponPartsName, prefabKey, tag);
                        GameObject equipModelRight = EquipItem(_AssassinRightWeaponPartsName, prefabKey, tag);

                        _partsModelList[3] = equipModelLeft;
                        _partsModelList[2] = equipModelRight;
                        break;

                    default:
                        equipModel = EquipItem(_RitghtWeaponPartsName, prefabKey, tag);
                        _partsModelList[2] = equipModel;
                        break;
                }
            }
        }

        if (equipItemList.ContainsKey(Constants.EquipmentParts.SubWeapon))
        {
            prefabKey = equipItemList[Constants.EquipmentParts.SubWeapon]._ItemTableInfo.PrefabKey;
            if (0 < prefabKey)
            {
                prefabKeyList.Add(prefabKey);

                // An Assassin sub weapon uses its own part name; every other class puts it on the
                // left weapon part. In both cases it ends up in slot 8.
                switch (equipItemList[Constants.EquipmentParts.SubWeapon]._ItemTableInfo.NeedClass)
                {
                    case Constants.HeroClassCode.Assassin:
                        equipModel = EquipItem(_AssassinSubWeaponPartsName, prefabKey, tag);
                        break;

                    default:
                        equipModel = EquipItem(_LeftWeaponPartsName, prefabKey, tag);
                        break;
                }
                _partsModelList[8] = equipModel;
            }
        }

        // Converts every renderer under the parts built so far to the toon shader. The wing is
        // attached after this loop, so it keeps its own shaders.
        var toonShader = Shader.Find("BRARANO/Toon/Basic");
        for(int i = 0; i < _partsModelList.Length; i++)
        {
            if( _partsModelList[i] == null)
            {
                continue;
            }

            var renderList = _partsModelList[i].GetComponentsInChildren<Renderer>(true);
            for (int j = 0; j < renderList.Length; j++)
            {
                // Reading Renderer.material gives each renderer its own material instance, so
                // changing the shader here does not touch the shared asset.
                if (renderList[j].material != null && renderList[j].material.shader.name != toonShader.name)
                {
                    // Texture, offset and scale are captured before the shader swap and written
                    // back afterwards, so the new shader shows the same texture region.
                    var mainTexture = renderList[j].material.mainTexture;
                    var textureOffset = renderList[j].material.mainTextureOffset;
                    var textureScale = renderList[j].material.mainTextureScale;

                    // Materials whose shader name contains "TwoSide" keep their shader, but their
                    // texture values are still written back.
                    if (renderList[j].material.shader.name.Contains("TwoSide") == false)
                        renderList[j].material.shader = toonShader;

                    renderList[j].material.mainTexture = mainTexture;
                    renderList[j].material.mainTextureOffset = textureOffset;
                    renderList[j].material.mainTextureScale = textureScale;
                }
            }
        }

        if (equipItemList.ContainsKey(Constants.EquipmentParts.Wing))
        {
            prefabKey = equipItemList[Constants.EquipmentParts.Wing]._ItemTableInfo.PrefabKey;
            if (0 < prefabKey)
            {
                equipModel = EquipItem(_WingPartsName, prefabKey, tag);
                _partsModelList[6] = equipModel;
                prefabKeyList.Add (prefabKey);
            }
        }

        if (unloadAssetBundle)
        {
            for (int i = 0; i < prefabKeyList.Count; i++)
            {
                SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload(prefabKeyList[i]);
            }
        }

        // After CompleteCreateMesh, the local hero's nine slots are also copied into
        // CharacterManager's _Hero._HeroGameObjects at the same indices.
        CompleteCreateMesh(true);
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null &&
            _hero.IsHero())
        {
            for (int i = 0; i < _partsModelList.Length; ++i)
            {
                SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[i] = _partsModelList[i];
            }
        }
    }

    /// <summary>
    /// Passes each prefab key the build will need to func, which registers it for loading. The list
    /// must contain Armor, Helmet and Weapon, since those are indexed without a ContainsKey check.
    /// SubWeapon is optional and is skipped when its key is not positive.
    /// </summary>
    private void PrepareAssets(Dictionary<Constants.EquipmentParts, EquipmentItem> equipItemList, Action<int> func)
    {
        func(equipItemList[Constants.EquipmentParts.Armor]._ItemTableInfo.PrefabKey);
        func(equipItemList[Constants.EquipmentParts.Helmet]._ItemTableInfo.PrefabKey);
        var weaponItemCode = equipItemList[Constants.EquipmentParts.Weapon]._ItemCode;
        var weaponCategory = Constants.Constans.GetCategory2(weaponItemCode);
        // The detail category is the first decimal digit of the weapon category. For example, a
        // category of 215 becomes "215", then "2", then 2, which adds the extra asset key below.
        var detailCategory = System.Convert.ToInt32(weaponCategory.ToString().Substring(0, 1));
        if (detailCategory == 2)
        {
            //카타리나의 지팡이만 따로 처리해서 넣어준다.
            func(200963);   //(카타리나 지팡이)
        }
        // The weapon's key here is looked up from the data table by item code, not read from
        // _ItemTableInfo.
        func((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(weaponItemCode, "prefab_key"));
        if (equipItemList.ContainsKey(Constants.EquipmentParts.SubWeapon)) 
        {
            int prefabKey = equipItemList[Constants.EquipmentParts.SubWeapon]._ItemTableInfo.PrefabKey;
            if (0 < prefabKey)
            {
                func(prefabKey);
            }
        }
    }

    /// <summary>
    /// Picks the load path before building the mesh. The local hero registers don't-destroy assets
    /// and builds in the load callback, or builds at once when IsPrepareHeroAssets is false. Any
    /// other actor always loads player assets first and builds in the callback.
    /// </summary>
    protected override void CreateMeshObject()
    {
        var equipItemList = _hero._EquipmentController.GetEquipItemList();
        if (_hero.IsHero())
        {
            if (IsPrepareHeroAssets())
            {
                PrepareAssets(equipItemList, SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadDontDestroyAssets(() =>
                {
                    CreateMeshObjectExistence(equipItemList, "AssetBundleCacheNoDelete");
                });
            }
            else
            {
                CreateMeshObjectExistence(equipItemList, "AssetBundleCacheNoDelete");
            }
        }
        else
        {
            PrepareAssets(equipItemList, SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddPlayerAsset);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPlayerAssets(() => {
                CreateMeshObjectExistence(equipItemList, "AssetBundleNoCache");
            });
        }
    }

    /// <summary>
    /// Outside the MyVillage scene this is always true. Inside it, preparation is needed when the
    /// previous village mode was None or FullScreenUI; otherwise the inherited _isLoadAssetbundle
    /// flag decides.
    /// </summary>
    private bool IsPrepareHeroAssets()
    {
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.MyVillage)
        {
            var prevVillageMode = SingletonGameObjectBase<VillageManager>.Instance._prevVillageMode;
            if (prevVillageMode == Constants.VillageModeState.None ||
                prevVillageMode == Constants.VillageModeState.FullScreenUI)
            {
                return true;
            }
            return _isLoadAssetbundle;
        }
        return true;
    }

    /// <summary>
    /// Called on every HandleUpdate. It waits until the armor (slot 0) and at least one weapon hand
    /// (slot 2 or 3) exist, then attaches both effects once.
    /// </summary>
    private void InitEffectObject()
    {
        if (_isInitEffectObject)
        {
            return;
        }
        if (_partsModelList[0] == null || 
            (_partsModelList[2] == null && _partsModelList[3] == null))
        {
            return;
        }
        _isInitEffectObject = true;
        AttachWeaponForgeEffect();
        AttachFullEnchantEffect();
    }

    /// <summary>
    /// Returns null when nothing is equipped in the given part.
    /// </summary>
    public EquipmentItem GetEquipItemParts(Constants.EquipmentParts parts)
    {
        var equipItemList = _hero._EquipmentController.GetEquipItemList();
        if (equipItemList.ContainsKey(parts))
        {
            return equipItemList[parts];
        }
        return null;
    }

    /// <summary>
    /// Adds the forge glow for the equipped weapon. It stops early when slot 2 is empty, when the
    /// capped enchant level is not positive, or when the data table gives no positive effect code
    /// or path key.
    /// </summary>
    private void AttachWeaponForgeEffect()
    {
        if (_partsModelList[2] == null)
            return;

        var equipItemList = _hero._EquipmentController.GetEquipItemList();

        int forgeLevel;
        int enchantCode;
        EquipmentItem equipItem = equipItemList[Constants.EquipmentParts.Weapon];
        // The enchant level is capped by the item's maximum. For example, level 12 with a maximum
        // of 10 gives 10, but the value is only used as a positive or not check.
        forgeLevel = Math.Min(equipItem._EnchantLevel, equipItem._ItemTableInfo.EnchantWeaponMaxLevel);
        if (forgeLevel <= 0)
        {
            return;
        }
        enchantCode = equipItem._EnchantCode;
        var weaponForgeEfgCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(enchantCode, "effect");
        if (weaponForgeEfgCode <= 0)
        {
            return;
        }
        var forgeEffectPathKey = GameUtil.GetStrengthenEffectPathKey(equipItem._ItemCode, weaponForgeEfgCode, false);
        if (forgeEffectPathKey <= 0)
        {
            return;
        }
        if (_hero.IsHero())
        {
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(forgeEffectPathKey);
            // The local hero loads just this bundle and keeps it cached; other actors go through
            // the player asset queue.
            SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(forgeEffectPathKey, () => {
                CreateWeaponEffect(forgeEffectPathKey, equipItem._ItemTableInfo.NeedClass, "AssetBundleCacheNoDelete");
            });
        }
        else
        {
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddPlayerAsset(forgeEffectPathKey);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPlayerAssets(() => {
                CreateWeaponEffect(forgeEffectPathKey, equipItem._ItemTableInfo.NeedClass, "AssetBundleNoCache");
            });
        }
    }

    /// <summary>
    /// Does nothing until the actor reports _IsCompleteCreate. It mirrors the weapon layout:
    /// archers glow only on the left hand (slot 3 into slot 5), assassins on both hands, and other
    /// classes only on the right (slot 2 into slot 4).
    /// </summary>
    private void CreateWeaponEffect(int forgeEffectPathKey, Constants.HeroClassCode classCode, string tag)
    {
        if (_hero == null)
        {
            return;
        }
        if (_hero._IsCompleteCreate == false)
        {
            return;
        }

        bool isLeftWeapon = false;
        bool isRightWeapon = false;

        switch (classCode)
        {
            case Constants.HeroClassCode.Archer:
                isLeftWeapon = true;
                break;

            case Constants.HeroClassCode.Assassin:
                isLeftWeapon = true;
                isRightWeapon = true;
                break;

            default:
                isRightWeapon = true;
                break;
        }

        if (isRightWeapon && null != _partsModelList[2])
        {
            SimpleEffect effectInfo = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(forgeEffectPathKey, tag, _partsModelList[2].transform, null);
            if (effectInfo != null)
            {
                // The effect's children are moved to layer 0 and its scale is reset to one,
                // whatever the weapon's scale.
                GameUtil.SetTransformChildrenLayer(effectInfo._RootObject.transform, 0);
                _partsModelList[4] = effectInfo._RootObject;
                effectInfo.transform.localScale = Vector3.one;
            }
        }

        if (isLeftWeapon && null != _partsModelList[3])
        {
            SimpleEffect effectInfo = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(forgeEffectPathKey, tag, _partsModelList[3].transform, null);
            if (effectInfo != null)
            {
                GameUtil.SetTransformChildrenLayer(effectInfo._RootObject.transform, 0);
                _partsModelList[5] = effectInfo._RootObject;
                effectInfo.transform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Removes any existing forge effects from slots 4 and 5 first. A key of 0 therefore just
    /// clears them; any other key creates new ones for the given class.
    /// </summary>
    public void ChangeWeaponEffect(int forgeEffectPathKey, Constants.HeroClassCode classCode)
    {
        var weaponEffectObject1 = _partsModelList[4];
        if (weaponEffectObject1 != null)
        {
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(weaponEffectObject1);
            _partsModelList[4] = null;
        }
        var weaponEffectObject2 = _partsModelList[5];
        if (weaponEffectObject2 != null)
        {
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(weaponEffectObject2);
            _partsModelList[5] = null;
        }

        if (forgeEffectPathKey == 0)
        {
            return;
        }
        CreateWeaponEffect(forgeEffectPathKey, classCode, null);
    }

    /// <summary>
    /// Applies only to Player actors. The effect key is computed from the whole equipment set of
    /// the player's character, and a key of 0 means no effect.
    /// </summary>
    private void AttachFullEnchantEffect()
    {
        // 강화 풀 단계 효과 삭제
        DeleteFullEnchantEffect();

        Player player = _hero as Player;
        if (player == null)
        {
            return;
        }
        Dictionary<Constants.EquipmentParts, EquipmentItem> playerEquipList = SingletonBase<ItemManager>.Instance.GetCharacterEquipItems(player._charSeq);
        int effectPathKey = GameUtil.GetFullEnchantEffectPathKey(playerEquipList);
        if (effectPathKey == 0)
        {
            return;
        }
       
        if (_hero.IsHero())
        {
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(effectPathKey);
            SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(effectPathKey, () => {
                CreateFullEnchantEffect(effectPathKey, "AssetBundleCacheNoDelete");
            });
        }
        else
        {
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddPlayerAsset(effectPathKey);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPlayerAssets(() => {
                CreateFullEnchantEffect(effectPathKey, "AssetBundleNoCache");
            });
        }
    }

    private void DeleteFullEnchantEffect()
    {
        if (_hero._FullEnchantEffect != null)
        {
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_hero._FullEnchantEffect);
            _hero._FullEnchantEffect = null;
        }
    }

    /// <summary>
    /// Deletes any existing effect first, so at most one full enchant effect exists. The new effect
    /// is parented to the actor and kept on _hero._FullEnchantEffect, outside _partsModelList, so
    /// DetachParts does not destroy it.
    /// </summary>
    private void CreateFullEnchantEffect(int fullEnchantEffectPathKey, string tag)
    {
        //강화 풀 단계 효과(에셋) 삭제
        DeleteFullEnchantEffect();

        if (fullEnchantEffectPathKey == 0)
        {
            return;
        }
        if (_hero == null)
        {
            return;
        }
        if (_hero._IsCompleteCreate == false)
        {
            return;
        }
        // 강화 풀 단계 효과(에셋) 생성
        SimpleEffect effectInfo = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(fullEnchantEffectPathKey, tag, _hero.transform, null);
        if (effectInfo != null)
        {
            GameUtil.SetTransformChildrenLayer(effectInfo._RootObject.transform, 0);
            _hero._FullEnchantEffect = effectInfo._RootObject;
            effectInfo.transform.localScale = Vector3.one;
           
        }
    }

    public void ChangeFullEnchantEffect(int fullEnchantEffectPathKey, string tag)
    {
        CreateFullEnchantEffect(fullEnchantEffectPathKey, tag);
    }

    /// <summary>
    /// Destroys all nine slots from the last index down, which includes the forge effects and the
    /// rod. The slot references themselves are not cleared.
    /// </summary>
    protected override void DetachParts()
    {
        for (var i = _partsModelList.Length - 1; i >= 0; i--)
        {
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_partsModelList[i]);
        }
    }

    /// <summary>
    /// The flag both blocks repeat requests and makes HandleUpdate keep calling ShowLevelupEffect
    /// until the effect is placed.
    /// </summary>
    public void TryShowLevelupEffect()
    {
        if (_isShowLevelupEffect) {
            return;
        }
        _isShowLevelupEffect = true;
        ShowLevelupEffect();
    }

    /// <summary>
    /// Each call queues the same particle asset again. Callbacks that find _MeshObject missing
    /// leave the flag set so a later update retries. The first callback that finds the mesh clears
    /// the flag, so any later callbacks do nothing.
    /// </summary>
    private void ShowLevelupEffect()
    {
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddPlayerAsset(550109);
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPlayerAssets(() => {
            if (this == null) {
                return;
            }
            if (_MeshObject == null) {
                return;
            }
            if (_isShowLevelupEffect)
            {
                _isShowLevelupEffect = false;
                // The particle is placed at the "Bip001" bone of the body mesh. The flag is
                // already cleared here, so a missing bone ends the attempt without any retry.
                Transform boneNode = GameUtil.FindTransformByName(_MeshObject.transform, "Bip001");
                if (boneNode == null)
                {
                    return;
                }
                SimpleParticle newObject = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(550109, "AssetBundleCacheAutoDelete", boneNode.transform.position + new Vector3(0, -0.005f, 0), Quaternion.identity);
                if (newObject == null)
                {
                    return;
                }
                // The particle is parented under the ParticleManager object, not under the actor.
                // A TraceObject then keeps it at its starting offset from the bone, 0.005 below
                // it.
                newObject.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;
                if (newObject._RootObject == null)
                {
                    return;
                }
                TraceObject traceObject = newObject._RootObject.GetComponent<TraceObject>();
                if (traceObject == null)
                {
                    traceObject = newObject._RootObject.AddComponent<TraceObject>();
                }
                if (traceObject != null)
                {
                    traceObject.SetOffset(boneNode, newObject.transform.position - boneNode.position);
                }
            }
        });
    }

    /// <summary>
    /// Runs the pending level-up and buff effects, then tries to attach the equipment effects, once
    /// per update.
    /// </summary>
    public override void HandleUpdate()
    {
        if (_isShowLevelupEffect)
        {
            ShowLevelupEffect();
        }
        if (_isShowBuffEcffect)
        {
            ShowBuffEffect();
        }

        InitEffectObject();
    }

    /// <summary>
    /// Only the upper bound is checked: an index of 9 or more, or an empty slot, is ignored, but a
    /// negative index throws IndexOutOfRangeException.
    /// </summary>
    public void SetActiveParts(int index, bool isActive)
    {
        if (index < _partsModelList.Length && _partsModelList[index] != null)
            _partsModelList[index].SetActive(isActive);
    }
}
