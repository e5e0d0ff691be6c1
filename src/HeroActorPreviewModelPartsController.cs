/*
 * Builds the equipment meshes of a hero preview model from its equipped item codes, then adds
 * weapon forge and full-enchant effects to them. CreateMeshObject queues each part's prefab key
 * with the asset list chosen by scene. Its load callback, CreateMeshObjectExistence, attaches the
 * armour, helmet, weapons, sub weapon and wing, and sets shadow, layer and colour before reporting
 * completion. HandleUpdate runs every frame, but InitEffectObject acts once per build, after the
 * armour and a hand weapon exist. Parts and effects share the slot array _partsModelList, which
 * DetachParts destroys together with the shadow.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;

public class HeroActorPreviewModelPartsController : ObjectPartsControllerBase
{
	protected HeroActorPreviewModel		_heroModel;
	/// <summary>
	/// Slot meanings: 0 armour, 1 helmet, 2 right-hand weapon, 3 left-hand weapon, 4 and 5 the
	/// forge effects on slots 2 and 3, 6 wing, 8 sub weapon. The effect code, DetachParts and the
	/// copy into the hero object all rely on these numbers.
	/// </summary>
	protected GameObject[]				_partsModelList	= new GameObject[9];
	/// <summary>
	/// Cleared by each mesh build that has armour and set by InitEffectObject, so the effects are
	/// attached once per build.
	/// </summary>
	private   bool						_isInitEffectObject;
	/// <summary>
	/// Blob shadow created by ShowShadow when dynamic shadows are off. It is kept across builds
	/// until DetachParts destroys it.
	/// </summary>
	private   GameObject				_shadow			= null;
	/// <summary>
	/// Root of the full-enchant effect. It is held outside the slot array so it can be replaced on
	/// its own.
	/// </summary>
	private   GameObject 				_fullForgeEffect;

	public HeroActorPreviewModelPartsController(HeroActorPreviewModel heroModel, System.Action CreatePartsAfterEvent, System.Action DestroyPartsPrecedEvent) : base(CreatePartsAfterEvent, DestroyPartsPrecedEvent)
	{
		_heroModel = heroModel;
	}

	/// <summary>
	/// Returns the item's prefab_key from the data table, or -1 when the row has none. Callers
	/// attach a part only for keys above 0.
	/// </summary>
	int GetItemPrefabPathKey(int itemCode)
	{
		if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(itemCode, "prefab_key") == true) {
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(itemCode, "prefab_key");
		} else {
			return -1;
		}
	}

	/// <summary>
	/// Load callback of CreateMeshObject. When the model is null it returns before hiding the
	/// loading indicator. When no armour is equipped it hides the indicator and stops without
	/// calling CompleteCreateMesh.
	/// </summary>
	void CreateMeshObjectExistence(Dictionary<EquipmentParts, int> equipItemList,string tag)
	{
		if(_heroModel == null)
			return ;

		UILoadingIndicator.Hide();
		if(equipItemList.ContainsKey(EquipmentParts.Armor) == false)
			return;

		// Lets InitEffectObject attach forge and enchant effects again to the parts built below.
		_isInitEffectObject = false;

		int		itemPrefabPathKey = -1;
		
		//防具
		if(equipItemList.ContainsKey(EquipmentParts.Armor)) {
			itemPrefabPathKey = GetItemPrefabPathKey(equipItemList[EquipmentParts.Armor]);
			if(itemPrefabPathKey > 0) {
				// The armour becomes the base mesh _MeshObject under the model's own transform,
				// and SetColor later works on it. The other parts go to named attachment points
				// through the instance EquipItem overload.
				_MeshObject = ObjectPartsControllerBase.EquipItem(_heroModel.transform, itemPrefabPathKey, tag);
				_partsModelList[0] = _MeshObject; //身体
			}
		}
		
		GameObject partsObj = null;

		//ヘルメット
		if(equipItemList.ContainsKey(EquipmentParts.Helmet)) {
			itemPrefabPathKey = GetItemPrefabPathKey(equipItemList[EquipmentParts.Helmet]);
			if(itemPrefabPathKey > 0) {
				partsObj = EquipItem(_HeadPartsName, itemPrefabPathKey, tag);
				_partsModelList[1] = partsObj; //頭
			}
		}

		//武器
		if(equipItemList.ContainsKey(EquipmentParts.Weapon)) {
			int weaponItemCode = equipItemList[EquipmentParts.Weapon];
			itemPrefabPathKey = GetItemPrefabPathKey(weaponItemCode);
			// The hand layout below is chosen by the class the weapon requires.
			HeroClassCode weaponClassCode = ItemTableInfo.GetItemInfo(weaponItemCode).NeedClass;
			if(itemPrefabPathKey > 0) {
				switch(weaponClassCode)	{
				//武器：片手
				case HeroClassCode.Archer: //アーチャー
					//片手装備を左手
					partsObj = EquipItem(_LeftWeaponPartsName, itemPrefabPathKey, tag);
					_partsModelList[3] = partsObj; //左手

					//右手にも別武器を持たせる
					itemPrefabPathKey = 200963;
					partsObj = EquipItem(_RitghtWeaponPartsName, itemPrefabPathKey, tag);
					
					// When the prefab has a child, the attachment is moved to the hand origin and
					// its first child is turned 270 degrees about Y.
					if(partsObj.transform.childCount >= 1) {
						partsObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
						partsObj.transform.GetChild(0).transform.localRotation = Quaternion.Euler(0.0f, 270f, 0.0f);
					}
					_partsModelList[2] = partsObj; //右手
					break;
				case HeroClassCode.Assassin: //アサシン
					partsObj = EquipItem(_AssassinLeftWeaponPartsName, itemPrefabPathKey, tag);
					// The same prefab key is instantiated twice, once for each assassin hand.
					GameObject objRight = EquipItem(_AssassinRightWeaponPartsName, itemPrefabPathKey, tag);
					_partsModelList[3] = partsObj;//左手
					_partsModelList[2] = objRight;//右手
					break;
				//武器：両手
				default:
					partsObj = EquipItem(_RitghtWeaponPartsName, itemPrefabPathKey, tag);
					_partsModelList[2] = partsObj; //右手
					break;
				}
			}
		}

		if(equipItemList.ContainsKey(EquipmentParts.SubWeapon)) {
			itemPrefabPathKey = GetItemPrefabPathKey(equipItemList[EquipmentParts.SubWeapon]);
			if(itemPrefabPathKey > 0) {
				// Assassin sub weapons use their own attachment point. Every other class uses the
				// left-hand point, the same one archer weapons use.
				HeroClassCode itemClass = ItemTableInfo.GetItemInfo(equipItemList[EquipmentParts.SubWeapon]).NeedClass;
				switch(itemClass) {
					case HeroClassCode.Assassin:
					  partsObj = EquipItem(_AssassinSubWeaponPartsName, itemPrefabPathKey, tag);
					  break;
					default:
					  partsObj = EquipItem(_LeftWeaponPartsName, itemPrefabPathKey, tag);
					  break;
				}
				_partsModelList[8] = partsObj;
			}
		}
		
		// The slot array is mirrored into the hero's _HeroGameObjects only when this model is the
		// hero. The wing and the effects are created later, so this copy does not hold them.
		if(CharacterManager.Instance._Hero != null && _heroModel.IsHero()) {
			for(int i = 0; i < _partsModelList.Length; i++)	{
				CharacterManager.Instance._Hero._HeroGameObjects[i] = _partsModelList[i];
			}
		}
		
		ShowShadow(_heroModel.gameObject);
		SetLayer(LayerMask.NameToLayer(_layerName));
		SetColor();

		//ウィング
		if(equipItemList.ContainsKey(EquipmentParts.Wing)) {
			itemPrefabPathKey = GetItemPrefabPathKey(equipItemList[EquipmentParts.Wing]);
			if(itemPrefabPathKey > 0) {
				partsObj = EquipItem(_WingPartsName, itemPrefabPathKey, tag);
				_partsModelList[6] = partsObj; //背
			}
		}
		
		CompleteCreateMesh(true);
	}


	/// <summary>
	/// Attaches the forge effect to the equipped weapon when its forge level is above 0. The level
	/// is capped by the table value at key 800402201 and then offset into the forge table. For
	/// example, level 5 with a cap of 10 stays 5 and reads row 810110001 + 5 = 810110006 for the
	/// effect code. Scenes other than character select and village get no effect.
	/// </summary>
	private void AttachWeaponForgeEffect()
	{
		// Stops when slot 2 is empty, even if slot 3 holds a weapon.
		if(_partsModelList[2] == null) {
			return;
		}

		Dictionary<Constants.EquipmentParts, int> equipItemList = _heroModel.GetEquipItemList();
		if(equipItemList == null) {
			Debug.LogError("equipItemList is null");
			return;
		}

		if(!equipItemList.ContainsKey(Constants.EquipmentParts.Weapon)) {
			Debug.LogError("weapon is not contains");
			return;
		}

		Dictionary<int, int> forgeLevelList = _heroModel.GetForgeLevelList();
		if(forgeLevelList == null) {
			Debug.LogError("forgeLevelList is null");
			return;
		}

		int weaponItemCode = equipItemList[Constants.EquipmentParts.Weapon];

		if(!forgeLevelList.ContainsKey(weaponItemCode)) {
			return;
		}

		int forgeLevel = forgeLevelList[weaponItemCode];

		// The cap is read only for positive levels. Zero or negative levels reach the return
		// below.
		if(forgeLevel > 0) {
			forgeLevel = System.Math.Min(forgeLevel,
			                             System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800402201, "value")));
		}
		if(forgeLevel <= 0) {
			return;
		}

		int forgeTableKey = 810110001 + forgeLevel;
		int forgeEffectCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(forgeTableKey, "effect");
		if(forgeEffectCode <= 0) {
			return;
		}

		int forgeEffectPathKey = GameUtil.GetStrengthenEffectPathKey(weaponItemCode, forgeEffectCode, false);
		if (forgeEffectPathKey <= 0) {
			return;
		}

		switch(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType) {
		case SceneType.CharacterSelect:
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddPlayerAsset(forgeEffectPathKey);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPlayerAssets(()=>{
				CreateWeaponEffect(forgeEffectPathKey, ItemTableInfo.GetItemInfo(weaponItemCode).NeedClass, "AssetBundleCacheNoDelete");
			});
			break;
		case SceneType.MyVillage:
			// The village's own hero keeps the effect among the don't-destroy assets and loads its
			// bundle directly. Other heroes use the player asset list and the no-cache tag.
			if(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq == _heroModel._HeroSeq) {
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(forgeEffectPathKey);
				SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(forgeEffectPathKey, ()=>{
					CreateWeaponEffect(forgeEffectPathKey, ItemTableInfo.GetItemInfo(weaponItemCode).NeedClass, "AssetBundleCacheNoDelete");
				});
			} else {
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddPlayerAsset(forgeEffectPathKey);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPlayerAssets(()=>{
					CreateWeaponEffect(forgeEffectPathKey, ItemTableInfo.GetItemInfo(weaponItemCode).NeedClass, "AssetBundleNoCache");
				});
			}
			break;
		}
	}

	
	/// <summary>
	/// Parents the effect to each hand the class uses: the left hand (slot 3) for archers, both
	/// hands for assassins, and the right hand (slot 2) for all others. Each created root is stored
	/// in slot 4 or 5, so DetachParts destroys it, and it gets the model's layer and unit scale.
	/// </summary>
	void CreateWeaponEffect(int forgeEffectPathKey, Constants.HeroClassCode classCode, string tag)
	{
		bool isRight = false;
		bool isLeft = false;
		switch(classCode) {
		case Constants.HeroClassCode.Archer:
			isLeft = true;
			break;
		case Constants.HeroClassCode.Assassin:
			isLeft = true;
			isRight = true;
			break;
		default:
			isRight = true;
			break;
		}

		if(isRight && _partsModelList[2] != null) {
			SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(forgeEffectPathKey, tag, _partsModelList[2].transform, null);
			if(effect != null) {
				_partsModelList[4]	= effect._RootObject;
				SetLayer(_partsModelList[4].transform, LayerMask.NameToLayer(_layerName));
				effect.transform.localScale	= Vector3.one;
			}
		}
		
		if(isLeft && _partsModelList[3] != null) {
			SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(forgeEffectPathKey, tag, _partsModelList[3].transform, null);
			if(effect != null) {
				_partsModelList[5]	= effect._RootObject;
				SetLayer(_partsModelList[5].transform, LayerMask.NameToLayer(_layerName));
				effect.transform.localScale = Vector3.one;
			}
		}
	}

	/// <summary>
	/// Replaces the full-enchant effect on the hero's root transform. The key comes from the hero's
	/// equipped items as ItemManager holds them, and 0 means none. Loading follows the same scene
	/// split as the forge effect, but every branch uses the cache-no-delete tag.
	/// </summary>
	private void AttachFullEnchantEffect()
	{
		DeleteFullEnchantEffect();

		Dictionary<Constants.EquipmentParts, EquipmentItem> equipItems = ItemManager.Instance.GetCharacterEquipItems(_heroModel._HeroSeq);
		int fullEffectCode = GameUtil.GetFullEnchantEffectPathKey(equipItems);
		if(fullEffectCode == 0) {
			return;
		}
		
		switch(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType) {
		case SceneType.CharacterSelect:
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddPlayerAsset(fullEffectCode);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPlayerAssets(()=>{
				CreateFullEnchantEffect(fullEffectCode, "AssetBundleCacheNoDelete");
			});
			break;
		case SceneType.MyVillage:
			if(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq == _heroModel._HeroSeq) {
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(fullEffectCode);
				SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(fullEffectCode, ()=>{
					CreateFullEnchantEffect(fullEffectCode, "AssetBundleCacheNoDelete");
				});
			} else {
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddPlayerAsset(fullEffectCode);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPlayerAssets(()=>{
					CreateFullEnchantEffect(fullEffectCode, "AssetBundleCacheNoDelete");
				});
			}
			break;
		}
	}

	/// <summary>
	/// Destroys the current full-enchant effect immediately and clears the field. It does nothing
	/// when no effect exists.
	/// </summary>
	private void DeleteFullEnchantEffect()
	{
		if(_fullForgeEffect != null) {
			ResourceManager.Instance.DestroyObject(_fullForgeEffect, 0.0f);
			_fullForgeEffect = null;
		}
	}

	private void CreateFullEnchantEffect(int fullEnchantEffectPathKey, string tag)
	{
		// Removing the old effect first keeps a single full-enchant effect alive even when two
		// load callbacks complete.
		DeleteFullEnchantEffect();

		SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(fullEnchantEffectPathKey,
		                                                                                   tag,
		                                                                                   _heroModel.gameObject.transform,
		                                                                                   null);
		if(effect != null) {
			_fullForgeEffect	= effect._RootObject;
			SetLayer(_fullForgeEffect.transform, LayerMask.NameToLayer(_layerName));
			effect.transform.localScale	= Vector3.one;
		}
	}

	/// <summary>
	/// Queues through addFunc the prefab keys that CreateMeshObjectExistence will need. Armour,
	/// helmet and weapon entries must be present, or the dictionary indexer throws, and their keys
	/// are queued whatever their value. Sub weapon and wing keys are queued only when they are
	/// above 0.
	/// </summary>
	private void PrepareAssets(Dictionary<EquipmentParts, int> equipItemList, System.Action<int> addFunc)
	{
		int			prefabKey;
		
		//防具
		prefabKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(equipItemList[EquipmentParts.Armor], "prefab_key");
		addFunc(prefabKey);
		
		//ヘルメット
		prefabKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(equipItemList[EquipmentParts.Helmet], "prefab_key");
		addFunc(prefabKey);

		int equipCode = equipItemList[EquipmentParts.Weapon];
		int category2 = Constans.GetCategory2(equipCode);
		// Takes the first decimal digit of the weapon category. Category 214 becomes "214", then
		// "2", then 2, which queues the extra prefab 200963 ahead of the weapon.
		int left_right = System.Convert.ToInt32(category2.ToString().Substring(0, 1));

		if(left_right == 2) {//弓・杖 //片手装備を左手に装着、対面側の武器は隠す
			prefabKey = 200963;
			addFunc(prefabKey);
		}

		//武器
		prefabKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(equipCode, "prefab_key");
		addFunc(prefabKey);

		//サブ武器
		if(equipItemList.ContainsKey(EquipmentParts.SubWeapon)) {
			prefabKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(equipItemList[EquipmentParts.SubWeapon], "prefab_key");
			if(prefabKey > 0) {
				addFunc(prefabKey);
			}
		}

		//ウィング
		if(equipItemList.ContainsKey(EquipmentParts.Wing)) {
			prefabKey = GetItemPrefabPathKey(equipItemList[EquipmentParts.Wing]);
			if(prefabKey > 0) {
				addFunc(prefabKey);
			}
		}
	}

	/// <summary>
	/// Used for the village's own hero. It builds the five wanted keys and lets
	/// UnloadDiffHeroEquipAssets handle loaded equipment outside that set. In that callback it
	/// queues each positive key and then runs completeAction.
	/// </summary>
	private void ResetAssets(Dictionary<EquipmentParts, int> equipItemList, System.Action<int> addFunc, System.Action completeAction = null)
	{
		// Slots: 0 armour, 1 helmet, 2 weapon, 3 the extra weapon or sub weapon; a sub weapon
		// overwrites the 200963 entry. Slot 4 is the wing.
		int[] newAssets = new int[5];
		for(int i = 0; i < newAssets.Length; i++) {
			newAssets[i] = -1;
		}

		//防具
		newAssets[0] = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(equipItemList[EquipmentParts.Armor], "prefab_key");
		//ヘルメット
		newAssets[1] = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(equipItemList[EquipmentParts.Helmet], "prefab_key");

		int equipCode = equipItemList[EquipmentParts.Weapon];
		int category2 = Constans.GetCategory2(equipCode);
		int left_right = System.Convert.ToInt32(category2.ToString().Substring(0, 1));

		//武器
		newAssets[2] = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(equipCode, "prefab_key");

		if(left_right == 2) {//弓、杖装備時は左右に武器装着
			newAssets[3] = 200963;
		}

		//サブ武器
		if(equipItemList.ContainsKey(EquipmentParts.SubWeapon)) {
			// The sub weapon replaces the 200963 entry even when its key is 0 or below, and in
			// that case slot 3 is not queued.
			newAssets[3] = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(equipItemList[EquipmentParts.SubWeapon], "prefab_key");
		}

		//ウィング
		if(equipItemList.ContainsKey(EquipmentParts.Wing)) {
			newAssets[4] = GetItemPrefabPathKey(equipItemList[EquipmentParts.Wing]);
		}

		SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadDiffHeroEquipAssets(newAssets, ()=>{
			for(int i = 0; i < 5; i++) {
				if(newAssets[i] > 0) {
					addFunc(newAssets[i]);
				}
			}
			if(completeAction != null) {
				completeAction();
			}
		});
	}

  	/// <summary>
  	/// Starts a build. The loading indicator stays up until CreateMeshObjectExistence hides it.
  	/// Character select and any other scene queue into the player asset list. The village's own
  	/// hero goes through ResetAssets into the don't-destroy list. Other heroes in the village use
  	/// the player list with the no-cache tag.
  	/// </summary>
  	protected override void CreateMeshObject()
	{
		UILoadingIndicator.Show(0f);

		Dictionary<EquipmentParts, int> equipItemList = _heroModel.GetEquipItemList();

		switch(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType) {
		case SceneType.CharacterSelect:
			PrepareAssets(equipItemList, SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddPlayerAsset);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPlayerAssets(()=>{
				CreateMeshObjectExistence(equipItemList, "AssetBundleCacheNoDelete");
			});
			break;
		case SceneType.MyVillage:
			if(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq == _heroModel._HeroSeq) {
				ResetAssets(equipItemList, SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset, ()=>{
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadDontDestroyAssets(()=>{
						CreateMeshObjectExistence(equipItemList, "AssetBundleCacheNoDelete");
					});
				});
			} else {
				PrepareAssets(equipItemList, SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddPlayerAsset);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPlayerAssets(()=>{
					CreateMeshObjectExistence(equipItemList, "AssetBundleNoCache");
				});
			}
			break;
		default:
			PrepareAssets(equipItemList, SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddPlayerAsset);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPlayerAssets(()=>{
				CreateMeshObjectExistence(equipItemList, "AssetBundleNoCache");
			});
			break;
		}
	}
	
	/// <summary>
	/// Tints every renderer under the armour mesh black. Reading .material gives each renderer its
	/// own material instance, so the shared material is not changed.
	/// </summary>
	protected void SetColor()
	{
		if(_MeshObject == null) {
			Debug.LogError("Meshobject is null");
			return;
		}
				
		Renderer[] body_renderers;
		body_renderers = _MeshObject.GetComponentsInChildren<Renderer>();
		for(int i = 0; i < body_renderers.Length; i++) {
			if(body_renderers[i].material != null) {
				body_renderers[i].material.color = new Color(0.0f, 0.0f, 0.0f);
			}
		}
	}
	
	protected override void DetachParts()
	{
		for(int i=_partsModelList.Length-1; i>=0; i--) {
			ResourceManager.Instance.DestroyObject(_partsModelList[i], 0f);
		}

		if(_shadow != null) {
			ResourceManager.Instance.DestroyObject(_shadow, 0f);
			_shadow = null;
		}
	}
	
	/// <summary>
	/// With dynamic shadows, swaps the toon shader for its shadow variant on the model's renderers.
	/// Otherwise it creates a blob shadow once and reuses it in later builds.
	/// </summary>
	protected void ShowShadow(GameObject obj)
	{
		if(obj == null) {
			return;
		}
		
		if(_heroModel._IsDynamicShadow) {
			SetShader(obj, "BRARANO/Toon/Basic", "BRARANO/Toon/Basic Shadow");
		} else {
			if(_shadow == null) {
				_shadow	= ShadowManager.Instance.CreateShadow(obj, 1.3f, 0.0f, Constants.ShadowType.Default);
			}
		}
	}
	
	/// <summary>
	/// Changes the shader only on renderers whose current shader is named oldShaderName, and only
	/// when newShaderName is found. With dynamic shadows, every renderer also casts shadows.
	/// </summary>
	protected void SetShader(GameObject obj, string oldShaderName, string newShaderName)
	{
		Shader newShader = Shader.Find(newShaderName);
		Renderer[] body_renderers;
		body_renderers = obj.GetComponentsInChildren<Renderer>();
		for(int i = 0; i < body_renderers.Length; i++) {
			if(body_renderers[i].material.shader.name == oldShaderName) {
				if(newShader != null) {
					body_renderers[i].material.shader = newShader;
				}
			}
			if(_heroModel._IsDynamicShadow) { 
				body_renderers[i].castShadows = true;
			}	
		}
	}

	/// <summary>
	/// Walks the parent and all its descendants. Each node with a ParticleSystem has its local
	/// scale divided by scale and its start size multiplied by it. With scale 2, a local scale of 1
	/// becomes 0.5 and a start size of 0.3 becomes 0.6, and nested systems also inherit the reduced
	/// scale of their ancestors.
	/// </summary>
	public void SetParticleResize(Transform parent, float scale)
	{
		ParticleSystem ps = parent.GetComponent<ParticleSystem>();
		if(ps != null) {
			parent.transform.localScale /= scale;
			ps.startSize *= scale;
		}
		
		for(int i = 0; i < parent.childCount; i++) {
			SetParticleResize(parent.GetChild(i).transform, scale);
		}
	}

	public override void HandleUpdate()
	{
		InitEffectObject();
	}

	/// <summary>
	/// CreateMeshObjectExistence runs from a load callback, so this waits for frames until the
	/// armour and a hand weapon exist. It sets the flag before attaching, so later frames skip.
	/// </summary>
	private void InitEffectObject()
	{
		if(_isInitEffectObject) {
			return;
		}
		
		//必要素材を初期化していない場合は無視
		if(_partsModelList[0] == null || (_partsModelList[2] == null && _partsModelList[3] == null)) {
			return;
		}

		_isInitEffectObject = true;

		AttachWeaponForgeEffect();
		AttachFullEnchantEffect();
	}

}
