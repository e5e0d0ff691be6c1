/*
 * Keeps the registry of every live and dead game object under a unique integer code, and creates,
 * spawns, looks up and removes them. Spawning builds a GameObject and attaches the script whose
 * name comes from the data table. It then registers the object and queues it, after a delay, into
 * the spawn controller, which is ticked in Update. Registration goes through AddObject and removal
 * through Remove. Together they keep the object dictionary, the player list, the hero's enemy
 * tracker and the set of removed codes in step. Area queries and buff distribution scan the live
 * dictionary and, on request, the dead one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Constants;
using OBTARIX;

public class ObjectManager : SingletonGameObjectBase<ObjectManager>
{
	// The unique code that spawns in the main group: 0, which lets the manager number the object.
	public static class SpawnGroup { public const int Main = 0; }

	/// <summary>
	/// Compared against each projectile's _TotalLifeTime in UpdateProjectils. A projectile at or
	/// past 100.0 is destroyed.
	/// </summary>
	private const float _deadlineTime = 100.0f;
	/// <summary>
	/// Compared against each projectile's _TotalMoveLength. Reaching 1 also ends the projectile.
	/// </summary>
	private const float _deadlineLength = 1f;
	
	/// <summary>
	/// Holds spawned objects until they are released; AddSpawnWaitLine feeds it and Update ticks it
	/// every frame.
	/// </summary>
	public ObjectSpawnController _ObjSpawnController { get; protected set; }
	public int _PlayerCount { get { return _PlayerList.Count; } }

	/// <summary>
	/// Returns true as soon as the loop finds no living player, so an empty player list also yields
	/// true.
	/// </summary>
	public bool _IsAllDiePlayer { 
		get {
			foreach (Player p in _PlayerList.Values) {
				if( !p._IsDie ) {
					return false;
				}
			}
			return true;
		} 
	}
	
	/// <summary>
	/// Counts players whose _IsDie is set; with no players the result is 0.
	/// </summary>
	public int _DiedPlayerCount { 
		get {
			int count = 0;
			foreach (Player p in _PlayerList.Values) {
	       		if( p._IsDie ) {
					count++;
				}
			}
			return count;
		} 
	}
	
	/// <summary>
	/// Hands out codes for objects registered with code 0; InitUniqueCode restarts it.
	/// </summary>
	private UniqueCodeGenerater _uniqueCodeGenerater;
	/// <summary>
	/// Live objects keyed by unique code; every lookup, query and per-frame projectile pass reads
	/// this dictionary.
	/// </summary>
	private Dictionary<int, ObjectBase> _objects = new Dictionary<int, ObjectBase>();
	/// <summary>
	/// Objects moved here by DieObject keep their unique code as key until RemoveDieObject or
	/// ResurrectionObject takes them out.
	/// </summary>
	private Dictionary<int, ObjectBase> _deadObjects = new Dictionary<int, ObjectBase>();
	/// <summary>
	/// Kill counts per monster, keyed by the object code as a string; AddDieMonster increments it.
	/// </summary>
	private Dictionary<string, int> _deadObjectsTable = new Dictionary<string, int>();
	/// <summary>
	/// Grows in Remove with each code taken out of the live dictionary, so callers can ask whether
	/// a code was ever removed.
	/// </summary>
	private HashSet<int> _removedObjectUniqueCode = new HashSet<int>();

	/// <summary>
	/// Players among the live objects, keyed by unique code and kept in step by TryAddPlayerList
	/// and TryRemovePlayerList.
	/// </summary>
	public Dictionary<int, Player> _PlayerList { get; protected set; }

	/// <summary>
	/// Set by SpawnBuildings; puppets and NPCs are forwarded to it only after that call has found
	/// the component.
	/// </summary>
	ObjectSpawnManager _spawnManager = null;

	protected int _defaultBuffCode;

	/// <summary>
	/// Builds the spawn controller, player list and code generator before any spawn can run.
	/// </summary>
	protected override void _Awake()
	{
		_ObjSpawnController = new ObjectSpawnController();
		_PlayerList = new Dictionary<int, Player>();

		_uniqueCodeGenerater = new UniqueCodeGenerater();
		_uniqueCodeGenerater.Init();
	}
	/// <summary>
	/// Destroys every live and dead object and clears the kill table before the base release runs.
	/// </summary>
	public override void Release()
	{
		foreach( ObjectBase obj in _objects.Values ) {
			obj.Destroy();
		}
		
		foreach( ObjectBase obj in _deadObjects.Values ) {
			obj.Destroy();
		}
		
		if( _deadObjectsTable != null ) {
			_deadObjectsTable.Clear();
		}
		
		base.Release();
	}
	
	/// <summary>
	/// In party play, codes whose category is in this fixed set load a script class with the
	/// "Obdenia" prefix instead of the plain one.
	/// </summary>
	public ObjectBase CreateObject(int uniqueCode, int code, Vector3 position, Quaternion rotation, bool stageManage = false, int defaultBuffCode = 0)
	{
		// An empty prefix leaves the data table's script name unchanged.
		string prefixName = string.Empty;
		if(StageManager.Instance._IsPartyPlay)
		{
			int category = GameUtil.GetCategory(code);
			if( category == 401 ||
			    category == 402 ||
			    category == 403 ||
			    category == 404 ||
			    category == 405 ||
			    category == 406 ||
			    category == 407 ||
			    category == 408 ||
			    category == 409 ||
			    category == 480 )
			{
				prefixName = "Obdenia";
			}
		}
		
		// Passes defaultBuffCode ahead of stageManage because the inner overload takes them in
		// that order.
		return CreateObject(uniqueCode, code, prefixName, position, rotation, defaultBuffCode, stageManage);
	}
	
	public ObjectBase CreateObject(int uniqueCode, int code, string prefixName, Vector3 position, Quaternion rotation, int defaultBuffCode, bool stageManage)
	{
		// The object code's "script_name" entry, with the prefix in front, names the component
		// class to attach.
		string scriptName = prefixName + (string)DataTable.Instance.GetData(code, "script_name");
		CodeTableCategory category = Constants.Constans.GetCategory (code);
		// For buildings every "Root" in the name is removed; for example a name "ShopRoot" becomes
		// "Shop".
		if( category == CodeTableCategory.Building ) {
			scriptName = scriptName.Replace("Root", string.Empty);
		}
		// The GameObject is named after the script, so the hierarchy shows which component it
		// carries.
		GameObject obj = new GameObject(scriptName);
		if(string.IsNullOrEmpty(scriptName))
		{
			Debug.LogError("ObjectManager : createObject() - empty scriptname\ncode : " + code);
		}
		// A name that does not resolve to an ObjectBase component makes this null, and the method
		// returns null after logging.
		ObjectBase objectRoot = obj.AddComponent(scriptName) as ObjectBase;
		if (objectRoot == null) {
			Debug.LogError("objectRoot is null : " + scriptName + "\ncode :" + code);
			return null;
		}
		// Buff code, spawn transform and object code are set before registration, so they are in
		// place once AddObject returns.
		objectRoot.SetDefaultBuffCode(defaultBuffCode);
		objectRoot.SetSpawnTransform(position, rotation);
		objectRoot.SetObjectCode(code);
		// Registers under uniqueCode, or under a generated code when it is 0.
		AddObject(uniqueCode, objectRoot, stageManage);

		return objectRoot;
	}
	
	/// <summary>
	/// Codes below 1 spawn nothing. Code 400 always takes the elite path. In hard mode, a code with
	/// a positive "elite_monster_rate" may be swapped for its elite by the elite spawn manager's
	/// roll. Everything else is created directly and queued with the given delay.
	/// </summary>
	public ObjectBase SpawnObject(int uniqueCode, int code, Vector3 position, Quaternion rotation, bool spawnByStageController = false, bool isPlaySpawnEffect = false, float delayTime = 0)
	{
		if( code < 1 ) {
			return null;
		}
		if( code == 400 ) {
			return SpawnEliteMonster(uniqueCode, code, position, rotation, spawnByStageController, delayTime);
		}
		// Skipped outside hard mode and for codes without an "elite_monster_rate" entry.
		if ( StageManager.Instance._IsHardMode && DataTable.Instance.HasData(code, "elite_monster_rate") ) 

			{
			int rate = (int)DataTable.Instance.GetData(code, "elite_monster_rate");
			if( rate > 0 ) {
				bool isChangeElite = FieldPlayManager.Instance._eliteSpawnManager.CheckChangeToElite(rate);
				if( isChangeElite == true ) {
					return SpawnEliteMonster(uniqueCode, code, position, rotation, spawnByStageController, delayTime);
				}
			}
		}
		
		// On this path the object is created with default buff code 0.
		ObjectBase Obj = CreateObject(uniqueCode, code, position, rotation, spawnByStageController);

		if( Obj == null ) {
			return null;
		}

		Obj._IsPlaySpawnEffect = isPlaySpawnEffect;
		// Queuing runs in a coroutine, so the object is returned before it reaches the spawn
		// controller.
		StartCoroutine( AddSpawnWaitLine(Obj, delayTime) );
		
		return Obj;
	}
	
	/// <summary>
	/// Returns null when there is no elite spawn manager, when code 400 is not currently spawnable,
	/// or when no elite info is found. Otherwise it spawns the elite's code with its buff code and
	/// the spawn effect on.
	/// </summary>
	private ObjectBase SpawnEliteMonster(int uniqueCode, int code, Vector3 position, Quaternion rotation, bool spawnByStageController, float delayTime = 0f)
	{
		if( FieldPlayManager.Instance._eliteSpawnManager == null ) { 
			return null;
		}
	
		EliteMonsterSpawnManager.SpawnMonsterInfo info = null;
		// Code 400 lets the manager choose the elite. Any other code looks up its
		// "elite_monster_code" at the current stage's "monster_level".
		if( code == 400 ) {
			bool isSpawnable = FieldPlayManager.Instance._eliteSpawnManager.CheckSpawnable();
			if( isSpawnable == false ) {
				return null;
			}
			info = FieldPlayManager.Instance._eliteSpawnManager.GetEliteMonsterInfo(null);
		}
		else {
			int stageCode = StageManager.Instance._CurrentStageCode;
			int level = (int)DataTable.Instance.GetData(stageCode, "monster_level");
			int eliteCode = (int)DataTable.Instance.GetData(code, "elite_monster_code");
			EliteMonsterSpawnManager.SpawnMonsterInfo findInfo = new EliteMonsterSpawnManager.SpawnMonsterInfo();
			findInfo._code = eliteCode;
			findInfo._level = level;
			info = FieldPlayManager.Instance._eliteSpawnManager.GetEliteMonsterInfo(findInfo);
		}
		
		if( info == null ) {
			return null;
		}
		
		// The int buff argument selects the overload below, which creates directly and does not
		// run the elite checks again.
		return SpawnObject(uniqueCode, info._code, position, rotation, info._buffCode, spawnByStageController, true, delayTime);
	}
	
	/// <summary>
	/// Same flow as the first SpawnObject but without elite checks, and with the buff code
	/// forwarded to creation.
	/// </summary>
	public ObjectBase SpawnObject(int uniqueCode, int code, Vector3 position, Quaternion rotation, int defaultBuffCode, bool spawnByStageController, bool isPlaySpawnEffect = false, float delayTime = 0)
	{
		// Keeps the last buff code passed through this overload.
		_defaultBuffCode = defaultBuffCode;
		ObjectBase Obj = CreateObject(uniqueCode, code, position, rotation, spawnByStageController, defaultBuffCode);

		if( Obj == null ) {
			return null;
		}

		Obj._IsPlaySpawnEffect = isPlaySpawnEffect;
		StartCoroutine( AddSpawnWaitLine(Obj, delayTime) );

		return Obj;
	}

	
	/// <summary>
	/// Skips the coroutine and its wait of at least one frame.
	/// </summary>
	public void AddSpawnWaitLineImmediately(ObjectBase obj)
	{
		_ObjSpawnController.AddSpawnWaitLine (obj);
	}

	/// <summary>
	/// Waits delayTime seconds when it is positive, and one frame otherwise, before handing the
	/// object to the spawn controller.
	/// </summary>
	public IEnumerator AddSpawnWaitLine(ObjectBase obj, float delayTime = 0f)
	{
		if ( delayTime > 0)
		{
			yield return new WaitForSeconds(delayTime);

		} else {
			
			yield return 0;
		}

		_ObjSpawnController.AddSpawnWaitLine (obj);
	}

	/// <summary>
	/// Loads the building spawn prefab by path key and tells its ObjectSpawnManager to build its
	/// spawn list. A failed load or a missing component leaves _spawnManager unchanged.
	/// </summary>
	public void SpawnBuildings(int pathKey)
	{
		GameObject spawnBuildingObj = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, "AssetBundleNoCache", true) as GameObject;
		if (spawnBuildingObj == null)
			return;

		_spawnManager = spawnBuildingObj.GetComponent<ObjectSpawnManager>();
		if (_spawnManager == null)
			return;

		_spawnManager.SetSpawnObjectList ();
	}

	/// <summary>
	/// Ignored until SpawnBuildings has found a spawn manager.
	/// </summary>
	public void AddSpawnAblePuppet( Puppet puppet )
	{
		if (_spawnManager == null)
			return;
		_spawnManager.AddPuppet (puppet); 
	}

	public void AddSpawnAbleNpc( VillageNpcBase npc )
	{
		if (_spawnManager == null)
			return;
		_spawnManager.AddNpc (npc);
	}

	/// <summary>
	/// Returns null when the spawned object is not a MonsterRootBase, or when spawning failed.
	/// </summary>
	public MonsterRootBase SpawnMonster(int uniqueCode, int code, Vector3 position, Quaternion rotation, bool isPlaySpawnEffect = false)
	{
		return SpawnObject(uniqueCode, code, position, rotation, 0, false, isPlaySpawnEffect) as MonsterRootBase;
	}

	public MonsterRootBase SpawnMonster(int uniqueCode, int code, Vector3 position, Quaternion rotation, int defaultBuffCode, bool isPlaySpawnEffect = false)
	{
		return SpawnObject(uniqueCode, code, position, rotation, defaultBuffCode, false, isPlaySpawnEffect) as MonsterRootBase;
	}

	/// <summary>
	/// Delegates to the generator; the object and the stage-controller flag are passed through
	/// unchanged.
	/// </summary>
	public int GetUniqueCode(ObjectBase objectBase, bool spawnByStageController)
	{
		return _uniqueCodeGenerater.GetCode (objectBase, spawnByStageController);
	}

	/// <summary>
	/// Restarts code generation, as _Awake does.
	/// </summary>
	public void InitUniqueCode()
	{
		_uniqueCodeGenerater.Init ();
	}

	/// <summary>
	/// 투영체를 생성합니다.
	/// 
	/// 투영체의 설정 데이터가 있다면 반드시 그 데이터를 이용해 정보를 넣어 주세요.
	/// 해당 로직에서는 리소스매니져 등의 리소스 관련 기능을 호출하기 때문에 
	/// 생성 후에는 리소스 내역을 체크하는 로직을 추가하면 좀더 안전해집니다.
	///  
	/// </summary>
	/// <param name="owner">Owner.</param>
	/// <param name="skillCode">Skill code.</param>
	/// <param name="pathKey">Path key.</param>
	/// <param name="tag">Tag.</param>
	/// <param name="position">Position.</param>
	/// <param name="info">Info.</param>
	/// <param name="settingStateMachine">Setting state machine.</param>
	/// <param name="parent">Parent.</param>
	/// <param name="isSetPosition">If set to <c>true</c> is set position.</param>
	/// <param name="uniqueCode">Unique code.</param>
	public Projectile CreateProjectile(Player owner, int skillCode, int pathKey, string tag, Vector3 position, Proj.ProjectileInfo info, StateMachine<Constants.ObjectState, System.Object> settingStateMachine = null, Transform parent = null, bool isSetPosition = true, int uniqueCode = 0)
	{
		// Uses the shared loader path, then files the projectile under the owner's skill code and
		// the projectile's new unique code.
		Projectile projectile = CreateProjectile(pathKey, "AssetBundleCacheAutoDelete", position, info, settingStateMachine, parent, isSetPosition, uniqueCode);
		
		owner.AddProjectile(skillCode, projectile._UniqueCode, projectile);
		return projectile;
	}

	/// <summary>
	/// 투영체를 생성합니다.
	/// </summary>
	/// <returns>The projectile.</returns>
	/// <param name="pathKey">Path key.</param>
	/// <param name="tag">Tag.</param>
	/// <param name="position">Position.</param>
	/// <param name="info">Info.</param>
	/// <param name="settingStateMachine">Setting state machine.</param>
	/// <param name="parent">Parent.</param>
	/// <param name="isSetPosition">If set to <c>true</c> is set position.</param>
	/// <param name="uniqueCode">Unique code.</param>
	public Projectile CreateProjectile(int pathKey, string tag, Vector3 position, Proj.ProjectileInfo info, StateMachine<Constants.ObjectState, System.Object> settingStateMachine = null, Transform parent = null, bool isSetPosition = true, int uniqueCode = 0)
	{
		GameObject obj = null;
		// Path key 0 gives an empty GameObject instead of a loaded resource.
		if (pathKey == 0)
		{
			obj = new GameObject();
		}
		else
		{
			// A failed load returns null before any component is added.
			obj = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, null, true) as GameObject;
			if(obj == null)
				return null;
		}
		
		return CreateProjectile(obj, position, info, settingStateMachine, parent, isSetPosition, uniqueCode);
	}
	
	/// <summary>
	/// 투영체를 생성합니다.
	/// 해당 메소드를 직접 호출하는 경우에는 리소스의 내역을 체크할수 있는 로직을 추가해 줘야 합니다. 
	/// </summary>
	/// <returns>The projectile.</returns>
	/// <param name="obj">Object.</param>
	/// <param name="position">Position.</param>
	/// <param name="info">Info.</param>
	/// <param name="settingStateMachine">Setting state machine.</param>
	/// <param name="parent">Parent.</param>
	/// <param name="isSetPosition">If set to <c>true</c> is set position.</param>
	/// <param name="uniqueCode">Unique code.</param>
	public Projectile CreateProjectile(GameObject obj, Vector3 position, Proj.ProjectileInfo info, StateMachine<Constants.ObjectState, System.Object> settingStateMachine = null, Transform parent = null, bool isSetPosition = true, int uniqueCode = 0)
	{
		// A component already on the object is reused. Otherwise the info type chooses the class,
		// and any type other than Normal or Effect leaves proj null.
		Projectile proj = obj.GetComponent<Projectile>();
		
		if( proj == null ) {
			switch( info._Type ) {
			case Proj.Type.Normal:
				proj = obj.AddComponent<Projectile>();
				break;
			case Proj.Type.Effect:
				proj = obj.AddComponent<EffectProjectile>();
				break;
			}
		}
		
		// Registration happens first, so proj._UniqueCode is set by the time it is used for the
		// name below.
		if (proj != null)
		{
			AddObject(uniqueCode, proj, false);
		}

		// Reparenting keeps world placement by default, so the local position, rotation and scale
		// are saved and restored. This keeps the prefab's local offsets relative to the new
		// parent.
		if (parent != null)
		{
			Vector3 pos = obj.transform.localPosition;
			Quaternion rot = obj.transform.localRotation;
			Vector3 scale = obj.transform.localScale;

			obj.transform.parent = parent;

			obj.transform.localPosition = pos;
			obj.transform.localRotation = rot;
			obj.transform.localScale = scale;
		}
		
		// Applied after reparenting, so the world position wins over the restored local offset.
		if( isSetPosition ) {
			obj.transform.position = position;
		}

		if (proj == null)
		{
			return null;
		}

		// The name becomes "Projectile_" plus the unique code; for example code 57 gives
		// "Projectile_57".
		obj.name = GameUtil.MakeString("Projectile_", proj._UniqueCode);
		
		// Each projectile state in the supplied machine, the global one included, is pointed at
		// this projectile before Initialize receives the machine.
		if (settingStateMachine != null)
		{
			if (settingStateMachine._GlobalState != null)
			{
				BaseProjectileState globalState = settingStateMachine._GlobalState as BaseProjectileState;
				if (globalState != null)
				{
					globalState.SetOwner(proj);
				}
			}
			
			foreach (State<System.Object> state in settingStateMachine._States.Values)
			{
				BaseProjectileState bProjState = state as BaseProjectileState;
				if (bProjState != null)
				{
					bProjState.SetOwner(proj);
				}
			}
		}

		proj.Initialize(obj, info, settingStateMachine);

		return proj;
	}
	#region Common

	/// <summary>
	/// Null players and players without parts or mesh are ignored; otherwise the mesh is destroyed
	/// through the resource manager with no delay.
	/// </summary>
	protected void DestroyPlayerMesh(Player p)
	{
		if( p == null ) {
			return;
		}
		if( p._PartsController != null && p._PartsController._MeshObject != null ) {
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject( p._PartsController._MeshObject, 0f );
		}
	}
	
	/// <summary>
	/// Keeps a non-zero code on the object and asks the generator only when the object carries 0.
	/// </summary>
	public void AddObject(ObjectBase objRoot, bool spawnByStageController)
	{
		int uid = 0;
		if (objRoot._UniqueCode == 0)
		{
			uid = GetUniqueCode(objRoot, spawnByStageController);
		}
		else
		{
			uid = objRoot._UniqueCode;
		}

		// The check uses the object's current code, so an object that already holds a registered
		// code is left as it is.
		if(IsExistObject(objRoot._UniqueCode))
			return;

		AddObject(uid, objRoot, spawnByStageController);
	}

	/// <summary>
	/// Removing under the old code records it in the removed set and updates the tracker and player
	/// list; re-adding under the new code restores them.
	/// </summary>
	public void ChangeUniqueCode(int currUniqueCode, int newUniqueCode)
	{
		if (currUniqueCode == newUniqueCode) {
			return;
		}
		if( IsExistObject(currUniqueCode) ) {
			ObjectBase ob = _objects[currUniqueCode];
			Remove(currUniqueCode);
			ob.SetUniqueCode(newUniqueCode);
			AddObject(newUniqueCode, ob, false);
		}
	}

	/// <summary>
	/// If val is already a key in the live dictionary, AddObject leaves the object unregistered. A
	/// val of 0 gets a generated code.
	/// </summary>
	public void ForceRegistObject(ObjectBase objRoot, int val)
	{
		// 강제로 등록하는 경우 원래 데이터가 남아 잇다면 제거해 준다.
		if(IsExistObject(objRoot._UniqueCode))
		{
			Remove(objRoot._UniqueCode);
		}
		AddObject(val, objRoot, false);
	}
    
	/// <summary>
	/// A key whose component compares equal to null, which Unity reports for destroyed objects, is
	/// removed and counted as absent.
	/// </summary>
	public bool IsExistObject(int actorSeq)
	{
		if(_objects.ContainsKey(actorSeq)) {
			if( _objects[actorSeq] == null ) {
				Remove(actorSeq);
				return false;
			}
			return true;
		}
    
		return false;
	}

	public ObjectBase GetObject(int objectSeq)
	{
		if(IsExistObject(objectSeq) == false)
			return null;

		return _objects[objectSeq];
	}

	public Actor GetActor(int actorSeq)
	{
		return GetObject(actorSeq) as Actor;
	}

	public BuildingBase GetBuilding(int buildingSeq)
	{
		return GetObject(buildingSeq) as BuildingBase;
	}

	/// <summary>
	/// Returns the first object with this code in dictionary order, cast to BuildingBase. A
	/// matching object that is not a building yields null even when a building with the code
	/// follows.
	/// </summary>
	public BuildingBase GetBuildingByCode(int objCode)
	{
		foreach(KeyValuePair<int, ObjectBase> each in _objects)
		{
			if(each.Value._ObjectCode == objCode)
			{
				return each.Value as BuildingBase;
			}
		}
		return null;
	}

	/// <summary>
	/// Checks only the horizontal distance between the point and each actor. It returns the first
	/// actor, other than the owner, whose radius plus 0.003 exceeds that distance.
	/// </summary>
	public Actor GetActorByPoint(Vector3 point, Actor owner)
	{
		int ownerSeq = owner._UniqueCode;

		List<ObjectBase> list = GetObjectList(ObjectType.Actor);
		
		for(int i = 0; i < list.Count; ++i)
		{
			Actor actor = list[i] as Actor;
			if (actor == null)
				continue;

			Vector3 a = actor.transform.position;
			Vector3 b = point;
			a.y = 0;
			b.y = 0;
			float dist = Vector3.Distance(a, b);

			// Example: an actor with radius 0.5 is hit when the flattened distance is below 0.503.
			if (dist < actor._Radius + 0.003f)
			{
				if (ownerSeq == actor._UniqueCode)
					continue;

				return actor;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Removal without destroying; the GameObject stays in the scene.
	/// </summary>
	public void RemoveObject(int objectSeq)
	{
		if( IsExistObject(objectSeq) == false ) {
			return;
		}
		
		Remove(objectSeq);
	}
	
	/// <summary>
	/// The GameObject is read before Remove and destroyed through the resource manager only after
	/// the entry is gone.
	/// </summary>
	public void DestroyObject(int objectSeq)
	{
		if( IsExistObject(objectSeq) == false ) {
			return;
		}
		_objects[objectSeq].Destroy();
		GameObject obj = _objects[objectSeq].gameObject;
		Remove(objectSeq);
		SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(obj, 0f);
	}
	
	/// <summary>
	/// Moves a live object into the dead dictionary; codes that are not live are ignored.
	/// </summary>
	public void DieObject(int objectSeq)
	{
		ObjectBase obj = GetObject(objectSeq);
		
		if( obj == null ) {
			return;
		}
		
		RemoveObject(objectSeq);
		AddDieObject(obj);
	}

	/// <summary>
	/// Unlike IsExistObject, a null entry stays in the dictionary here.
	/// </summary>
	public bool IsExistDieObject(int objectSeq)
	{
		if(_deadObjects.ContainsKey(objectSeq) == false) {
			return false;
		}
		
		if(_deadObjects[objectSeq] == null) {
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// An object already in the dead dictionary is neither counted nor added again.
	/// </summary>
	public void AddDieObject(ObjectBase obj)
	{
		if(IsExistDieObject(obj._UniqueCode)) {
			return;
		}

		AddDieMonster(obj);
		
		_deadObjects.Add(obj._UniqueCode, obj);
	}
	
	/// <summary>
	/// Only monsters and boss monsters are counted. Example: two deaths of code 1201 leave "1201"
	/// mapped to 2.
	/// </summary>
	public void AddDieMonster(ObjectBase obj)
	{
		int code = obj._ObjectCode;
		if(obj.IsMonster() || obj.IsBossMonster())
		{
			if(_deadObjectsTable.ContainsKey(code.ToString()) == false)
			{
				_deadObjectsTable.Add(code.ToString(), 0);
			}
			
			_deadObjectsTable[code.ToString()] += 1;
		}
	}

	public void RemoveDieObject(int objectSeq)
	{
		if( IsExistDieObject(objectSeq) == false ) {
			return;
		}

		_deadObjects.Remove(objectSeq);
	}
	
	public int GetDieObjectCount()
	{
		return _deadObjects.Count;
	}
	
	public ObjectBase GetDieObject(int objectSeq)
	{
		if( IsExistDieObject(objectSeq) == false ) {
			return null;
		}
		return _deadObjects[objectSeq];
	}
	
	/// <summary>
	/// The object keeps its existing non-zero unique code when it returns to the live dictionary.
	/// </summary>
	public void ResurrectionObject(ObjectBase obj)
	{
		RemoveDieObject(obj._UniqueCode);
		AddObject(obj, false);
	}

	/// <summary>
	/// Builds a new list on each call, filtering by GameUtil.IsMarked on the type flags; with the
	/// default All every object is tested.
	/// </summary>
	public List<ObjectBase> GetObjectList(ObjectType findType = ObjectType.All)
	{
		List<ObjectBase> list = new List<ObjectBase>();
		
		foreach(ObjectBase obj in _objects.Values)
		{
			if(GameUtil.IsMarked((int)obj._ObjectType, (int)findType))
				list.Add(obj);
		}
		
		return list;
	}

	/// <summary>
	/// Keeps Actor instances that also carry the Actor type flag.
	/// </summary>
	public List<Actor> GetActorsList()
	{
		List<Actor> actorList = new List<Actor>();
		
		foreach(ObjectBase obj in _objects.Values)
		{
			Actor a = obj as Actor;
			if(a != null && (a._ObjectType & ObjectType.Actor) != 0)
				actorList.Add(a);
		}
		
		return actorList;
	}

	/// <summary>
	/// Same filter as GetActorsList, limited to MonsterRootBase.
	/// </summary>
	public List<Actor> GetMonsterList()
	{
		List<Actor> actorList = new List<Actor>();
		
		foreach(ObjectBase obj in _objects.Values)
		{
			MonsterRootBase a = obj as MonsterRootBase;
			if(a != null && (a._ObjectType & ObjectType.Actor) != 0)
				actorList.Add(a);
		}
		
		return actorList;
	}

	/// <summary>
	/// Same filter as GetActorsList, limited to EscortNpc.
	/// </summary>
	public List<Actor> GetNpcList()
	{
		List<Actor> actorList = new List<Actor>();

		foreach( ObjectBase obj in _objects.Values )
		{
			EscortNpc a = obj as EscortNpc;
			if( a != null && ( a._ObjectType & ObjectType.Actor ) != 0 )
				actorList.Add( a );
		}

		return actorList;
	}

	public List<BuildingBase> GetBuildingList()
	{
		List<BuildingBase> actorList = new List<BuildingBase>();
		
		foreach(ObjectBase obj in _objects.Values)
		{
			BuildingBase b = obj as BuildingBase;
			if(b != null)
				actorList.Add(b);
		}
		
		return actorList;
	}
	
	public void ResetAggro(Actor dieActor)
	{
	}
	
	/// <summary>
	/// Runs AutoDistributionBuff for each buff and merges the target lists, keeping each object
	/// once. A null buff list returns an empty list.
	/// </summary>
	public List<ObjectBase> AutoDistributionBuffs(List<BuffEvent> buffs, Vector3? point = null, Vector3? foward = null)
	{
		List<ObjectBase> findTargetList = new List<ObjectBase>();
		if(buffs == null)
			return findTargetList;

		for(int i = 0, maxCount = buffs.Count; i < maxCount; i++)
		{
			List<ObjectBase> list = AutoDistributionBuff(buffs[i], point, foward);
			if(list == null) continue;
			
			for(int k = 0, kMaxCount = list.Count; k < kMaxCount; k++)
			{
				if(!findTargetList.Contains(list[k]))
				{
					findTargetList.Add(list[k]);
				}
			}
		}
		
		return findTargetList;
	}
	
	public List<ObjectBase> AutoDistributionBuff(BuffEvent buff, Vector3? point = null, Vector3? foward = null)
	{
		List<ObjectBase> findTargetList = new List<ObjectBase>();
		if(buff == null)
			return findTargetList;

		findTargetList = SearchBuffTargets (buff, point, foward);
		if (findTargetList.Count > 0)
			DistributionBuffEvent (findTargetList, buff);
		return findTargetList;
	}
	
	/// <summary>
	/// Hands the buff to the object returned by GetRealOwner, which performs the distribution.
	/// </summary>
	public void DistributionBuffEvent(List<ObjectBase> objList, BuffEvent evt)
	{
		ObjectBase realOwner = evt.GetRealOwner();
		realOwner.DistributionBuffEvent(objList, evt);
	}
	
	public void DistributionBuffEvent(ObjectBase obj, BuffEvent evt)
	{
		ObjectBase realOwner = evt.GetRealOwner();
		realOwner.DistributionBuffEvent(obj, evt);
	}

	public void DistributionBuffEvents(List<ObjectBase> objList, List<BuffEvent> evts)
	{
		for(int i = 0, count = evts.Count; i < count; ++i)
		{
			ObjectBase realOwner = evts[i].GetRealOwner();
			realOwner.DistributionBuffEvent(objList, evts[i]);
		}
	}
	
	public void DistributionBuffEvents(ObjectBase obj, List<BuffEvent> evts)
	{
		for(int i = 0, count = evts.Count; i < count; ++i)
		{
			ObjectBase realOwner = evts[i].GetRealOwner();
			realOwner.DistributionBuffEvent(obj, evts[i]);
		}
	}
	
	/// <summary>
	/// 버프 리스트에 있는 모든 버프들이 대상으로 할 수 있는 적들을 찾는다.
	/// </summary>
	/// <returns>타겟이 될수 있는 몬스터들의 리스트</returns>
	public List<ObjectBase> SearchBuffsTargets(List<BuffEvent> buffs, Vector3? point = null, Vector3? foward = null)
	{
		List<ObjectBase> resultList = new List<ObjectBase>();
		
		for(int i = 0, maxCount = buffs.Count; i < maxCount; i++)
		{
			List<ObjectBase> list = SearchBuffTargets(buffs[i], point, foward);
			if(list == null) continue;
			
			for(int k = 0, kMaxCount = list.Count; k < kMaxCount; k++)
			{
				if(!resultList.Contains(list[k]))
				{
					resultList.Add(list[k]);
				}
			}
		}
		
		return resultList;
	}
	
	/// <summary>
	/// 단일 버프 객체가 대상으로 할 수 있는 적들을 찾는다.
	/// </summary>
	/// <returns>타겟이 될수 있는 몬스터들의 리스트</returns>
	public List<ObjectBase> SearchBuffTargets(BuffEvent buff, Vector3? point = null, Vector3? foward = null)
	{
		// A MySelf buff targets only its owner. Other target types use the area shape and then may
		// add the explicit target or the owner. Because of that step, an object can appear twice
		// in the result.
		if(buff == null)
			return null;
		
		List<ObjectBase> findTargetList = new List<ObjectBase>();
		if(buff._TargetType == BuffTargrtType.MySelf) {
			findTargetList.Add(buff._Owner);
		} else {
			switch(buff._BuffAreaType)
			{
			// With a point and an owner, the search is centred on the point and faces the given
			// direction or the owner's forward. Without a point it is centred on the owner.
			case BuffAreaType.Circle:
				if(point != null) {
					if(buff._Owner != null) {
						Vector3 fovardDir = buff._Owner.transform.forward;
						if(foward != null)
							fovardDir = (Vector3)foward;
						// The point is stored on the buff, so a later Rectangle search without a
						// direction aims toward it.
						buff._TargetPos = point;

						findTargetList = FindObjectListPoint(point.Value, buff._BuffScope, GameUtil.GetForceGroupType(buff._TargetType, buff._Owner), buff._BuffAngle, fovardDir, 0.05f);
					}
				}
				else if(point == null) {
					findTargetList = FindObjectList(buff._Owner, buff._BuffScope, GameUtil.GetForceGroupType(buff._TargetType, buff._Owner), buff._BuffAngle);
				}
				break;
			case BuffAreaType.Rectangle:
				// The rectangle starts at the point when one is given, and at the owner otherwise.
				Vector3 startPos = buff._Owner.transform.position;
				if(point != null)
					startPos = (Vector3)point;

				// Direction order: the passed forward, then from the owner toward the buff's
				// stored target point, then the owner's forward.
				Vector3 forward = buff._Owner.transform.forward;
				if(foward != null) {
					forward = (Vector3)foward;
				}
				else if(buff._TargetPos != null)
					forward = (buff._TargetPos.Value - buff._Owner.transform.position).normalized;
					
				findTargetList = FindObjectListRectangle(buff._Owner._UniqueCode, startPos, forward, buff._BuffScope, buff._BuffReach, GameUtil.GetForceGroupType(buff._TargetType, buff._Owner));
				break;
			}
			
			if(buff._TargetType == BuffTargrtType.Target && buff._Target != null)
				findTargetList.Add(buff._Target);
			
			if (buff._TargetType == BuffTargrtType.MySelf_Friend || buff._TargetType == BuffTargrtType.MySelf_Enemy)
			{
				findTargetList.Add(buff._Owner);
			}
		}

		return findTargetList;
	}
	
	/// <summary>
	/// The owner is skipped. An object must share a force group bit, be detectable, be fully
	/// created and match the type mask before the plane test runs. The isFindDeadObject flag is not
	/// read here.
	/// </summary>
	public List<ObjectBase> FindObjectListRectangle(int ownerSeq, Vector3 point, Vector3 fowardDir, float radius, float findLength, Constants.ForceGroupType findingForceGroup = ForceGroupType.All, float findingHeight = 0.05f, ObjectType objType = ObjectType.All, bool isFindDeadObject = false)
	{
		List<ObjectBase> pickList = new List<ObjectBase>();
		
		foreach(ObjectBase obj in _objects.Values)
		{
			if(ownerSeq == obj._UniqueCode) continue;
			
			// Force groups are bit flags; an empty intersection means the object belongs to none
			// of the sought groups.
			ForceGroupType forceGroupType = obj._ForceGroup & findingForceGroup;
			if(forceGroupType == ForceGroupType.None)
				continue;
			
			if(obj._IsDetect == false)
				continue;

			if(!obj._IsCompleteCreate)
				continue;

			ObjectType currObjType = obj._ObjectType & objType;
			if(currObjType == ObjectType.Undefined)
				continue;
			
			// GameUtil.IsInthePlaneStart decides inclusion from the start point, direction,
			// length, width, the object's radius and the height limit.
			bool isIn = GameUtil.IsInthePlaneStart(obj.transform.position, point, fowardDir, findLength, radius, obj._Radius, findingHeight);
			if(isIn)
			{
				pickList.Add(obj);
			}
		}
		
		return pickList;
	}

	/// <summary>
	/// Find the object list.
	/// </summary>
	/// <returns>The object list.</returns>
	/// <param name="findingDistance">Finding distance.</param>
	/// <param name="findingForceGroup">Finding force group.</param>
	/// <param name="findingAngle">Finding angle.</param>
	/// <param name="findingHeight">Finding height.</param> 
	public List<ObjectBase> FindObjectList(ObjectBase owner, float findingDistance, Constants.ForceGroupType findingForceGroup = ForceGroupType.All, float findingAngle = 360.0f, float findingHeight = 0.1f, ObjectType objType = ObjectType.All, bool isFindDeadObject = false)
	{
		// The test is made from the owner's position, forward and radius through each object's
		// IsValidPoint. The owner itself is skipped.
		List<ObjectBase> pickList = new List<ObjectBase>();
		if(owner == null)
			return pickList;
		int ownerSeq = owner._UniqueCode;
		
		foreach(ObjectBase obj in _objects.Values)
		{
			if(obj == null || ownerSeq == obj._UniqueCode) continue;
			
			if(obj.IsValidPoint(owner.transform.forward, owner.transform.position, owner._Radius, findingDistance, findingForceGroup, findingAngle, findingHeight, objType))
			{
				pickList.Add(obj);
			}
		}
		
		// Dead objects are tested only on request, with the same criteria as live ones.
		if(isFindDeadObject)
		{
			foreach(ObjectBase obj in _deadObjects.Values)
			{
				if(ownerSeq == obj._UniqueCode) continue;

				if(obj.IsValidPoint(owner.transform.forward, owner.transform.position, owner._Radius, findingDistance, findingForceGroup, findingAngle, findingHeight, objType))
				{
					pickList.Add(obj);
				}
			}
		}

		return pickList;
	}
	
	/// <summary>
	/// 주어진 지점을 기준으로 헤당 오브젝트들을 찾는다.
	/// </summary>
	/// <returns>The object list point.</returns>
	public List<ObjectBase> FindObjectListPoint(Vector3 point, float findingDistance, Constants.ForceGroupType findingForceGroup = ForceGroupType.All, float findingAngle = 360.0f, Vector3? foward = null, float findingHeight = 0.05f, float defalutDistance = 0.0f, ObjectType objType = ObjectType.All, bool isFindDeadObject = false)
	{
		List<ObjectBase> pickList = new List<ObjectBase>();
		
		foreach(ObjectBase obj in _objects.Values)
		{
			if(obj != null)
			{
				// The direction runs from the point to the object with height removed, so a full
				// 360 search always faces the object.
				Vector3 dir = obj.transform.position - point;
				dir.y = 0;
				
				// A given forward replaces the per-object direction, which makes the angle limit a
				// cone around that direction.
				if(foward != null)
					dir = (Vector3)foward;
				
				if(obj.IsValidPoint(dir.normalized, point, defalutDistance, findingDistance, findingForceGroup, findingAngle, findingHeight, objType))
				{
					pickList.Add(obj);
				}
			}
		}

		if(isFindDeadObject)
		{
			foreach(ObjectBase obj in _deadObjects.Values)
			{
				if(obj != null)
				{
					Vector3 dir = obj.transform.position - point;
					dir.y = 0;
					
					if(obj.IsValidPoint(dir.normalized, point, defalutDistance, findingDistance, findingForceGroup, findingAngle, findingHeight, objType))
					{
						pickList.Add(obj);
					}
				}
			}
		}
		
		return pickList;
	}

	/// <summary>
	/// Same filter as FindObjectListRectangle, fixed to enemies of the owner, actors only, and
	/// height 0.05.
	/// </summary>
	public List<ObjectBase> FindEnermyObjectListRectangle(ObjectBase owner, Vector3 point, Vector3 fowardDir, float radius, float findLength)
	{
		ObjectType findingObjectType = ObjectType.Actor;
		float findingHeight = 0.05f;
		Constants.ForceGroupType findingForceGroup = ForceGroupType.All;
		findingForceGroup = GameUtil.GetForceGroupType(BuffTargrtType.Enemy, owner);
		int ownerSeq = owner._UniqueCode;
		List<ObjectBase> pickList = new List<ObjectBase>();
		
		foreach(ObjectBase obj in _objects.Values)
		{
			if(ownerSeq == obj._UniqueCode) continue;
			
			ForceGroupType forceGroupType = obj._ForceGroup & findingForceGroup;
			if(forceGroupType == ForceGroupType.None)
				continue;
			
			if(obj._IsDetect == false)
				continue;
			
			if(!obj._IsCompleteCreate)
				continue;
			
			ObjectType currObjType = obj._ObjectType & findingObjectType;
			if(currObjType == ObjectType.Undefined)
				continue;
			
			bool isIn = GameUtil.IsInthePlaneStart(obj.transform.position, point, fowardDir, findLength, radius, obj._Radius, findingHeight);
			if(isIn)
			{
				pickList.Add(obj);
			}
		}
		
		return pickList;
	}
	
	/// <summary>
	/// Point search like FindObjectListPoint for the owner's enemies. The owner is not skipped, and
	/// dead objects are not searched.
	/// </summary>
	public List<ObjectBase> FindEnermyObjectList(ObjectBase owner, Vector3 point, float findingDistance, Vector3? foward = null, float findingAngle = 360.0f)
	{
		float findingHeight = 0.05f;
		float defalutDistance = 0.0f;
		ObjectType findingObjectType = ObjectType.All;
		Constants.ForceGroupType findingForceGroup = ForceGroupType.All;
		findingForceGroup = GameUtil.GetForceGroupType(BuffTargrtType.Enemy, owner);
		
		List<ObjectBase> pickList = new List<ObjectBase>();
		
		foreach(ObjectBase obj in _objects.Values)
		{
			if(obj != null)
			{
				Vector3 dir = obj.transform.position - point;
				dir.y = 0;
				
				if(foward != null)
					dir = (Vector3)foward;
				
				if(obj.IsValidPoint(dir.normalized, point, defalutDistance, findingDistance, findingForceGroup, findingAngle, findingHeight, findingObjectType))
				{
					pickList.Add(obj);
				}
			}
		}
		
		return pickList;
	}
	
	/// <summary>
	/// Point search restricted to the Actor type; anything that fails the cast to Actor is dropped.
	/// </summary>
	public List<Actor> FindActorListPoint(Vector3 point, float findingDistance, Constants.ForceGroupType findingForceGroup = ForceGroupType.All, float findingAngle = 360.0f, Vector3? foward = null, float findingHeight = 0.05f, float defalutDistance = 0.0f)
	{
		List<ObjectBase> list = FindObjectListPoint(point, findingDistance, findingForceGroup, findingAngle, foward, findingHeight, defalutDistance, ObjectType.Actor);
		List<Actor> resultList = new List<Actor>();
		
		for(int i = 0, count = list.Count; i < count; ++i)
		{
			Actor actor = list[i] as Actor;
			
			if(actor != null)
				resultList.Add(actor);
		}
		
		return resultList;
	}
	
	/// <summary>
	/// Like FindObjectList, but only actors with more than 0 HP are kept.
	/// </summary>
	public List<Actor> FindActorList(ObjectBase owner, float findingDistance, Constants.ForceGroupType findingForceGroup = ForceGroupType.All, float findingAngle = 360.0f, float findingHeight = 0.05f)
	{
		List<Actor> pickList = new List<Actor>();
		if(owner == null)
			return pickList;
		
		int ownerSeq = owner._UniqueCode;
		foreach(ObjectBase obj in _objects.Values)
		{
			if(obj == null || ownerSeq == obj._UniqueCode) continue;
			
			if(!GameUtil.IsMarked((int)obj._ObjectType, (int) ObjectType.Actor))
				continue;

			if(obj._CurrentHp <= 0)
				continue;

			if(obj.IsValidPoint(owner.transform.forward, owner.transform.position, owner._Radius, findingDistance, findingForceGroup, findingAngle, findingHeight, ObjectType.Actor))
			{
				Actor actor = obj as Actor;
				if(actor != null)
					pickList.Add(actor);
			}
		}
		
		return pickList;
	}
	
	/// <summary>
	/// Returns the first live object with the given object code in dictionary order, or null.
	/// </summary>
	public ObjectBase FindObject(int objCode)
	{
		foreach(ObjectBase obj in _objects.Values)
		{
			if(obj._ObjectCode == objCode)
			{
				return obj;
			}
		}
		
		return null;
	}

	public BuildingBase FindBuilding(int buildingCode)
	{
		return FindObject(buildingCode) as BuildingBase;
	}

	/// <summary>
	/// Collects every live object with the code that casts to T; objects of other types are
	/// skipped.
	/// </summary>
	public List<T> FindObjectList<T>(int objCode) where T : ObjectBase
	{
		List<T> pickList = new List<T>();
		
		T obj = null;
		foreach(KeyValuePair<int, ObjectBase> each in _objects)
		{
			if(each.Value._ObjectCode == objCode)
			{
				obj = each.Value as T;
				if(obj != null)
				{
					pickList.Add(obj);
					obj = null;
				}
			}
		}
		
		return pickList;
	}
	
	/// <summary>
	/// Scans actors of the sought force groups, skipping the owner. It keeps those inside
	/// findingDistance plus their radius and inside the angle test. Their height must also differ
	/// from the owner's by at most findingHeight.
	/// </summary>
	public List<Actor> Test(Constants.ForceGroupType findingForceGroup, Actor owner, float findingDistance, float findingAngle, float findingHeight)
	{
		int ownerSeq = owner._UniqueCode;
		
		Constants.ForceGroupType forceGroupType = Constants.ForceGroupType.None;
		
		List<Actor> pickList = new List<Actor>();
		float sqrtLengthToTarget, sqrtFindingLength, sqrtFindingLengthTarget, absFindingHeightTarget;
		bool isInthePlane = false;
		// 1차적으로 몬스터 대상자들을 쓸어 담는다.
		float findingDis;
		List<Actor> findObjectList = GetActorsList ();
		for(int i = 0, maxCount = findObjectList.Count; i < maxCount; ++i)
		{
			forceGroupType = findObjectList[i]._ForceGroup & findingForceGroup;
			
			if(forceGroupType == ForceGroupType.None)
				continue;
			
			if(ownerSeq == findObjectList[i]._UniqueCode)
				continue;
			
			// Squared lengths are compared; example: distance 5 and radius 1 give 36, so a target
			// 5.5 away (30.25) passes.
			findingDis = findingDistance + findObjectList[i]._Radius;
			sqrtFindingLength = findingDis * findingDis;
			sqrtLengthToTarget = (owner.transform.position - findObjectList[i].transform.position).sqrMagnitude;
			if(sqrtLengthToTarget <= sqrtFindingLength)
			{
				//각도가 360도 이상인 경우 이런 경우는 광역 전체 개념이다.
				//광역 + 타겟의 범위가 적용된다.
				if(findingAngle >= 360.0f)
				{
					// An angle of 360 or more accepts any target inside the distance.
					isInthePlane = true;
				}
				//거리 안에 포함되어 있기 때문에 타겟의 크기 또한 포함된 범위 이다.
				else if(sqrtLengthToTarget <= findObjectList[i]._Radius)
				{
					isInthePlane = true;
				}
				else
				{
					// 현재 몬스터의 너비 정보 값이 있는 포지션으로 부터의 거리
					// 타겟의 맥스 Range Radius
					sqrtFindingLengthTarget = GameUtil.CustomAbs(findingDistance - findObjectList[i]._Radius);
					
					if(sqrtLengthToTarget >= sqrtFindingLengthTarget)
					{
						sqrtFindingLength = findingDistance;
					}
					else
					{
						sqrtFindingLength = sqrtLengthToTarget;
					}
					
					isInthePlane = IsCollisionInAngle(owner, findObjectList[i], sqrtFindingLength, sqrtLengthToTarget, findingAngle);
				}
				
				if(isInthePlane)
				{
					// The height gap is measured between world y values and must not exceed
					// findingHeight.
					absFindingHeightTarget = GameUtil.CustomAbs(owner.transform.position.y - findObjectList[i].transform.position.y);
					
					if(absFindingHeightTarget <= findingHeight)
					{
						pickList.Add(findObjectList[i]);
					}
				}
			}
		}
		
		return pickList;
	}
	
	/// <summary>
	/// 사정 거ㅣ를 포함하는 원과 직선의 교점을 찾아내서 각도상 유효한지를 검사한다.
	/// </summary>
	public bool IsCollisionInAngle(Actor owner, Actor target, float collCheckDistance, float distance, float findingAngle)
	{
		// Works in the XZ plane. It places the intersection of the search circle (radius
		// collCheckDistance around the owner) with the target's circle on the x axis. It rotates
		// both intersection points toward the target and accepts if either lies within half the
		// angle of the owner's forward.
		Vector2 ownerPoint = new Vector2();
		ownerPoint.x = owner.transform.position.x;
		ownerPoint.y = owner.transform.position.z;
		
		Vector2 targetPoint = new Vector2();
		targetPoint.x = target.transform.position.x;
		targetPoint.y = target.transform.position.z;
		
		Vector2 dirToTarget = targetPoint - ownerPoint;
		
		Vector2 dirForward = new Vector2();
		dirForward.x = owner.transform.forward.x;
		dirForward.y = owner.transform.forward.z;                                          
		
		Vector2 collPoint = new Vector2();
		// Circle intersection along the axis: x = (r1² − r2² + d²) / 2d and y = √(r1² − x²).
		// Example: r1 3, r2 1 and d 3 give x ≈ 2.833 and y ≈ 0.986.
		collPoint.x = (Mathf.Pow(collCheckDistance, 2.0f) - Mathf.Pow(target._Radius, 2.0f) + Mathf.Pow(distance, 2.0f)) / (2.0f * distance);
		collPoint.y = Mathf.Sqrt(Mathf.Pow(collCheckDistance, 2.0f) - Mathf.Pow(collPoint.x, 2.0f));
		
		// COLLISION BS UV COORDINATE RADIAN
		float cosAngle = Vector2.Angle(dirToTarget, new Vector2(distance, 0.0f));
		
		// Converts degrees to radians, since 0.0174532925 is π/180.
		float radian = (0.0174532925f * cosAngle);
		
		// 회전변환행렬만 곱해주면 끝이다. 
		float cosRadian = Mathf.Cos(radian);
		float sinRadian = Mathf.Sin(radian);
		Vector2 rRadPoint = new Vector2();
		// A standard 2D rotation by the target's bearing moves the upper intersection point into
		// world orientation.
		rRadPoint.x = (collPoint.x * cosRadian) - (collPoint.y * sinRadian);
		rRadPoint.y = (collPoint.x * sinRadian) + (collPoint.y * cosRadian);
		float angle = Vector2.Angle(rRadPoint, dirForward);
		
		if(angle <= findingAngle * 0.5f)
		{
			return true;
		}
		else
		{
			// 회전변환행렬만 곱해주면 끝이다. 
			Vector2 rRadPoint2 = new Vector2();
			// The lower intersection point (y negated) is rotated the same way as a second chance.
			rRadPoint2.x = (collPoint.x * cosRadian) + (collPoint.y * sinRadian);
			rRadPoint2.y = (collPoint.x * sinRadian) - (collPoint.y * cosRadian);
			angle = Vector2.Angle(rRadPoint2, dirForward);
			
			if(angle <= findingAngle * 0.5f)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Empties the live, dead and player collections without destroying any object.
	/// </summary>
	public void Clear()
	{
		_objects.Clear();
		
		_deadObjects.Clear();
		
		_PlayerList.Clear();
	}

	/// <summary>
	/// Forwards the event to the actor with this code; the sender is passed on only if it is an
	/// Actor, otherwise null.
	/// </summary>
	public void OnMessage(int actorSeq, UnityEngine.Object sender, BaseEvent evt)
	{
		Actor actor = GetActor(actorSeq);
		
		if(actor == null)
			return;
		
		actor.OnMessage(sender as Actor, evt);
	}
	
	/// <summary>
	/// Projectiles advance before the spawn controller ticks, once per frame.
	/// </summary>
	private void Update()
	{
		UpdateProjectils ();

		if (_ObjSpawnController != null) {
			_ObjSpawnController.Update();
		}
	}

	/// <summary>
	/// Steps every registered projectile by hand. Those past the life or length limit, or finished,
	/// are gathered and destroyed after the whole pass.
	/// </summary>
	protected void UpdateProjectils()
	{
		List<ObjectBase> objects = GetObjectList(ObjectType.Projectile);
		
		if(objects == null)
			return;
		
		List<Projectile> destroyProjList = null;
		for(int i = 0, count = objects.Count; i < count; ++i)
		{
			Projectile proj = objects[i] as Projectile;
			
			if(proj != null)
			{
				proj.ManualUpdate();

				// Any one of the three conditions is enough; for example a projectile that has
				// moved 1.0 ends even with time left.
				if (proj._TotalLifeTime >= _deadlineTime || proj._TotalMoveLength >= _deadlineLength || proj._IsFinished == true) {

					if (destroyProjList == null) {

						destroyProjList = new List<Projectile>();
					}
					destroyProjList.Add (proj);
				}
			}
		}
		
		// Destruction runs after every projectile has updated, so none is skipped in the pass
		// above.
		if(destroyProjList != null)
		{
			for(int i = (destroyProjList.Count - 1); i >= 0; --i)
			{
				if(destroyProjList[i] != null)
				{
					destroyProjList[i].Destroy();
					DestroyObject(destroyProjList[i]._UniqueCode);
				}
			}
		}
	}
	
	/// <summary>
	/// Gives each registered projectile its late step after all Update calls.
	/// </summary>
	void LateUpdate ()
	{
		List<ObjectBase> objects = GetObjectList(ObjectType.Projectile);
		
		if(objects == null)
			return;
		
		for(int i = 0, count = objects.Count; i < count; ++i)
		{
			Projectile proj = objects[i] as Projectile;
			
			if(proj != null)
			{
				proj.ManualLateUpdate();
			}
		}
	}
	
	/// <summary>
	/// Non-players are ignored; a player already listed under the code is replaced by this
	/// instance.
	/// </summary>
	private void TryAddPlayerList(ObjectBase obj)
	{
		Player player = obj as Player;
		if( player == null ) {
			return;
		}
		
		if( _PlayerList.ContainsKey(player._UniqueCode) == false ) {
			_PlayerList.Add(player._UniqueCode, player);
		}
		else {
			_PlayerList[player._UniqueCode] = player;
		}
	}
	
	/// <summary>
	/// Codes not in the player list are ignored.
	/// </summary>
	private void TryRemovePlayerList(int uid)
	{
		if( _PlayerList.ContainsKey(uid) ) {
			_PlayerList.Remove(uid);
		}
	}

	/// <summary>
	/// Central registration: a code of 0 is replaced by a generated one, and an occupied code
	/// leaves the call with no effect. The object then gets the code, is stored, joins the player
	/// list if it is a player, and may be tracked by the hero. It is finally parented under this
	/// manager.
	/// </summary>
	public void AddObject(int uId, ObjectBase obj, bool spawnByStageController = false)
	{
		if(uId == 0)
		{
			uId = GetUniqueCode(obj, spawnByStageController);
		}
		
		if(_objects.ContainsKey(uId))
		{
			return;
		}

		obj.SetUniqueCode(uId);
		_objects.Add(uId, obj);
		
		TryAddPlayerList(obj);
		
		// Monsters flagged as stage objects are added to the hero's enemy tracker, provided a hero
		// and tracker exist.
		if(SingletonGameObjectBase<CharacterManager>.Instance._Hero != null && SingletonGameObjectBase<CharacterManager>.Instance._Hero._enemyTracker != null)
		{
			if(obj is MonsterRootBase)
			{
				Actor a = obj as Actor;
				if(a != null)
				{
					if(GameUtil.IsMarked((int)a._ExistType, (int)ExistType.StageObject))
					{
						SingletonGameObjectBase<CharacterManager>.Instance._Hero._enemyTracker.AddTarget(obj as MonsterRootBase);
					}
				}
			}
		}
		
		// Parenting every registered object under the manager keeps them in one branch of the
		// scene hierarchy.
		if(obj.transform.parent != transform)
		{
			obj.transform.parent = transform;
		}
	}

	/// <summary>
	/// Mirrors AddObject: a monster is dropped from the hero's tracker, the entry is removed, the
	/// code is recorded as removed and the player list is updated.
	/// </summary>
	private void Remove(int uId)
	{
		if(SingletonGameObjectBase<CharacterManager>.Instance._Hero != null && SingletonGameObjectBase<CharacterManager>.Instance._Hero._enemyTracker != null) {
			if(_objects.ContainsKey(uId) && _objects[uId] != null && _objects[uId] is MonsterRootBase) {
				SingletonGameObjectBase<CharacterManager>.Instance._Hero._enemyTracker.RemoveTarget(_objects[uId] as MonsterRootBase);
			}
		}

		_objects.Remove(uId);
		// Codes are recorded even when no entry existed under them.
		AddRemovedObjectUniqueCode(uId);
		
		TryRemovePlayerList(uId);
	}

	/// <summary>
	/// Reports whether Remove has ever been called with this code.
	/// </summary>
	public bool IsRemovedObjectUniqueCode(int uid)
	{
		return _removedObjectUniqueCode.Contains(uid);
	}

	private void AddRemovedObjectUniqueCode(int uid)
	{
		_removedObjectUniqueCode.Add(uid);
	}

	/// <summary>
	/// Applies SetVisible to every live object; dead objects are not touched.
	/// </summary>
	public void SetVisibleObjectMeshAll(bool isVisible)
	{
		foreach (ObjectBase objRoot in _objects.Values)
		{
			objRoot.SetVisible(isVisible);
		}
	}
	
	/// <summary>
	/// Buildings switch into or out of quick mode; dummy players are hidden while it is on and
	/// shown when it is off.
	/// </summary>
	public void ChangeQuickMoveMode(bool isQuickMoveMode)
	{
		foreach(ObjectBase objRoot in _objects.Values)
		{
			BuildingBase building = objRoot as BuildingBase;
			if(building != null)
				building.StartChangeQuickMode(isQuickMoveMode);
			else
			{
				DummyPlayer player = objRoot as DummyPlayer;
				if(player != null) {
					player.SetVisible(!isQuickMoveMode);
				}
			}
		}
	}
	
	/// <summary>
	/// Moves the hero in front of the building, turns it to face the building, and enters. Unknown
	/// codes do nothing.
	/// </summary>
	public void QuikMoveBuilding(int buildingSeq)
	{
		BuildingBase building = GetBuilding(buildingSeq) as BuildingBase;
		if(building == null)
			return;
		
		Transform trans = building.transform;
		
		// The offset is half of _Size.y along the building's forward; example: _Size.y 4 puts the
		// hero 2 units in front.
		SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.position = trans.position + (trans.forward * building._Size.y * 0.5f);
		SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.LookAt(trans);
		
		building.EnterBuilding();
	}
	
	public void TestQuickMoveBuilding(int buildingSeq)
	{
		BuildingBase building = GetBuilding(buildingSeq) as BuildingBase;
		if(building == null)
			return;
		
		AutomaticMovingManager.Instance.MoveInfo(building._ObjectCode);
	}

	/// <summary>
	/// Shows or hides the shadow of every live building.
	/// </summary>
	public void VisibleBuildingsShadow(bool isVisible)
	{
		foreach(ObjectBase objRoot in _objects.Values)
		{
			BuildingBase building = objRoot as BuildingBase;
			if(building != null)
				building.VisibleBuildingShadow(isVisible);
		}
	}
	
	/// <summary>
	/// Returns the kill table itself, not a copy, after removing the key equal to the owner's
	/// unique code as a string. The removal therefore stays in the table for later callers.
	/// </summary>
	public Dictionary<string, int> GetDeadMonsterList(ObjectBase owner)
	{
		Dictionary<string, int> returnData = _deadObjectsTable;
		returnData.Remove(owner._UniqueCode.ToString());
		return returnData;
	}
	#endregion
}
