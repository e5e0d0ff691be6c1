/*
 * Tracks groups of asset-bundle path keys, one group per game context, and loads or unloads each
 * group through AssetBundleManager. Add and Prepare methods fill the groups: some take fixed keys,
 * some read data table rows, and some call reflected effect and sound classes. Several groups
 * first collect keys in a reserve set, which a Load call moves into the live set. Load methods
 * start every bundle load and run the caller's callback once a per-group or per-lock-id counter
 * says all loads are done. Lock flags and a queue of lock ids let IsLocked report work in progress
 * and let coroutines wait for each other. Instantiated GameObjects are cached by the integer in
 * their name, aged in Update and destroyed when their bundle is unloaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace OBTARIX
{

	#region == AssetsFunc ==
	/// <summary>
	/// Singleton component that owns every asset group set, the load bookkeeping dictionaries and
	/// the GameObject cache. All access goes through the single Instance, so every caller shares
	/// the same lock flags and sets.
	/// </summary>
	public class Assets : SingletonGameObjectBase<Assets>
	{
		#region Settings
		/// <summary>
		/// CachingGameObject refuses a new entry only when the key's list already holds more than
		/// this count. The check is strict, so a key can reach 11 entries: with 10 entries, 10 &gt;
		/// 10 is false and an 11th is added; with 11, the next one is refused.
		/// </summary>
		private const int _CachGameObjectCount = 10;
		/// <summary>
		/// Seconds a cached key may sit unused. Update adds Time.deltaTime to the first entry's
		/// _Time, and once that passes 30 it destroys every instance under the key.
		/// </summary>
		private const float _CachGameObjectLiftTime = 30.0f;
		#endregion
		
		#region Fxx 정의 부분
		/// <summary>
		/// General lock shared by UnloadAsset, the common, arena, boss raid, sharing combat and
		/// dynamic stage zone loads. ClearLock resets only this flag.
		/// </summary>
		private bool  _lock { get; set; } = false;
		private bool  _lockPetAssets { get; set; } = false;
		private bool  _lockPlayerPetAssets { get; set; } = false;
		private bool  _lockPlayerAssets { get; set; } = false;
		private bool  _lockUIAssets { get; set; } = false;
		private bool  _lockDynamicMapObjectAssets  { get; set; } = false;
		private bool  _lockStaticStageZoneAssets  { get; set; } = false;
		private bool  _lockCharacterSelectAssets { get; set; } = false;
		private bool  _lockVillageAssets { get; set; } = false;
		private bool  _lockSquareAssets { get; set; } = false;
		private bool  _lockDailyDungeonAssets { get; set; } = false;

		/// <summary>
		/// Last id handed out by CreateLockID; ids start at 1 and grow by one per call, so each
		/// coroutine's id stays unique for the lifetime of this component.
		/// </summary>
		private int   _localLockID { get; set; } = 0;
		/// <summary>
		/// Groups finished in the current LoadCommonAssets call; the callback fires when it reaches
		/// 3. The arena and boss raid counters below work the same way with 4 groups.
		/// </summary>
		private int   _commonloadCnt { get; set; } = 0;
		private int   _arenaLoadCnt { get; set; } = 0;
		private int   _bossRaidloadCnt { get; set; } = 0;
		/// <summary>
		/// FIFO of lock ids. A dont-destroy coroutine enqueues its id, waits until its id is at the
		/// head, and dequeues when done, so these coroutines run one after another. While the queue
		/// is not empty, IsLocked returns true.
		/// </summary>
		private Queue<int>   _lockDontDestoryQueue { get; set; } = new Queue<int>();

		/// <summary>
		/// Live set of dont-destroy keys. UnloadDontDestroyAssets keeps its keys, and
		/// UnloadDiffHeroEquipAssetsAsync removes only the equipment keys it unloads.
		/// </summary>
		private HashSet<int>  _dontDestroyAssets { get; set; } = new HashSet<int>();
		/// <summary>
		/// Keys waiting for the next LoadDontDestroyAssets call. That call moves them into
		/// _dontDestroyAssets and empties this set.
		/// </summary>
		private HashSet<int>  _reserveDontDestroyAssets { get; set; } = new HashSet<int>();

		//비동기 로딩 액션 리스트
		private Dictionary<int, System.Action> dicActions { get; set; } = new Dictionary<int, System.Action>();
		/// <summary>
		/// Progress bookkeeping keyed by lock id: loads finished so far and loads expected.
		/// AssetLoadedDelegateProgress compares the two and removes both entries, plus any
		/// dicActions entry, once done.
		/// </summary>
		private Dictionary<int, int> dicCurrLoaded { get; set; } = new Dictionary<int, int>();
		private Dictionary<int, int> dicTotalLoaded { get; set; } = new Dictionary<int, int>();

		//펫
		private HashSet<int>  _petAssets { get; set; } = new HashSet<int>();
		
		//UI
		private HashSet<int>  _uiAssets { get; set; } = new HashSet<int>(); //타 에셋과 공유에셋 없음.

		//펫
		private HashSet<int>  _playerPetAssets { get; set; } = new HashSet<int>();

		//캐릭터
		private HashSet<int>  _playerAssets { get; set; } = new HashSet<int>();
		/// <summary>
		/// Player keys waiting for LoadPlayerAssets. They move into _playerAssets only inside the
		/// completion callback, after every bundle has reported back.
		/// </summary>
		private HashSet<int>  _reservePlayerAssets { get; set; } = new HashSet<int>();

		//CommonActor
		private HashSet<int>  _commonStageAssets { get; set; } = new HashSet<int>();
		/// <summary>
		/// Common actor keys stay in this set after UnloadCommonActorAssets, because that call
		/// passes clear: false. A later LoadCommonAssets or arena or boss raid load can reload the
		/// same keys.
		/// </summary>
		private HashSet<int>  _commonActorAssets { get; set; } = new HashSet<int>();
		/// <summary>
		/// Live sharing combat keys. The reserve set below feeds it from LoadDontDestroyAssets,
		/// LoadCommonAssets, LoadSharingCombatAssets, the arena load and the boss raid load.
		/// </summary>
		private HashSet<int>  _sharingCombatAssets { get; set; } = new HashSet<int>();
		/// <summary>
		/// Sharing combat keys added by AddSharingCombatAsset and PreparePetSkillAssets, waiting to
		/// be loaded.
		/// </summary>
		private HashSet<int>  _reserveSharingCombatAssets { get; set; } = new HashSet<int>();

		//캐릭터선택
		private HashSet<int>  _characterSelectAssets { get; set; } = new HashSet<int>();

		//마을
		private HashSet<int>  _villageAssets { get; set; } = new HashSet<int>();

		//광장
		private HashSet<int>  _squareAssets { get; set; } = new HashSet<int>();

		//경기장
		private HashSet<int>  _arenaAssets { get; set; } = new HashSet<int>();

		//보스전
		private HashSet<int>  _bossRaidAssets { get; set; } = new HashSet<int>();

		//정적 무대
		private HashSet<int>  _staticStageZoneAssets { get; set; } = new HashSet<int>();
		/// <summary>
		/// Static stage zone keys waiting for LoadStaticStageZoneAssets. AddStaticStageZoneAsset,
		/// PrepareStaticMonsterAssets and PrepareTutorialAssets fill it.
		/// </summary>
		private HashSet<int>  _reserveStaticStageZoneAssets { get; set; } = new HashSet<int>();

		//동적 무대
		private HashSet<int>  _dynamicStageZoneAssets { get; set; } = new HashSet<int>();
		/// <summary>
		/// Dynamic stage zone keys waiting for LoadDynamicStageZoneAssets. They reach the live set
		/// only when every load has completed.
		/// </summary>
		private HashSet<int>  _reserveDynamicStageZoneAssets { get; set; } = new HashSet<int>();

		//동적 오브젝트
		private HashSet<int>  _dynamicMapObjectAssets { get; set; } = new HashSet<int>();
		/// <summary>
		/// Map object keys to load next; unlike most Add methods, AddDynamicMapObjectAsset also
		/// accepts key 0.
		/// </summary>
		private HashSet<int>  _loadReserveDynamicMapObjectAssets { get; set; } = new HashSet<int>();
		/// <summary>
		/// Map object keys to unload next. UnloadDynamicMapObjectAssets drains this set and removes
		/// the same keys from the live set.
		/// </summary>
		private HashSet<int>  _unloadReserveDynamicMapObjectAssets { get; set; } = new HashSet<int>();
		
		//캐쉬
		public class GameObjectInfo
		{
			/// <summary>
			/// One cached or delayed object. In _delayDestroyCacheGameObjects, _Time counts down
			/// the seconds left before caching. In _cacheGameObjects, it counts up the age of the
			/// key, and only the first entry is aged.
			/// </summary>
			public GameObjectInfo(GameObject go, float time) { _GameObject = go; _Time = time; }
			public GameObject  _GameObject { get; set; }
			public float       _Time { get; set; }
		}
		/// <summary>
		/// Cache of inactive, detached objects keyed by the integer parsed from the object's name.
		/// Several instances can share a key, and entries are read back by casting to
		/// GameObjectInfo.
		/// </summary>
		public  Containers.MultiDictionary<int, GameObjectInfo>  _cacheGameObjects = new Containers.MultiDictionary<int, GameObjectInfo>();
		/// <summary>
		/// Objects handed to CachingGameObject with a positive time. Update counts their time down
		/// and moves them into the cache once it drops below zero.
		/// </summary>
		public  List<GameObjectInfo>  _delayDestroyCacheGameObjects = new List<GameObjectInfo>();

		//데일리 던전
		private HashSet<int>  _DailyDungeonAssets { get; set; } = new HashSet<int>();

		#endregion

		#region Function
		/// <summary>
		/// Only forwards to the base class Awake handling; no state of this class is set up here.
		/// </summary>
		protected override void _Awake()
		{
			base._Awake();
		}

		#region LockID
		/// <summary>
		/// Pre-increments, so the first id is 1. Callers capture the id before waiting, which keeps
		/// their queue position and bookkeeping entries tied to that id.
		/// </summary>
		int CreateLockID()
		{
			_localLockID++;
			return _localLockID;
		}
		#endregion

		#region *** Lock
		/// <summary>
		/// Returns true while any of the eleven lock flags is set or any dont-destroy coroutine is
		/// queued. The lock id counters and the common, arena and boss raid group counts are not
		/// checked.
		/// </summary>
		public bool IsLocked()
		{
			if(_lock == true)						return true;
			if(_lockPetAssets == true)				return true;
			if(_lockUIAssets == true)				return true;
			if(_lockPlayerPetAssets == true)		return true;
			if(_lockPlayerAssets == true)			return true;
			if(_lockDynamicMapObjectAssets == true)	return true;
			if(_lockStaticStageZoneAssets == true)	return true;
			if(_lockCharacterSelectAssets == true)	return true;
			if(_lockVillageAssets == true)		return true;
			if(_lockSquareAssets == true)		return true;
			if(_lockDailyDungeonAssets == true)		return true;

			if(_lockDontDestoryQueue.Count > 0)	return true;

			return false;
		}

		/// <summary>
		/// Forces the general lock open, for example after a load whose callback never came. Every
		/// other flag and the lock id queue are left as they are.
		/// </summary>
		public void ClearLock()
		{
			_lock = false;
		}
		#endregion

		#region *** unload
		/// <summary>
		/// Coroutine that waits a frame at a time until _lock is free, then holds it while it
		/// destroys the key's cached objects, unloads the bundle and removes the key from the set.
		/// The lock is released before the callback runs, so the callback may start another locked
		/// operation.
		/// </summary>
		public IEnumerator UnloadAsset(HashSet<int> assets, int assetPathKey, System.Action completeAction = null)
		{
			while(_lock == true)
			{
				yield return null;
			}

			_lock = true;

			DestroyManagedGameObjects(assetPathKey);
			SingletonGameObjectBase<AssetBundleManager>.Instance.Unload(assetPathKey, true);
			assets.Remove(assetPathKey);

			_lock = false;
			
			if(completeAction != null)
			{
				completeAction();
			}
		}

		/// <summary>
		/// Waits one frame, then unloads each listed key the same way UnloadAsset does, but without
		/// taking _lock. Keys missing from the set are still unloaded, because Remove on a missing
		/// key does nothing.
		/// </summary>
		public IEnumerator UnloadAssets(HashSet<int> assets, List<int> assetPathKeys, System.Action completeAction = null)
		{
			yield return null;

			foreach(var assetPath in assetPathKeys)
			{
				DestroyManagedGameObjects(assetPath);
				SingletonGameObjectBase<AssetBundleManager>.Instance.Unload(assetPath, true);
				assets.Remove(assetPath);
			}

			if(completeAction != null)
			{
				completeAction();
			}
		}

		/// <summary>
		/// Synchronous unload of every key in the set. Passing clear: false keeps the keys so the
		/// group can be loaded again later with the same set. The callback runs immediately
		/// afterwards, even for an empty set.
		/// </summary>
		public void UnloadAssets(HashSet<int> assets, System.Action completeAction = null, bool clear = true)
		{
			foreach(int assetPath in assets)
			{
				DestroyManagedGameObjects(assetPath);
				SingletonGameObjectBase<AssetBundleManager>.Instance.Unload(assetPath, true);
			}

			if(clear)
			{
				assets.Clear();
			}

			if(completeAction != null)
			{
				completeAction();
			}
		}

		/// <summary>
		/// Destroys one object, wherever it is tracked, then unloads its bundle only when the key
		/// is not in relationAssets, so a bundle another group still lists stays loaded. The loop
		/// is a plain membership test on the set.
		/// </summary>
		public void UnloadAssets(int destroyAssetPathKey, GameObject destroyGameObject, HashSet<int> relationAssets, System.Action completeAction = null)
		{
			DestroyManagedGameObjects(destroyGameObject);
			
			bool isFindRelation = false;
			foreach (int relationAssetKey in relationAssets)
			{
				if (relationAssetKey == destroyAssetPathKey)
				{
					isFindRelation = true;
					break;
				}
			}

			if(!isFindRelation)
			{
				SingletonGameObjectBase<AssetBundleManager>.Instance.Unload(destroyAssetPathKey, true);
			}

			if(completeAction != null)
			{
				completeAction();
			}
		}

		/// <summary>
		/// For each key, cached objects found in relations are kept. The bundle is unloaded only
		/// when DestroyManagedGameObjects reports that no cache entry is left under the key. The
		/// set is cleared whatever happened, so keys whose bundles stayed loaded are dropped from
		/// it too.
		/// </summary>
		public void UnloadAssets(HashSet<int> assets, GameObject[] relations, System.Action completeAction = null)
		{
			foreach (int assetPath in assets)
			{
				if(DestroyManagedGameObjects(assetPath, relations))
				{
					SingletonGameObjectBase<AssetBundleManager>.Instance.Unload(assetPath, true);
				}
			}
			assets.Clear();

			if(completeAction != null)
			{
				completeAction();
			}
		}
		#endregion

		#region *** load
		#region DontDestroyAssets
		/// <summary>
		/// Key 0 is ignored here and in the other Add methods, except AddDynamicMapObjectAsset.
		/// Because the targets are sets, adding a key twice leaves one entry.
		/// </summary>
		public void AddDontDestroyAsset(int assetPath)
		{
			if (assetPath == 0)
				return;
			_reserveDontDestroyAssets.Add(assetPath);
		}

		/// <summary>
		/// Starts the queued coroutine and returns at once; the callback runs later, when the loads
		/// report back or straight away if nothing was reserved.
		/// </summary>
		public void LoadDontDestroyAssets(System.Action completeAction)
		{
			StartCoroutine(LoadDontDestroyAssetsAsync(completeAction));
		}
		private IEnumerator LoadDontDestroyAssetsAsync(System.Action completeAction)
		{
			// The id is enqueued before the first yield. The queue order is therefore the order in
			// which callers started the coroutine, and IsLocked turns true immediately.
			var _myLockid = CreateLockID();
			_lockDontDestoryQueue.Enqueue(_myLockid);

			// The frame wait lets the caller finish its current frame before loading starts. The
			// loop below then waits until every earlier queued coroutine has dequeued its id.
			yield return null;			

			while(_lockDontDestoryQueue.Peek() != _myLockid)
			{
				yield return null;
			}
			int lockid = _myLockid;
			if(completeAction != null)
				dicActions[lockid] = completeAction;
			// The expected count covers both reserve sets. For example, 3 dont-destroy keys and 2
			// sharing combat keys give a total of 5, and the callback fires on the 5th load
			// callback. It is taken before the sets are copied, while both still hold their keys.
			dicTotalLoaded[lockid] = _reserveDontDestroyAssets.Count + _reserveSharingCombatAssets.Count;
			dicCurrLoaded[lockid] = 0;

			HashSet<int>.Enumerator e;
			var tempSets = new HashSet<int>();
			bool isChanged = false;

			// The reserve set is copied and then cleared. Keys added while these loads run go into
			// the next batch instead of changing the set being enumerated.
			tempSets.UnionWith(_reserveDontDestroyAssets);
			_reserveDontDestroyAssets.Clear();
			e = tempSets.GetEnumerator();
			while(e.MoveNext())
			{
				isChanged = true;
				//고정파일은 수량이 많지 않고 동시에 로딩되어야 되기 때문에 배치로 처리
				{
					SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, 
						() => 
						{
							AssetLoadedDelegateProgress(lockid); 
						});
				}
			}
			// Keys join the live set as soon as their loads are requested, not when the loads
			// finish.
			_dontDestroyAssets.UnionWith(tempSets);
			tempSets.Clear();

			// The reserve sharing combat set is copied here without being cleared, so its keys
			// stay reserved for a later load call as well.
			tempSets.UnionWith(_reserveSharingCombatAssets);
			e = tempSets.GetEnumerator();
			while(e.MoveNext())
			{
				isChanged = true;
				{
					SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, 
						() => 
						{
							AssetLoadedDelegateProgress(lockid); 
						});
				}
			}
			_sharingCombatAssets.UnionWith(tempSets);


			// With nothing to load, no load callback will ever fire. The callback runs here
			// instead, and the bookkeeping entries are removed so they don't pile up under unused
			// ids.
			if(!isChanged)
			{
				if(dicActions.ContainsKey(lockid))
				{
					dicActions[lockid]();
					dicActions.Remove(lockid);
				}
				dicCurrLoaded.Remove(lockid);
				dicTotalLoaded.Remove(lockid);
			}

			// The queue slot is released once all loads are requested, not when they finish, so
			// the next queued coroutine may start while these loads are still running.
			_lockDontDestoryQueue.Dequeue();
		}
		/// <summary>
		/// Load callback shared by every bundle of one lock id. It counts up and fires the stored
		/// action once the count reaches the total. Ids already removed are ignored, and a total of
		/// 0 never fires here because that case is handled by the caller.
		/// </summary>
		private void AssetLoadedDelegateProgress(int lockID)
		{
			if(dicCurrLoaded.ContainsKey(lockID))
			{
				dicCurrLoaded[lockID]++;
				
				if(dicTotalLoaded[lockID] > 0 && dicCurrLoaded[lockID] >= dicTotalLoaded[lockID])
				{
					if(dicActions.ContainsKey(lockID))
					{
						dicActions[lockID]();
						dicActions.Remove(lockID);
					}
					dicCurrLoaded.Remove(lockID);
					dicTotalLoaded.Remove(lockID);
				}
			}
		}
		
		/// <summary>
		/// Starts the coroutine; the callback runs once the differing equipment bundles are
		/// unloaded, or at once when nothing differs.
		/// </summary>
		public void UnloadDiffHeroEquipAssets(int[] newAssets, System.Action completeAction = null)
		{
			StartCoroutine(UnloadDiffHeroEquipAssetsAsync(newAssets, completeAction));
		}
		/// <summary>
		/// Compares the path key in each equipped hero object's name with the new equipment keys.
		/// It pairs slots 0, 1, the weapon slot and 8 with indexes 0, 1, 3 and 4 of newAssets. A
		/// key is unloaded only when both are positive and they differ. For example, slot 0 named
		/// "1234" with newAssets[0] = 5678 queues 1234.
		/// </summary>
		public IEnumerator UnloadDiffHeroEquipAssetsAsync(int[] newAssets, System.Action completeAction = null)
		{
			int _myLockID = CreateLockID();
			_lockDontDestoryQueue.Enqueue(_myLockID);

			yield return null;

			while(_lockDontDestoryQueue.Peek() != _myLockID)
			{
				yield return null;
			}

			List<int> unloadPathKeys = null;
			int pathKey;
			// Requires newAssets to have at least 5 elements and _HeroGameObjects at least 9. A
			// slot whose object name doesn't parse as an int is skipped.
			if(SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[0] != null
				&& int.TryParse(SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[0].name, out pathKey) 
				&& pathKey > 0 && newAssets[0] > 0 && pathKey != newAssets[0])
			{
				if(unloadPathKeys == null)
				{
					unloadPathKeys = new List<int>();
				}
				unloadPathKeys.Add(pathKey);
			}
			if(SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[1] != null
				&& int.TryParse(SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[1].name, out pathKey) 
				&& pathKey > 0 && newAssets[1] > 0 && pathKey != newAssets[1])
			{
				if(unloadPathKeys == null)
				{
					unloadPathKeys = new List<int>();
				}
				unloadPathKeys.Add(pathKey);
			}
			// The weapon slot index is 2, except when the hero's _CharacterClassCode equals
			// 300000002, in which case slot 3 is compared against newAssets[3] instead.
			int weaponParts = 2;
			if(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode == 300000002)
			{
				weaponParts = 3;
			}
			if(SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[weaponParts] != null
				&& int.TryParse(SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[weaponParts].name, out pathKey) 
				&& pathKey > 0 && newAssets[3] > 0 && pathKey != newAssets[3])
			{
				if(unloadPathKeys == null)
				{
					unloadPathKeys = new List<int>();
				}
				unloadPathKeys.Add(pathKey);
			}
			if(SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[8] != null
				&& int.TryParse(SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[8].name, out pathKey) 
				&& pathKey > 0 && newAssets[4] > 0 && pathKey != newAssets[4])
			{
				if(unloadPathKeys == null)
				{
					unloadPathKeys = new List<int>();
				}
				unloadPathKeys.Add(pathKey);
			}

			if(unloadPathKeys != null)
			{
				// The nested coroutine is yielded, so this coroutine holds its queue slot until
				// the unload finishes. The dequeue happens inside the unload callback, before the
				// caller's callback runs.
				yield return StartCoroutine(UnloadAssets(_dontDestroyAssets, unloadPathKeys,
					() =>
					{
						_lockDontDestoryQueue.Dequeue();
						if(completeAction != null)
							completeAction();
					}));
			}
			else
			{
				_lockDontDestoryQueue.Dequeue();
				if(completeAction != null)
					completeAction();
			}
		}
		
		/// <summary>
		/// Unloads every dont-destroy bundle but keeps the keys, so LoadDontDestroyAssets is not
		/// needed to list them again.
		/// </summary>
		public void UnloadDontDestroyAssets(System.Action completeAction = null)
		{
			UnloadAssets(_dontDestroyAssets, completeAction, false);
		}
		#endregion

		#region PetAssets
		/// <summary>
		/// Pet keys go straight into the live set; there is no reserve step for this group.
		/// </summary>
		public void AddPetAsset(int assetPathKey)
		{
			if (assetPathKey == 0)
				return;
			
			_petAssets.Add(assetPathKey);
		}
		public void LoadPetAssets(System.Action completeAction)
		{
			// Not a coroutine: all loads are requested synchronously, and the callback arrives
			// through AssetLoadAsync once the pet bundles report back.
			LoadPetAssetsAsync(completeAction);
		}
		/// <summary>
		/// Acts only when hero slot 7 holds an object. It clears the tags under that object and
		/// destroys it through UnloadAssets, using the first key the pet set enumerates. That
		/// bundle is unloaded unless the key is also in _playerAssets. _petAssets itself is not
		/// changed.
		/// </summary>
		public void UnloadPetAssets(System.Action completeAction)
		{
			if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[7] != null)
			{
				SingletonGameObjectBase<ResourceManager>.Instance.ClearTag(SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[7].transform);

				var e = _petAssets.GetEnumerator();
				e.MoveNext();
				UnloadAssets(e.Current, SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[7], _playerAssets, completeAction);
			}
			else if (completeAction != null)
			{
				completeAction();
			}
		}
		private void LoadPetAssetsAsync(System.Action completeAction)
		{
			// The flag stays set until AssetLoadAsync invokes the closure below, so IsLocked
			// reports true while pet bundles load.
			_lockPetAssets = true;

			var e = _petAssets.GetEnumerator();
			// AssetLoadAsync receives the expected count and the completion closure. Its Complete
			// method is passed as the load callback for each key.
			AssetLoadAsync asyncDelegate = new AssetLoadAsync(_petAssets.Count, () =>
			{
				_lockPetAssets = false;

				if (completeAction != null)
				{
					completeAction();
				}
			});

			while (e.MoveNext())
			{
				SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, asyncDelegate.Complete);
			}
		}
		#endregion
		
		#region UIAssets
		public void AddUIAsset(int assetPathKey)
		{
			if (assetPathKey == 0)
				return;
			
			_uiAssets.Add(assetPathKey);
		}
		/// <summary>
		/// Runs as a coroutine so it can wait for a previous UI load to release _lockUIAssets
		/// before starting.
		/// </summary>
		public void LoadUIAssets(System.Action completeAction)
		{
			StartCoroutine(LoadUIAssetsAsync(completeAction));
		}
		public void UnloadUIAssets(System.Action completeAction = null)
		{
			UnloadAssets(_uiAssets, completeAction);
		}
		/// <summary>
		/// Requests every UI bundle with no callback, then polls the same keys with
		/// IsLoadedCompleteAssetBundle. Each key not yet complete delays the coroutine by one frame
		/// before the next key is checked, and after that the lock is released and the callback
		/// runs.
		/// </summary>
		private IEnumerator LoadUIAssetsAsync(System.Action completeAction)
		{
			while(_lockUIAssets)
			{
				yield return null;
			}

			_lockUIAssets = true;

			// Held as IEnumerator<int>, so the set's struct enumerator is boxed once, and Reset
			// rewinds that same instance for the polling pass.
			IEnumerator<int> e = _uiAssets.GetEnumerator();
			while(e.MoveNext())
			{
				SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, null);
			}

			e.Reset();
			while (e.MoveNext())
			{
				if(!SingletonGameObjectBase<AssetBundleManager>.Instance.IsLoadedCompleteAssetBundle(e.Current))
				{
					yield return 0;
				}
			}

			_lockUIAssets = false;

			if (completeAction != null)
			{
				completeAction();
			}
		}
		#endregion
		
		#region PlayerPetAssets
		public void AddPlayerPetAsset(int assetPathKey)
		{
			if (assetPathKey == 0)
				return;
			
			_playerPetAssets.Add(assetPathKey);
		}
		public void LoadPlayerPetAssets(System.Action completeAction)
		{
			// Started as a coroutine because loading waits on the previous player pet load's flag
			// and yields per key.
			StartCoroutine(LoadPlayerPetAssetsAsync(completeAction));
		}
		public void UnloadPlayerPetAssets(System.Action completeAction = null)
		{
			UnloadAssets(_playerPetAssets, completeAction);
		}
		/// <summary>
		/// Waits for the flag, then yields the value returned by each LoadAssetBundle call in turn,
		/// so keys are handled one per yield rather than all in one frame.
		/// </summary>
		private IEnumerator LoadPlayerPetAssetsAsync(System.Action completeAction)
		{
			while(_lockPlayerPetAssets == true)
			{
				yield return null;
			}

			_lockPlayerPetAssets = true;

			var e = _playerPetAssets.GetEnumerator();
			while (e.MoveNext())
			{
				yield return SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, null);
			}
			
			_lockPlayerPetAssets = false;

			if (completeAction != null)
			{
				completeAction();
			}
		}
		#endregion
		
		#region PlayerAssets
		/// <summary>
		/// Player keys go to the reserve set and become live only after LoadPlayerAssets finishes
		/// loading them.
		/// </summary>
		public void AddPlayerAsset(int assetPathKey)
		{
			if (assetPathKey == 0)
				return;
			
			_reservePlayerAssets.Add(assetPathKey);
		}
		public void LoadPlayerAssets(System.Action completeAction)
		{
			LoadPlayerAssetsAsync(completeAction);
		}
		/// <summary>
		/// With a hero present, objects that are among _HeroGameObjects are kept. Bundles whose
		/// cache still holds such objects stay loaded, and the set is cleared either way.
		/// </summary>
		public void UnloadPlayerAssets(System.Action completeAction = null)
		{
			if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
				UnloadAssets(_playerAssets, SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects, completeAction);
			else
				UnloadAssets(_playerAssets, completeAction);
		}
		/// <summary>
		/// The reserve set is copied and cleared before loading, so keys added during the load wait
		/// for the next call. The copy is merged into _playerAssets inside the completion closure.
		/// </summary>
		private void LoadPlayerAssetsAsync(System.Action completeAction)
		{
			_lockPlayerAssets = true;

			var tempSets = new HashSet<int>();
			tempSets.UnionWith(_reservePlayerAssets);
			_reservePlayerAssets.Clear();

			var e = tempSets.GetEnumerator();
			AssetLoadAsync asyncDelegate = new AssetLoadAsync(tempSets.Count, () =>
			{
				_lockPlayerAssets = false;
				_playerAssets.UnionWith(tempSets);

				if (completeAction != null)
				{
					completeAction();
				}
			});

			while (e.MoveNext())
			{
				SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, asyncDelegate.Complete);
			}
		}
		#endregion

		#region CommonActorAssets
		/// <summary>
		/// Common stage keys go straight into the live set; PrepareCommonStageAssets fills it only
		/// while it is empty.
		/// </summary>
		public void AddCommonStageAsset(int assetPathKey)
		{
			if (assetPathKey == 0)
				return;
			
			_commonStageAssets.Add(assetPathKey);
		}
		/// <summary>
		/// Uses clear: false, so the keys stay and a later LoadCommonAssets reloads the same stage
		/// bundles without PrepareCommonStageAssets refilling the set.
		/// </summary>
		public void UnloadCommonStageAssets(System.Action completeAction = null)
		{
			UnloadAssets(_commonStageAssets, completeAction, clear: false);
		}

		public void AddCommonActorAsset(int assetPathKey)
		{
			if (assetPathKey == 0)
				return;
			
			_commonActorAssets.Add(assetPathKey);
		}
		public void UnloadCommonActorAssets(System.Action completeAction = null)
		{
			UnloadAssets(_commonActorAssets, completeAction, clear: false);
		}
				
		/// <summary>
		/// Not a coroutine: sets _lock and requests every bundle at once. The callback runs from
		/// whichever of the three group closures is the third to finish.
		/// </summary>
		public void LoadCommonAssets(System.Action completeAction = null)
		{
			LoadCommonAssetsAsync(completeAction);
		}
		/// <summary>
		/// Loads three groups with separate AssetLoadAsync counters: common actor, common stage and
		/// reserved sharing combat. Each group's closure increments _commonloadCnt, and only the
		/// closure that brings it to 3 releases _lock and calls back.
		/// </summary>
		private void LoadCommonAssetsAsync(System.Action completeAction)
		{
			_lock = true;
			// The counter is reset per call, so it counts the three groups of this call only.
			_commonloadCnt = 0;

			{
				var e = _commonActorAssets.GetEnumerator();
				AssetLoadAsync asyncDelegate = new AssetLoadAsync(_commonActorAssets.Count, () =>
				{
					++_commonloadCnt;
					if( _commonloadCnt >= 3 )
					{
						_lock = false;
						if (completeAction != null)
						{
							completeAction();
						}
					}
				});

				while (e.MoveNext())
				{
					SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, asyncDelegate.Complete);
				}
			}
			{
				var e = _commonStageAssets.GetEnumerator();
				AssetLoadAsync asyncDelegate = new AssetLoadAsync(_commonStageAssets.Count, () =>
				{
					++_commonloadCnt;
					if( _commonloadCnt >= 3 )
					{
						_lock = false;
						if (completeAction != null)
						{
							completeAction();
						}
					}
				});

				while (e.MoveNext())
				{
					SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, asyncDelegate.Complete);
				}
			}
			{
				// Reserved sharing combat keys are copied and cleared first. They are merged into
				// the live set only by the closure that completes the third group, and only when
				// that closure is this group's.
				var tempSets = new HashSet<int>();
				tempSets.UnionWith(_reserveSharingCombatAssets);
				_reserveSharingCombatAssets.Clear();

				var e = tempSets.GetEnumerator();
				AssetLoadAsync asyncDelegate = new AssetLoadAsync(tempSets.Count, () =>
				{
					++_commonloadCnt;
					if( _commonloadCnt >= 3 )
					{
						_sharingCombatAssets.UnionWith(tempSets);
						_lock = false;
						if (completeAction != null)
						{
							completeAction();
						}
					}
				});

				while (e.MoveNext())
				{
					SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, asyncDelegate.Complete);
				}
			}
		}
		#endregion
		
		#region SharingCombatAssets
		/// <summary>
		/// Keys wait in the reserve set until LoadSharingCombatAssets, LoadCommonAssets, the arena
		/// or boss raid load, or LoadDontDestroyAssets picks them up.
		/// </summary>
		public void AddSharingCombatAsset(int assetPathKey)
		{
			if (assetPathKey == 0)
				return;
			
			_reserveSharingCombatAssets.Add(assetPathKey);
		}
		public void LoadSharingCombatAssets(System.Action completeAction)
		{
			StartCoroutine(LoadSharingCombatAssetsAsync(completeAction));
		}
		/// <summary>
		/// Clears pending keys first, so they are not loaded later, then unloads and clears the
		/// live set.
		/// </summary>
		public void UnloadSharingCombatAssets(System.Action completeAction = null)
		{
			_reserveSharingCombatAssets.Clear();
			UnloadAssets(_sharingCombatAssets, completeAction);
		}
		/// <summary>
		/// The lock id is taken before waiting on _lock, so bookkeeping entries never collide
		/// across calls. The total is read from the reserve set before it is copied. For example, 4
		/// reserved keys give a total of 4, and the callback fires on the 4th load callback.
		/// </summary>
		private IEnumerator LoadSharingCombatAssetsAsync(System.Action completeAction)
		{

			int myLockid = CreateLockID();

			while(_lock)
			{
				yield return null;
			}

			_lock = true;
			int lockid = myLockid;

			if(completeAction != null)
				dicActions[lockid] = completeAction;
			dicTotalLoaded[lockid] = _reserveSharingCombatAssets.Count;
			dicCurrLoaded[lockid] = 0;

			bool isChanged = false;
			var tempSets = new HashSet<int>();
			tempSets.UnionWith(_reserveSharingCombatAssets);
			_reserveSharingCombatAssets.Clear();

			var e = tempSets.GetEnumerator();

			while (e.MoveNext())
			{
				isChanged = true;
				SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, 
					() => 
					{
						AssetLoadedDelegateProgress(lockid); 
					});
			}
			// Keys become live when their loads are requested, before any bundle reports back.
			_sharingCombatAssets.UnionWith(tempSets);

			if(!isChanged)
			{
				if(dicActions.ContainsKey(lockid))
				{
					dicActions[lockid]();
					dicActions.Remove(lockid);
				}
				dicCurrLoaded.Remove(lockid);
				dicTotalLoaded.Remove(lockid);
			}
			// _lock is released once the loads are requested, not when they finish; completion is
			// signalled only through the stored callback.
			_lock=false;
		}
		#endregion
				
		#region CharacterSelectAssets
		public void AddCharacterSelectAsset(int assetPathKey)
		{
			if (assetPathKey == 0)
				return;
			
			_characterSelectAssets.Add(assetPathKey);
		}
		/// <summary>
		/// Contains is checked first, though Remove on a missing key would also leave the set
		/// unchanged.
		/// </summary>
		public void RemoveCharacterSelectAsset(int assetPathKey)
		{
			if(_characterSelectAssets.Contains(assetPathKey))
				_characterSelectAssets.Remove(assetPathKey);
		}
		public void LoadCharacterSelectAssets(System.Action completeAction)
		{
			LoadCharacterSelectAssetsAsync(completeAction);
		}
		public void UnloadCharacterSelectAssets(System.Action completeAction = null)
		{
			UnloadAssets(_characterSelectAssets, completeAction);
		}
		/// <summary>
		/// Sets the flag, requests every character select bundle and clears the flag in the
		/// AssetLoadAsync closure. The set is not copied, so keys added during the load stay in it
		/// and are loaded on the next call too.
		/// </summary>
		private void LoadCharacterSelectAssetsAsync(System.Action completeAction)
		{
			var e = _characterSelectAssets.GetEnumerator();
			_lockCharacterSelectAssets = true;
			AssetLoadAsync asyncDelegate = new AssetLoadAsync(_characterSelectAssets.Count, () =>
			{
				_lockCharacterSelectAssets = false;
				if (completeAction != null)
				{
					completeAction();
				}
			});

			while (e.MoveNext())
			{
				SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, asyncDelegate.Complete);
			}
		}
		#endregion
				
		#region VillageAssets
		public void AddVillageAsset(int assetPathKey)
		{
			if (assetPathKey == 0)
				return;
			
			_villageAssets.Add(assetPathKey);
		}
		public void LoadVillageAssets(System.Action completeAction)
		{
			LoadVillageAssetsAsync(completeAction);
		}
		public void UnloadVillageAssets(System.Action completeAction = null)
		{
			// The key is dropped from the set before the unload, so this call doesn't unload its
			// bundle. PrepareVillageAssets adds it back only when a first tutorial exists.
			_villageAssets.Remove(566904); //튜토리얼용 카메라는 무조건 삭제
			UnloadAssets(_villageAssets, completeAction, clear: false);
		}
		/// <summary>
		/// Requests every village bundle at once with one AssetLoadAsync counter sized to the set.
		/// The flag is cleared and the callback runs in its closure.
		/// </summary>
		private void LoadVillageAssetsAsync(System.Action completeAction)
		{
			_lockVillageAssets = true;

			var e = _villageAssets.GetEnumerator();
			AssetLoadAsync asyncDelegate = new AssetLoadAsync(_villageAssets.Count, () =>
			{
				_lockVillageAssets = false;
				if (completeAction != null)
				{
					completeAction();
				}
			});

			while (e.MoveNext())
			{
				SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, asyncDelegate.Complete);
			}
		}
		#endregion

		#region SquareAssets
		public void AddSquareAsset(int assetPathKey)
		{
			if (assetPathKey == 0)
				return;
			
			_squareAssets.Add(assetPathKey);
		}
		public void LoadSquareAssets(System.Action completeAction)
		{
			LoadSquareAssetsAsync(completeAction);
		}
		public void UnloadSquareAssets(System.Action completeAction = null)
		{
			UnloadAssets(_squareAssets, completeAction, clear: false);
		}
		/// <summary>
		/// Same pattern as the village load, keeping _lockSquareAssets set until every square
		/// bundle reports back.
		/// </summary>
		private void LoadSquareAssetsAsync(System.Action completeAction)
		{
			var e = _squareAssets.GetEnumerator();
			_lockSquareAssets = true;
			AssetLoadAsync asyncDelegate = new AssetLoadAsync(_squareAssets.Count, () =>
			{
				_lockSquareAssets = false;
				if (completeAction != null)
				{
					completeAction();
				}
			});

			while (e.MoveNext())
			{
				SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, asyncDelegate.Complete);
			}
		}
		#endregion

		#region ArenaAssets
		public void AddArenaAsset(int assetPathKey)
		{
			if (assetPathKey == 0)
				return;
			
			_arenaAssets.Add(assetPathKey);
		}
		public void LoadArenaAssets(System.Action completeAction)
		{
			LoadArenaAssetsAsync(completeAction);
		}
		public void UnloadArenaAssets(System.Action completeAction = null)
		{
			UnloadAssets(_arenaAssets, completeAction);
		}
		/// <summary>
		/// Loads four groups under _lock: arena keys, common actor keys, live dynamic stage zone
		/// keys and reserved sharing combat keys. The group that brings _arenaLoadCnt to 4 releases
		/// the lock and calls back.
		/// </summary>
		private void LoadArenaAssetsAsync(System.Action completeAction)
		{
			_arenaLoadCnt = 0;
			_lock = true;

			{
				var e = _arenaAssets.GetEnumerator();
				AssetLoadAsync asyncDelegate = new AssetLoadAsync(_arenaAssets.Count, () =>
				{
					++_arenaLoadCnt;
					if( _arenaLoadCnt >= 4 )
					{
						_lock = false;
						if (completeAction != null)
						{
							completeAction();
						}
					}
				});

				while (e.MoveNext())
				{
					SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, asyncDelegate.Complete);
				}
			}
			{
				var e = _commonActorAssets.GetEnumerator();
				AssetLoadAsync asyncDelegate = new AssetLoadAsync(_commonActorAssets.Count, () =>
				{
					++_arenaLoadCnt;
					if( _arenaLoadCnt >= 4 )
					{
						_lock = false;
						if (completeAction != null)
						{
							completeAction();
						}
					}
				});

				while (e.MoveNext())
				{
					SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, asyncDelegate.Complete);
				}
			}
			{
				var e = _dynamicStageZoneAssets.GetEnumerator();
				AssetLoadAsync asyncDelegate = new AssetLoadAsync(_dynamicStageZoneAssets.Count, () =>
				{
					++_arenaLoadCnt;
					if( _arenaLoadCnt >= 4 )
					{
						_lock = false;
						if (completeAction != null)
						{
							completeAction();
						}
					}
				});

				while (e.MoveNext())
				{
					SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, asyncDelegate.Complete);
				}
			}
			{
				// Reserved sharing combat keys are moved out before loading. The group closure
				// merges them into the live set each time it runs, whether or not it is the fourth
				// group to finish.
				var tempSets = new HashSet<int>();
				tempSets.UnionWith(_reserveSharingCombatAssets);
				_reserveSharingCombatAssets.Clear();

				var e = tempSets.GetEnumerator();
				AssetLoadAsync asyncDelegate = new AssetLoadAsync(tempSets.Count, () =>
				{
					++_arenaLoadCnt;
					_sharingCombatAssets.UnionWith(tempSets);
					if( _arenaLoadCnt >= 4 )
					{
						_lock = false;
						if (completeAction != null)
						{
							completeAction();
						}
					}
				});

				while (e.MoveNext())
				{
					SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, asyncDelegate.Complete);
				}
			}
		}
		#endregion
		
		#region BossRaidAssets
		public void AddBossRaidAsset(int assetPathKey)
		{
			if (assetPathKey == 0)
				return;
			
			_bossRaidAssets.Add(assetPathKey);
		}
		public void LoadBossRaidAssets(System.Action completeAction)
		{
			LoadBossRaidAssetsAsync(completeAction);
		}
		public void UnloadBossRaidAssets(System.Action completeAction = null)
		{
			UnloadAssets(_bossRaidAssets, completeAction);
		}
		/// <summary>
		/// Mirrors the arena load with boss raid keys in the first group, using _bossRaidloadCnt to
		/// detect the fourth finished group.
		/// </summary>
		private void LoadBossRaidAssetsAsync(System.Action completeAction)
		{
			_bossRaidloadCnt = 0;
			_lock = true;

			{
				var e = _bossRaidAssets.GetEnumerator();
				AssetLoadAsync asyncDelegate = new AssetLoadAsync(_bossRaidAssets.Count, () =>
				{
					++_bossRaidloadCnt;
					if( _bossRaidloadCnt >= 4 )
					{
						_lock = false;
						if (completeAction != null)
						{
							completeAction();
						}
					}
				});

				while (e.MoveNext())
				{
					SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, asyncDelegate.Complete);
				}
			}
			{
				var e = _commonActorAssets.GetEnumerator();
				AssetLoadAsync asyncDelegate = new AssetLoadAsync(_commonActorAssets.Count, () =>
				{
					++_bossRaidloadCnt;
					if( _bossRaidloadCnt >= 4 )
					{
						_lock = false;
						if (completeAction != null)
						{
							completeAction();
						}
					}
				});

				while (e.MoveNext())
				{
					SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, asyncDelegate.Complete);
				}
			}
			{
				var e = _dynamicStageZoneAssets.GetEnumerator();
				AssetLoadAsync asyncDelegate = new AssetLoadAsync(_dynamicStageZoneAssets.Count, () =>
				{
					++_bossRaidloadCnt;
					if( _bossRaidloadCnt >= 4 )
					{
						_lock = false;
						if (completeAction != null)
						{
							completeAction();
						}
					}
				});

				while (e.MoveNext())
				{
					SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, asyncDelegate.Complete);
				}
			}
			{
				var tempSets = new HashSet<int>();
				tempSets.UnionWith(_reserveSharingCombatAssets);
				_reserveSharingCombatAssets.Clear();

				var e = tempSets.GetEnumerator();
				AssetLoadAsync asyncDelegate = new AssetLoadAsync(tempSets.Count, () =>
				{
					++_bossRaidloadCnt;
					_sharingCombatAssets.UnionWith(tempSets);
					if( _bossRaidloadCnt >= 4 )
					{
						_lock = false;
						if (completeAction != null)
						{
							completeAction();
						}
					}
				});

				while (e.MoveNext())
				{
					SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, asyncDelegate.Complete);
				}
			}
		}
		#endregion
		
		#region StaticStageZoneAssets
		/// <summary>
		/// Tutorial and static monster keys land in this reserve set until
		/// LoadStaticStageZoneAssets runs.
		/// </summary>
		public void AddStaticStageZoneAsset(int assetPathKey)
		{
			if (assetPathKey == 0)
				return;
			
			_reserveStaticStageZoneAssets.Add(assetPathKey);
		}
		public void LoadStaticStageZoneAssets(System.Action completeAction)
		{
			StartCoroutine(LoadStaticStageZoneAssetsAsync(completeAction));
		}
		public void UnloadStaticStageZoneAssets(System.Action completeAction = null)
		{
			UnloadAssets(_staticStageZoneAssets, completeAction);
		}
		/// <summary>
		/// Waits for the static stage zone flag, then moves the reserve keys into the live set
		/// while requesting their loads. With a callback, each load reports to
		/// AssetLoadedDelegateProgress under this call's lock id. Without one, loads are requested
		/// with no callback and the bookkeeping is dropped at once.
		/// </summary>
		private IEnumerator LoadStaticStageZoneAssetsAsync(System.Action completeAction)
		{

			int myLockid = CreateLockID();

			while(_lockStaticStageZoneAssets)
			{
				yield return null;
			}

			int lockid = myLockid;

			_lockStaticStageZoneAssets = true;
			bool isChanged = false;


			if(completeAction != null)
				dicActions[lockid] = completeAction;
			dicTotalLoaded[lockid] = _reserveStaticStageZoneAssets.Count;
			dicCurrLoaded[lockid] = 0;

			var tempSets = new HashSet<int>();
			tempSets.UnionWith(_reserveStaticStageZoneAssets);
			_reserveStaticStageZoneAssets.Clear();
			var e = tempSets.GetEnumerator();
			while (e.MoveNext())
			{
				// isChanged is set only when a callback was given. Without one it stays false, so
				// the block below removes the entries just created, for example a total of 6 with
				// no action stored.
				if (completeAction != null)
				{
					isChanged = true;
					SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, 
						() => 
						{
							AssetLoadedDelegateProgress(lockid); 
						});
				}
				else
				{
					SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, null);
				}
			}
			_staticStageZoneAssets.UnionWith(tempSets);

			if(!isChanged)
			{
				if(dicActions.ContainsKey(lockid))
				{
					dicActions[lockid]();
					dicActions.Remove(lockid);
				}
				dicCurrLoaded.Remove(lockid);
				dicTotalLoaded.Remove(lockid);
			}

			// The flag is released after the loads are requested, not when they finish.
			_lockStaticStageZoneAssets = false;
		}
		#endregion
		
		#region DynamicStageZoneAssets
		public void AddDynamicStageZoneAsset(int assetPathKey)
		{
			if (assetPathKey == 0)
				return;
			
			_reserveDynamicStageZoneAssets.Add(assetPathKey);
		}
		public void LoadDynamicStageZoneAssets(System.Action completeAction)
		{
			LoadDynamicStageZoneAssetsAsync(completeAction);
		}
		public void UnloadDynamicStageZoneAssets(System.Action completeAction = null)
		{
			// The set is copied and cleared before unloading, so it is already empty when the
			// callback runs. When the set is empty, nothing is unloaded and the callback runs at once.
			if (0 < _dynamicStageZoneAssets.Count)
			{
				var tempSet = new HashSet<int>();
				tempSet.UnionWith(_dynamicStageZoneAssets);
				_dynamicStageZoneAssets.Clear();

				UnloadAssets(tempSet, completeAction);
			}
			else if (completeAction != null)
				completeAction();
		}
		/// <summary>
		/// Moves the reserve keys out, takes _lock and requests every load. The keys join
		/// _dynamicStageZoneAssets and _lock is released only in the AssetLoadAsync closure.
		/// </summary>
		private void LoadDynamicStageZoneAssetsAsync(System.Action completeAction)
		{
			var tempSets = new HashSet<int>();
			tempSets.UnionWith(_reserveDynamicStageZoneAssets);
			_reserveDynamicStageZoneAssets.Clear();

			_lock = true;
			var e = tempSets.GetEnumerator();
			AssetLoadAsync asyncDelegate = new AssetLoadAsync(tempSets.Count, () =>
			{									
				_lock = false;
				_dynamicStageZoneAssets.UnionWith(tempSets);
				if (completeAction != null)
				{
					completeAction();
				}
			});

			while (e.MoveNext())
			{
				SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, asyncDelegate.Complete);
			}
		}
		#endregion
		
		#region DynamicMapObjectAssets
		public void AddDynamicMapObjectAsset(int assetPathKey)
		{
			_loadReserveDynamicMapObjectAssets.Add(assetPathKey);
		}
		public void AddUnloadDynamicMapObjectAsset(int assetPathKey)
		{
			_unloadReserveDynamicMapObjectAssets.Add(assetPathKey);
		}
		public void LoadDynamicMapObjectAssets(System.Action completeAction)
		{
			LoadDynamicMapObjectAssetsAsync(completeAction);
		}
		/// <summary>
		/// Drains the unload reserve, unloads those bundles and destroys their cached objects, then
		/// removes the same keys from the live set. A key that was reserved but never loaded is
		/// still passed to Unload.
		/// </summary>
		public void UnloadDynamicMapObjectAssets(System.Action completeAction = null)
		{
			var tempSets = new HashSet<int>();
			tempSets.UnionWith(_unloadReserveDynamicMapObjectAssets);
			_unloadReserveDynamicMapObjectAssets.Clear();

			UnloadAssets(tempSets, completeAction);

			var e = tempSets.GetEnumerator();
			while (e.MoveNext())
			{
				_dynamicMapObjectAssets.Remove(e.Current);
			}
		}
		/// <summary>
		/// Unloads and empties the live set. When the set is already empty, nothing happens and the
		/// callback is not invoked.
		/// </summary>
		public void UnloadAllDynamicMapObjectAssets(System.Action completeAction = null)
		{
			if (0 < _dynamicMapObjectAssets.Count)
			{
				var tempSet = new HashSet<int>();
				tempSet.UnionWith(_dynamicMapObjectAssets);
				_dynamicMapObjectAssets.Clear();

				UnloadAssets(tempSet, completeAction);
			}
		}
		/// <summary>
		/// Same reserve-to-live pattern as the dynamic stage zone load, but guarded by
		/// _lockDynamicMapObjectAssets instead of _lock.
		/// </summary>
		private void LoadDynamicMapObjectAssetsAsync(System.Action completeAction)
		{
			var tempSets = new HashSet<int>();
			tempSets.UnionWith(_loadReserveDynamicMapObjectAssets);
			_loadReserveDynamicMapObjectAssets.Clear();

			_lockDynamicMapObjectAssets = true;
			var e = tempSets.GetEnumerator();
			AssetLoadAsync asyncDelegate = new AssetLoadAsync(tempSets.Count, () =>
			{
				_lockDynamicMapObjectAssets = false;
				_dynamicMapObjectAssets.UnionWith(tempSets);
				if (completeAction != null)
				{
					completeAction();
				}
			});
			while (e.MoveNext())
			{
				SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, asyncDelegate.Complete);
			}
		}
		#endregion

		#endregion
		#endregion

		#region object cache
		/// <summary>
		/// Runs each frame. First it counts down delayed objects and hands expired ones to
		/// CachingGameObject with time 0. Then it ages each cache key by its first entry.
		/// </summary>
		public void Update()
		{
			int i = 0;
			while(i < _delayDestroyCacheGameObjects.Count)
			{
				var gpinfo = _delayDestroyCacheGameObjects[i];
				gpinfo._Time -= Time.deltaTime;
				// The entry leaves the delay list whatever CachingGameObject returns.
				if(gpinfo._Time < 0)
				{
					CachingGameObject(gpinfo._GameObject, 0);
					_delayDestroyCacheGameObjects.RemoveAt(i);
				}
				else
				{
					_delayDestroyCacheGameObjects[i] = gpinfo;
					++i;
				}
			}

			// Deleting a key changes the collection being enumerated, so both delete paths break
			// out of the loop. At most one key is removed per frame.
			var objectIDs = _cacheGameObjects.GetKeyEnumerator();
			while(objectIDs.MoveNext())
			{
				var gmlist = _cacheGameObjects[objectIDs.Current];
				var fistObject = (GameObjectInfo)gmlist[0];
				
				// A destroyed first object drops the whole key from the cache without destroying
				// its other instances.
				if(fistObject._GameObject == null)
				{
					_cacheGameObjects.Delete(objectIDs.Current);
					break;
				}

				//NoDelete인경우 캐쉬에서 삭제 안한다
				if(fistObject._GameObject.CompareTag("AssetBundleCacheNoDelete") == true)
				{
                    continue;
                }

				// Only the first entry carries the key's age; CachingGameObject resets it to 0
				// whenever a new instance is added under the key.
				fistObject._Time += Time.deltaTime;
				if(fistObject._Time > _CachGameObjectLiftTime)
				{
					//여러개 인스턴스 있을 수 있으니 다 찾아서 제거해라
					var gameObjectInfoEnumerator = gmlist.GetEnumerator();
					while(gameObjectInfoEnumerator.MoveNext())
					{
						Destroy(((GameObjectInfo)gameObjectInfoEnumerator.Current)._GameObject);
					}
					_cacheGameObjects.Delete(objectIDs.Current);
					break;
				}
				else
                {
                    gmlist[0] = fistObject;
				}
			}
		}

		/// <summary>
		/// Only objects carrying one of the two cache tags can be cached; any other object makes
		/// CachingGameObject return false.
		/// </summary>
		private bool CategorizeCacheGameObject(GameObject go)
        {
			if (go.CompareTag("AssetBundleCacheAutoDelete") == true ||
				go.CompareTag("AssetBundleCacheNoDelete") == true)
            {
				return true;
			}

			return false;
        }

		/// <summary>
		/// With a positive time the object goes to the delay list, and the method returns false.
		/// With time 0 or less, the name must parse as an int key, the key's list must not already
		/// be over the limit, and the object is detached, deactivated and added. It returns true
		/// only in that last case.
		/// </summary>
		public bool CachingGameObject(GameObject go, float time)
		{
			if (go != null && CategorizeCacheGameObject(go))
			{
				if(time > 0)
				{
					_delayDestroyCacheGameObjects.Add(new GameObjectInfo(go, time));
				}
				else
				{
					int objectID = 0;
					if(int.TryParse(go.name, out objectID))
					{
						if(_cacheGameObjects.Contains(objectID) && _cacheGameObjects[objectID].Count > _CachGameObjectCount)
						{
							return false;
						}

						{
							// Detaching keeps a cached object from being destroyed along with its
							// old parent.
							go.transform.parent = null;
							go.SetActive(false);
							_cacheGameObjects.Add(objectID, new GameObjectInfo(go, 0));

							// The new entry's time is already 0; resetting the first entry
							// restarts the key's age. For example, a key aged 25 seconds gets
							// another full 30 seconds after any new instance is cached.
							var arraylist = _cacheGameObjects[objectID];
							var gpInfo = (GameObjectInfo)arraylist[0];
							gpInfo._Time = 0;
							arraylist[0] = gpInfo;
						}
						return true;
					}
				}
			}
			return false;
        }

		/// <summary>
		/// Destroys the key's cached objects, skipping any found in relations. Without relations
		/// the whole key is deleted; with relations only the destroyed entries are removed. Returns
		/// true when no entry for the key remains, including when the key was never cached, and
		/// UnloadAssets uses that to decide whether to unload the bundle.
		/// </summary>
		public bool DestroyManagedGameObjects(int pathKey, GameObject[] relations = null)
		{
			if(_cacheGameObjects.Contains(pathKey) == true)
			{
				var gameObjectInfoList = _cacheGameObjects[pathKey];
				ArrayList removeGos = null;
				var gameObjectInfoEnumerator = gameObjectInfoList.GetEnumerator();
				while(gameObjectInfoEnumerator.MoveNext())
				{
					bool isNeedDestroy = true;
					if(relations != null)
                    {
						// A linear scan of relations per cached entry; the cost is entries times
						// relations.
						for (int len = relations.GetLength(0), i = 0; i < len; ++i)
						{
							if(relations[i] == ((GameObjectInfo)gameObjectInfoEnumerator.Current)._GameObject)
							{
								isNeedDestroy = false;
								break;
							}
						}
					}

					if(isNeedDestroy == true)
                    {
						DestroyObject(((GameObjectInfo)gameObjectInfoEnumerator.Current)._GameObject);
						if(relations != null)
                        {
							if(removeGos == null)
								removeGos = new ArrayList();
							removeGos.Add(gameObjectInfoEnumerator.Current);
						}
					}
				}

				//게임오브젝트 전부 삭제
				if(relations == null)
				{
					// Every entry was destroyed in the loop above, so the key can go at once.
					_cacheGameObjects.Delete(pathKey);
				}
				//relation관련 게임오브젝트만 삭제
				else if(removeGos != null && removeGos.Count > 0)
                {
					// Entries are collected first and deleted after the loop, so the list is not
					// changed while it is being enumerated.
					var gameObjectInfoEnumerator2 = removeGos.GetEnumerator();
					while(gameObjectInfoEnumerator2.MoveNext())
					{
						_cacheGameObjects.Delete(pathKey,  (GameObjectInfo)gameObjectInfoEnumerator2.Current);
					}
				}
			}			

			if(_cacheGameObjects.Contains(pathKey) == true)
				return false;

			return true;
		}
		
		//파괴하려는 게임오브젝트를 찾아서 파괴
		public void DestroyManagedGameObjects(GameObject destroyGameObject)
		{
			// Looks for the object in the cache first, then in the delay list, and removes the
			// first match it finds. If it is in neither, the object is destroyed anyway, so every
			// path destroys it.
			var objectIDs = _cacheGameObjects.GetKeyEnumerator();
			while(objectIDs.MoveNext())
			{
				var gameObjectInfoList = _cacheGameObjects[objectIDs.Current];
				if(gameObjectInfoList != null)
				{
					var gameObjectInfoEnumerator = gameObjectInfoList.GetEnumerator();
					while(gameObjectInfoEnumerator.MoveNext())
					{
						if(((GameObjectInfo)gameObjectInfoEnumerator.Current)._GameObject == destroyGameObject)
						{
							DestroyObject(((GameObjectInfo)gameObjectInfoEnumerator.Current)._GameObject);
							_cacheGameObjects.Delete(objectIDs.Current, (GameObjectInfo)gameObjectInfoEnumerator.Current);
							return;
						}
					}
				}
			}

			//삭제할 게임오브젝트를 못찾음
			
			//지연 파괴 객체에서 
			var delayDes = _delayDestroyCacheGameObjects.GetEnumerator();
			while(delayDes.MoveNext())
			{
				if(delayDes.Current._GameObject == destroyGameObject)
				{
					DestroyObject(delayDes.Current._GameObject);
					// Returning right after Remove keeps the list enumerator from being advanced
					// over a changed list.
					_delayDestroyCacheGameObjects.Remove(delayDes.Current);
					return ;
				}
			}

			DestroyObject(destroyGameObject);
		}

		/// <summary>
		/// Destroys every cached and delayed object except those tagged AssetBundleCacheNoDelete.
		/// Entries whose objects are already null are dropped, and both collections are rebuilt
		/// from the survivors.
		/// </summary>
		public void DestroyAllManagedGameObjects()
		{
			var newlist = new List<GameObjectInfo>();
			var delayDestoryEnumerator = _delayDestroyCacheGameObjects.GetEnumerator();
			while(delayDestoryEnumerator.MoveNext())
			{
				if(delayDestoryEnumerator.Current._GameObject != null)
				{
					if(delayDestoryEnumerator.Current._GameObject.CompareTag("AssetBundleCacheNoDelete") == false)
					{
						DestroyObject(delayDestoryEnumerator.Current._GameObject);
					}
					else
					{
						newlist.Add(delayDestoryEnumerator.Current);
					}
				}
			}
			_delayDestroyCacheGameObjects.Clear();
			_delayDestroyCacheGameObjects.AddRange(newlist);


			// Survivors are gathered in a new dictionary and copied back after Clear, so the cache
			// is never changed while its keys are being enumerated.
			var newCachinggameObjects = new Containers.MultiDictionary<int, GameObjectInfo>();
			var objectIDs = _cacheGameObjects.GetKeyEnumerator();
			while(objectIDs.MoveNext())
			{
				var gameObjectInfoList = _cacheGameObjects[objectIDs.Current];
				if(gameObjectInfoList != null)
				{
					var gameObjectInfoEnumerator = gameObjectInfoList.GetEnumerator();
					while(gameObjectInfoEnumerator.MoveNext())
					{
						if(((GameObjectInfo)gameObjectInfoEnumerator.Current)._GameObject != null)
						{
							if(((GameObjectInfo)gameObjectInfoEnumerator.Current)._GameObject.CompareTag("AssetBundleCacheNoDelete") == false)
							{
								DestroyObject(((GameObjectInfo)gameObjectInfoEnumerator.Current)._GameObject);
							}
							else
							{
								newCachinggameObjects.Add(objectIDs.Current, (GameObjectInfo)gameObjectInfoEnumerator.Current);
							}
						}
					}
				}
			}
			_cacheGameObjects.Clear();
			_cacheGameObjects.AddAll(newCachinggameObjects);
		}
		#endregion
		
		#region effects
		//스크립트명으로 이펙트 어셋 배치
		public void PrepareEffectAssets(string scriptName, System.Action<int> func)
		{
			// Looks up the type "<scriptName>Effect" through TypesConstants. If that is missing,
			// it tries the type named scriptName and then "<its base type name>Effect". For
			// example, with no FooEffect and Foo deriving from Bar, BarEffect is used. Without any
			// match it logs a warning and adds nothing.
			var stringBuilder = new System.Text.StringBuilder();
			stringBuilder.Append(scriptName);
			stringBuilder.Append("Effect");
			var t = TypesConstants.GetType(stringBuilder.ToString());
			if(t == null)
			{
				t = TypesConstants.GetType(scriptName);
				if(t != null)
				{
					stringBuilder.Length = 0;
					stringBuilder.Append(t.BaseType.Name);
					stringBuilder.Append("Effect");
					t = TypesConstants.GetType(stringBuilder.ToString());
				}
			}
			if(t == null)
			{
				UnityEngine.Debug.LogWarning("Effect Class Is Null! : " + scriptName);
				return;
			}

			// GetEffectPaths is invoked as a static method. When it takes parameters, it receives
			// one bool telling whether scriptName contains "_Elite". A return value that is not
			// int[] is ignored; otherwise each path is passed to func.
			var get = t.GetMethod("GetEffectPaths");
			if (get != null)
			{
				var mi = get.GetParameters();
				object obj = null;
				if(mi.Length <= 0)
					obj = get.Invoke(null, null);
				else
					obj = get.Invoke(null, new object[]{scriptName.Contains("_Elite")});

				int[] tarr = obj as int[];
				if(tarr != null)
				{
					foreach(var i in tarr)
					{
						func(i);
					}
				}
			}
		}

		//스크립트명으로 사운드 어셋 배치
		public void PrepareSoundEffectAssets(string scriptName, System.Action<int> func)
		{
			// Strips everything from "_Elite" onwards, but only when it occurs after position 0.
			// For example, "Orc_Elite" looks up "OrcSound", so elite and plain variants share one
			// sound class.
			var findex = scriptName.IndexOf("_Elite");
			if(0 < findex)
				scriptName = scriptName.Substring(0, findex);

			var stringBuilder = new System.Text.StringBuilder();
			stringBuilder.Append(scriptName);
			stringBuilder.Append("Sound");
			var t = TypesConstants.GetType(stringBuilder.ToString());
			if(t == null)
			{
				UnityEngine.Debug.LogWarning("SoundEffect Class Is Null! : " + scriptName);
				return;
			}

			// GetSoundPaths is called as a static method with no arguments; each key of the int[]
			// it returns goes to func.
			var get = t.GetMethod("GetSoundPaths");
			if (get != null)
			{
				object obj = get.Invoke(null, null);

				int[] tarr = obj as int[];
				if(tarr != null)
				{
					foreach(var i in tarr)
					{
						func(i);
					}
				}
			}
		}

		//몬스터 코드로 몬스터 배치
		public void PrepareMonsterAssets(int code, System.Action<int> func)
		{
			// Only rows with a prefab_key are handled. The prefab key, then the effect and sound
			// keys from the row's script_name, then summoned monsters from two skill columns are
			// all passed to func, which decides the target group.
			if(SingletonGameObjectBase<DataTable>.Instance.HasData(code, "prefab_key"))
			{
				//몬스터 base
				int prefabKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(code, "prefab_key");
				func(prefabKey);

				//몬스터 이펙트
				string scriptName = SingletonGameObjectBase<DataTable>.Instance.GetData(code, "script_name").ToString();
				PrepareEffectAssets(scriptName, func);
				PrepareSoundEffectAssets(scriptName, func);

				//해당 몬스터의 소환 몬스터들중에 특정 스킬코드에 등록된 몬스터 미리 배치
				PrepareSummonMonsterAssets(code, "monster_skill3_code", func);
				// Summoned monsters go back through PrepareMonsterAssets, so their own summons are
				// added as well, to any depth.
				PrepareSummonMonsterAssets(code, "monster_skill0_code", func);
			}
		}

		//해당 몬스터의 소환 몬스터들중에 특정 스킬코드에 등록된 몬스터 미리 배치
		void PrepareSummonMonsterAssets(int code, string skillName, System.Action<int> func)
		{
			// Reads the skill code from the given column. A code of 0 means no skill. It then
			// walks the skill's buff1_code, buff2_code and so on until a column is missing,
			// preparing each nonzero monster code.
			if(SingletonGameObjectBase<DataTable>.Instance.HasData(code, skillName))
			{
				int urgeSkillCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(code, skillName);
				if(urgeSkillCode != 0)
				{
					int i = 1;
					var stringBuilder = new System.Text.StringBuilder();
					stringBuilder.Append("buff");
					stringBuilder.Append( i );
					stringBuilder.Append("_code");
					while(SingletonGameObjectBase<DataTable>.Instance.HasData(urgeSkillCode, stringBuilder.ToString()))
					{
						int urgeMosnterCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(urgeSkillCode, stringBuilder.ToString());
						
						if(urgeMosnterCode != 0)
						{
							PrepareMonsterAssets(urgeMosnterCode, func);
						}

						++i;
						// Truncating to 4 characters keeps "buff", so "buff1_code" becomes
						// "buff2_code" after appending the next index and "_code".
						stringBuilder.Length = 4;
						stringBuilder.Append( i );
						stringBuilder.Append("_code");
					}
				}
			}
		}

		//몬스터코드에 해당하는 동적 어셋 배치
		public void PrepareDynamicMonsterAssets(int code)
		{
			// Routes every key of the monster through AddDynamicStageZoneAsset into the dynamic
			// reserve set.
			PrepareMonsterAssets(code, AddDynamicStageZoneAsset);
		}

		//몬스터코드에 해당하는 정적 어셋 배치
		public void PrepareStaticMonsterAssets(int code)
		{
			// Same walk, but keys go into the static stage zone reserve through
			// AddStaticStageZoneAsset.
			PrepareMonsterAssets(code, AddStaticStageZoneAsset);
		}
		
		/// <summary>
		/// The pet prefab goes to the player pet set, while its effect and sound keys go to the
		/// player reserve set and load with LoadPlayerAssets.
		/// </summary>
		public void PreparePlayerPetAssets(int code)
		{
			AddPlayerPetAsset((int)SingletonGameObjectBase<DataTable>.Instance.GetData(code, "prefab_key"));
			
			string scriptName = SingletonGameObjectBase<DataTable>.Instance.GetData(code, "script_name").ToString();
			//몬스터 이펙트
			PrepareEffectAssets(scriptName, AddPlayerAsset);
			PrepareSoundEffectAssets(scriptName, AddPlayerAsset);
		}

		/// <summary>
		/// For each equipped pet, adds its prefab key and its idle effect key, when positive, to
		/// the pet set. Null list entries are skipped.
		/// </summary>
		public void PreparePetAssets()
		{
			List<PetInfo> currentPets = SingletonGameObjectBase<PetManager>.Instance.GetEquipedPets();
			
			if( currentPets != null )
			{
				for( int i = 0; i < currentPets.Count; ++i )
				{
					if( currentPets[i] == null )
					{
						continue;
					}
					
					AddPetAsset( (int)SingletonGameObjectBase<DataTable>.Instance.GetData( currentPets[i]._petCode, "prefab_key" ) );

					
					//아이들 이펙트
					int idleEffect = (int)SingletonGameObjectBase<DataTable>.Instance.GetData( currentPets[i]._petCode, "idle_effect" );
					if( idleEffect > 0 )
					{
						AddPetAsset( idleEffect );
					}
				}
			}
		}

		/// <summary>
		/// Effect and sound keys of each equipped pet, plus every PetCommonEffect path, go into the
		/// reserve sharing combat set for the next sharing combat load.
		/// </summary>
		public void PreparePetSkillAssets()
		{
			List<PetInfo> currentPets = SingletonGameObjectBase<PetManager>.Instance.GetEquipedPets();

			if( currentPets != null )
			{
				for( int i = 0; i < currentPets.Count; ++i )
				{
					if( currentPets[i] == null )
					{
						continue;
					}
					
					string scriptName = SingletonGameObjectBase<DataTable>.Instance.GetData( currentPets[i]._petCode, "script_name" ).ToString();
					PrepareEffectAssets( scriptName, AddSharingCombatAsset );
					PrepareSoundEffectAssets( scriptName, AddSharingCombatAsset );
				}
			}
			
			int[] commonPetEffect = PetCommonEffect.GetEffectPaths();

			if( 0 < commonPetEffect.Length )
			{
				// The array is walked through its non-generic enumerator, so each element is cast
				// back to int.
				var e = commonPetEffect.GetEnumerator();

				while( e.MoveNext() )
				{
					AddSharingCombatAsset( (int)e.Current );
				}
			}
		}
		
		/// <summary>
		/// Fills the set only while it is empty, so repeated calls add nothing until the set is
		/// emptied elsewhere. The hero in CharacterManager must exist, because its class selects
		/// one extra key.
		/// </summary>
		public void PrepareCommonStageAssets()
		{
			if(0 < _commonStageAssets.Count)
				return ;
			
			AddCommonStageAsset(200784);
			AddCommonStageAsset(567403);
			AddCommonStageAsset(567402);
			AddCommonStageAsset(567401);
			AddCommonStageAsset(550137);
			AddCommonStageAsset(550138);
			AddCommonStageAsset(200966);
			AddCommonStageAsset(200965);
			
			AddCommonStageAsset(567100);
			AddCommonStageAsset(567101);
			AddCommonStageAsset(567102);
			AddCommonStageAsset(566901);
			
			AddCommonStageAsset(567215);
			AddCommonStageAsset(567216);
			AddCommonStageAsset(567201);
			AddCommonStageAsset(567202);
			AddCommonStageAsset(567203);
			AddCommonStageAsset(567204);
			AddCommonStageAsset(567205);
			AddCommonStageAsset(567206);
			AddCommonStageAsset(567207);
			AddCommonStageAsset(567208);
			AddCommonStageAsset(567209);
			AddCommonStageAsset(567210);
			AddCommonStageAsset(567211);
			AddCommonStageAsset(567212);
			AddCommonStageAsset(567213);
			AddCommonStageAsset(567214);
			AddCommonStageAsset(567217);

			AddCommonStageAsset(550200);
			AddCommonStageAsset(566904);

			AddCommonStageAsset(454205);
			AddCommonStageAsset(454207);
			AddCommonStageAsset(454204);
			AddCommonStageAsset(454206);
			AddCommonStageAsset(454208);

			AddCommonStageAsset(567720);
			AddCommonStageAsset(567721);
			AddCommonStageAsset(567722);
			AddCommonStageAsset(567723);

			AddCommonStageAsset(567732);
			AddCommonStageAsset(567733);
			AddCommonStageAsset(454531);
            AddCommonStageAsset(567603); //NPCChaseWormText
			AddCommonStageAsset(567617);
			AddCommonStageAsset(567618);
			AddCommonStageAsset(567619);
			AddCommonStageAsset(567742);
			AddCommonStageAsset(567743);
			AddCommonStageAsset(567744);

			AddCommonStageAsset(568300);
			AddCommonStageAsset(568301);
			AddCommonStageAsset(568302);
			AddCommonStageAsset(568303);
			AddCommonStageAsset(568304);

			AddCommonStageAsset(550153);
			AddCommonStageAsset(550161);
			AddCommonStageAsset(550162);
			AddCommonStageAsset(550158);
			AddCommonStageAsset(550156);

			//연출ui
			AddCommonStageAsset(964100); //나레이션,타이틀 text, 1,2,3로 처리
			AddCommonStageAsset(964101); //나레이션,타이틀 text, 1,2,3로 처리
			AddCommonStageAsset(964102); //나레이션,타이틀 text, 1,2,3로 처리
			
			// Each listed hero class adds one extra key; a class not listed adds none.
			switch((Constants.HeroClassCode)SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode)
			{
			case Constants.HeroClassCode.Knight:
				AddCommonStageAsset(570001);
				break;
			case Constants.HeroClassCode.Archer:
				AddCommonStageAsset(570002);
				break;
			case Constants.HeroClassCode.Wizard:
				AddCommonStageAsset(570003);
				break;
			case Constants.HeroClassCode.Hammerlin:
				AddCommonStageAsset(570004);
				break;
			case Constants.HeroClassCode.Assassin:
				AddCommonStageAsset(570006);
				break;
			}
		}
		
		/// <summary>
		/// Fills only an empty set. Each entry's Value from CommonActorEffectPath.GetEffectPaths is
		/// added first, then the fixed keys below.
		/// </summary>
		public void PrepareCommonActorAssets()
		{
			if(0 < _commonActorAssets.Count)
				return ;
			
			var effectPaths = Constants.CommonActorEffectPath.GetEffectPaths();
			var effectPathsEnum = effectPaths.GetEnumerator();
			while(effectPathsEnum.MoveNext())
			{
				AddCommonActorAsset( effectPathsEnum.Current.Value );
			}

			AddCommonActorAsset(351083); // 점멸
			AddCommonActorAsset(351259); // 착지 2종 변신 에셋
			AddCommonActorAsset(351084); //회피 아처 , 회피 어쌔신
			AddCommonActorAsset(351098); // 잔상 에셋 아처
			AddCommonActorAsset(351101); // 잔상 에셋 어쌔신
			AddCommonActorAsset(351102); // 잔상 에셋 어쌔신
			AddCommonActorAsset(351086); // 결빙 해금 이펙트
			AddCommonActorAsset(351088); // 폭뢰 해금 이펙트
			AddCommonActorAsset(351202); //감전에셋
			AddCommonActorAsset(351251); //분노상태이펙트
			AddCommonActorAsset(567731); // 전역 이펙트
			AddCommonActorAsset(550405); //부활 보석 사라질때 터지는 이펙트
			AddCommonActorAsset(570005); //스킬시전 준비 원 이펙트
		}

		/// <summary>
		/// There is no empty-set guard; repeated calls re-add the same keys, which the set
		/// collapses into one entry each. The scene type currently set on SceneManager picks the
		/// extra keys.
		/// </summary>
		public void PrepareArenaAssets()
		{			
			AddArenaAsset(200812); //용두 이펙트
			AddArenaAsset(200695); //자동 회복 이펙트
			AddArenaAsset(200696); //힐구슬 이펙트


			switch(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
			{
			case SceneType.ModeInfinity:
				AddArenaAsset(567777); //청명 이펙트
				AddArenaAsset(567778);
				AddArenaAsset(567732);
				AddArenaAsset(567733);
				AddArenaAsset(454531);
				AddArenaAsset(454559); //기사 원소색상바꾸기 큐브(페이즈 체인지 변신)
				break;
			case SceneType.ModeBossRelay:
				AddArenaAsset(567720); //응축(스킬시전 준비원)
				AddArenaAsset(567721); //영웅버프받는 이펙트
				AddArenaAsset(567732); //어비스 5단계 접두사 꾸밈UID1
				AddArenaAsset(567733); //어비스 5단계 접두사 꾸밈UID2
				AddArenaAsset(454531); //어비스 5단계 깜빡깜빡 돌 등장하는 에셋
				AddArenaAsset(567602); //NPCChaseFloatText
				AddArenaAsset(567738);
				break;
			case SceneType.PvpField:
				AddArenaAsset(550139); //튜토리얼 파티클
				AddArenaAsset(550140); //튜토리얼 파티클
				AddArenaAsset(567726); //몬스터 등장 시 바닥 이펙트
				//환경효과
				AddArenaAsset(1000260); //환경효과 버프시작 이펙트 주황 지진
				AddArenaAsset(1000261); //환경효과 버프시작 이펙트 파랑 물웅덩이
				AddArenaAsset(1000262); //환경효과 버프시작 이펙트 회색 회오리바람
				AddArenaAsset(1000263); //환경효과 버프시작 이펙트 주황 지진팩
				AddArenaAsset(1000264); //환경효과 버프시작 이펙트 파랑 물웅덩이팩
				AddArenaAsset(1000265); //환경효과 버프시작 이펙트 회색 회오리바람팩
				AddArenaAsset(1000266); //환경효과 버프지속 이펙트 주황 지진
				AddArenaAsset(1000267); //환경효과 버프지속 이펙트 파랑 물웅덩이
				AddArenaAsset(1000268); //환경효과 버프지속 이펙트 회색 회오리바람
				AddArenaAsset(1000269); //환경효과 버프지속 이펙트 주황 지진팩
				AddArenaAsset(1000270); //환경효과 버프지속 이펙트 파랑 물웅덩이팩
				AddArenaAsset(1000271); //환경효과 버프지속 이펙트 회색 회오리바람팩
				break;
			case SceneType.AsyncPvp:				
				AddArenaAsset(567726); //몬스터 등장 시 바닥 이펙트
				break;
			case SceneType.ModeDailyDungeon:
				break;
			}
		}
		
		/// <summary>
		/// Tutorial keys go to the static stage zone reserve and load with the next
		/// LoadStaticStageZoneAssets.
		/// </summary>
		public void PrepareTutorialAssets()
		{
			AddStaticStageZoneAsset(454601); //에셋 이름 "감옥구크중구" 사용중인 에셋
			AddStaticStageZoneAsset(454602); //에셋 이름 "감옥구크우구" 사용중인 에셋
			AddStaticStageZoneAsset(454603); //에셋 이름 "감옥구크하구" 사용중인 에셋
			AddStaticStageZoneAsset(454604); //에셋 이름 "감옥구크문" 사용 중이지만 쇼하주는 없는 에셋
			AddStaticStageZoneAsset(454551); //적 미니팩
			AddStaticStageZoneAsset(454539); //튜토리얼 타보스 사용 에셋
			AddStaticStageZoneAsset(567791); //튜토리얼 타보스 사용 에셋
		}
		
		/// <summary>
		/// The fixed village list is added only while the set is empty. The tutorial key and the
		/// class keys below are applied on every call, and duplicate adds leave a single entry.
		/// </summary>
		public void PrepareVillageAssets()
		{
			if(0 == _villageAssets.Count)
			{
				//Village
				AddVillageAsset(250000);
				AddVillageAsset(874);
				AddVillageAsset(351210);
				AddVillageAsset(351211);
				AddVillageAsset(351212);
				AddVillageAsset(454500);
				AddVillageAsset(454501);
				AddVillageAsset(454502);
				AddVillageAsset(454504);
				AddVillageAsset(454505);
				AddVillageAsset(454546);
				AddVillageAsset(454547);
				AddVillageAsset(454548);
				AddVillageAsset(567704);
				AddVillageAsset(567705);
				AddVillageAsset(567709);
				AddVillageAsset(567710);
				AddVillageAsset(567711);
				AddVillageAsset(567712);
				AddVillageAsset(567713);
				AddVillageAsset(567714);
				AddVillageAsset(567715);
				AddVillageAsset(567716);
				AddVillageAsset(567717);
				AddVillageAsset(567718);
				AddVillageAsset(567719);
				AddVillageAsset(567724);
				AddVillageAsset(567727);
				AddVillageAsset(567728);
				AddVillageAsset(567729);
				AddVillageAsset(567730);
				AddVillageAsset(567734);
				AddVillageAsset(567735);
				AddVillageAsset(567736);
				AddVillageAsset(567737);
				AddVillageAsset(567738);

				AddVillageAsset(4013); //빈 큐브
				AddVillageAsset(4014); //노말 액션 큐브muv모양 경로 은빛벽
				AddVillageAsset(4015); //노말 액션 큐브muv모양 경로 검은재
				AddVillageAsset(4016); //리드 액션 큐브 ahh모양 경로 검은재 (ModeSquare에서 동일함)
				AddVillageAsset(4005); //리드 액션 큐브 ahh모양
				AddVillageAsset(351201); //용년석 이펙트
				AddVillageAsset(454550); //갈색 큐브
				AddVillageAsset(454542); //갈색 큐브
				AddVillageAsset(4262); //노말 액션 큐브spl모양, 리소스 TexPool에서도 동일한 경로 등록되어있는 중
				AddVillageAsset(4263); //노말 액션 큐브coat모양, 리소스 TexPool에서도 동일한 경로 등록되어있는 중
				AddVillageAsset(4264); //노말 액션 큐브byn모양, 리소스 TexPool에서도 동일한 경로 등록되어있는 중

				AddVillageAsset(567916); //호수 반지 제거 후 결과 연출 이펙트
				AddVillageAsset(567915); //흑화 반지 제거 후 결과 연출 이펙트
			}

			//튜토리얼 미션이 있을 때만 튜토리얼 큐브가 나옴.
			if (SingletonGameObjectBase<QuestManager>.Instance.IsExistFirstTutorial())
			{
				// With a first tutorial the key joins the village set. Otherwise it is removed
				// from the character select set; the village set is left as it is.
				AddVillageAsset(566904);
			}
			else
			{
				RemoveCharacterSelectAsset(566904);
			}
			
			switch((Constants.HeroClassCode)SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode)
			{
			case Constants.HeroClassCode.Knight:
				AddVillageAsset(567943); //검1 투척무기 에셋
				AddVillageAsset(567944); //검2 투척무기 에셋
				AddVillageAsset(567945); //검3 투척무기 에셋
				break;
			case Constants.HeroClassCode.Archer:
				AddVillageAsset(567940); //활1 사격무기 에셋
				AddVillageAsset(567941); //활2 사격무기 에셋
				AddVillageAsset(567942); //활3 사격무기 에셋
				break;
			case Constants.HeroClassCode.Wizard:
				AddVillageAsset(567946); //지팡이1 염력무기 에셋
				AddVillageAsset(567947); //지팡이2 염력무기 에셋
				AddVillageAsset(567948); //지팡이3 염력무기 에셋
				AddVillageAsset(567949); //장신구1-1 염력 이펙트
				AddVillageAsset(567950); //장신구1-2 염력 이펙트
				AddVillageAsset(567951); //장신구1-3 염력 이펙트
				break;
			case Constants.HeroClassCode.Hammerlin:
				AddVillageAsset(568088); // 해머 폭발 런처(강철)
				AddVillageAsset(568089); // 해머 폭발 런처(금)
				AddVillageAsset(568090); // 해머 폭발 런처 풀 액션(강철)
				AddVillageAsset(568091); // 해머 폭발 런처 풀 액션(금)
				AddVillageAsset(568092); // 해머S에  화살표 꼽는 풀 액션(금)
				AddVillageAsset(568093); // 해머S에  화살표 꼽기(금)
				break;
			case Constants.HeroClassCode.Assassin:
				AddVillageAsset(568096); // 1시즌_1티어
				AddVillageAsset(568097); // 1시즌_2티어
				AddVillageAsset(568098); // 1시즌_3티어
				AddVillageAsset(568800); // 1시즌_미개봉_1티어
				AddVillageAsset(568801); // 1시즌_미개봉_2티어
				AddVillageAsset(568802); // 1시즌_미개봉_3티어
				break;
			}
		}
		
		/// <summary>
		/// Fills the square set once; later calls return early while it still holds keys, because
		/// UnloadSquareAssets keeps them.
		/// </summary>
		public void PrepareSquareAssets()
		{
			if(0 < _squareAssets.Count)
				return ;
			
			AddSquareAsset(250000);
			AddSquareAsset(875);
			AddSquareAsset(200004);
			AddSquareAsset(200005);
			AddSquareAsset(200007);
			AddSquareAsset(200006);
			AddSquareAsset(200012);
			AddSquareAsset(351210);
			AddSquareAsset(351211);
			AddSquareAsset(351212);
			AddSquareAsset(454500);
			AddSquareAsset(454501);
			AddSquareAsset(454502);
			AddSquareAsset(454504);
			AddSquareAsset(454505);
			AddSquareAsset(454546);
			AddSquareAsset(454547);
			AddSquareAsset(454548);
			AddSquareAsset(567704);
			AddSquareAsset(567705);
			AddSquareAsset(567709);
			AddSquareAsset(567710);
			AddSquareAsset(567711);
			AddSquareAsset(567712);
			AddSquareAsset(567713);
			AddSquareAsset(567714);
			AddSquareAsset(567715);
			AddSquareAsset(567716);
			AddSquareAsset(567717);
			AddSquareAsset(567718);
			AddSquareAsset(567719);
			AddSquareAsset(567724);
			AddSquareAsset(567727);
			AddSquareAsset(567728);
			AddSquareAsset(567729);
			AddSquareAsset(567730);
			AddSquareAsset(567734);
			AddSquareAsset(567735);
			AddSquareAsset(567736);
			AddSquareAsset(567737);
			AddSquareAsset(567738);
			AddSquareAsset(4013);
			AddSquareAsset(4014);
			AddSquareAsset(4015);
			AddSquareAsset(4016); //리드 액션 큐브 ahh모양 경로 검은재 (VillageAssets에서 동일함)
			AddSquareAsset(454351); //ModeSquare.prefab에서 사용중인 초록색 돌 에셋
			AddSquareAsset(4005);
		}
		
		/// <summary>
		/// Adds the same fixed keys on each call; the set keeps one entry per key.
		/// </summary>
		public void PrepareCharacterSelectAssets()
		{			
			AddCharacterSelectAsset(565516);
			AddCharacterSelectAsset(565221);
			AddCharacterSelectAsset(565926);
			AddCharacterSelectAsset(567725);
			AddCharacterSelectAsset(567748);
			AddCharacterSelectAsset(567791);
			AddCharacterSelectAsset(550090);
		}
		
		public void PrepareHeroAssets()
		{
			
		}

		public void PrepareBossRaidAssets()
		{
			AddBossRaidAsset(4488); //ModeBossRaid.prefab에서 사용중인 강철 큐브, 마을에도 비슷한게 있기는 하다만 다름
			AddBossRaidAsset(454551); //ModeBossRaid.prefab에서 사용중인 미니팩
			AddBossRaidAsset(567732); //스킬 시전 준비 원(어비스 5단계 이펙트UID1)
			AddBossRaidAsset(567733); //스킬 시전 준비 원(어비스 5단계 이펙트UID2)

			// 1) 레이드 팩 사용 여부를 판단하여 몬스터 리스트 가져옴.
			// Prepare Monster Assets 를 통해서 아래의 함수에서 등록하는 처리를 하기에 몬스터 code로만 미리 에셋 등록 작업을 함.
			// 단. Prepare Monster Asset의 Prefab key 변경 될 시 영향 받기에 확인 바람.
			PrepareMonsterAssets(SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._MonsterCode, AddBossRaidAsset);
						
			// 2) 레이드 팩 사용 여부에 따른 서브의 몬스터 리스트를 구함.
			List<int> listSubMonsterCodes = SingletonGameObjectBase<BossRaidManager>.Instance.GetSubMonsterCodeList();
			// A null or empty sub-monster list adds nothing.
			if(listSubMonsterCodes != null && 0 < listSubMonsterCodes.Count)
			{
				int loopCount = listSubMonsterCodes.Count;
				for(int i = 0 ; i < loopCount ; ++i)
				{
					PrepareMonsterAssets( listSubMonsterCodes[i], AddBossRaidAsset );
				}				
			}			

			// 3) 그 외의 경우 예외적인 몬스터 리스트가 필요한 경우 
			//     보통 몬스터 리소스를 다른 컨텐츠들과 공용으로 사용하는 경우 해제가 \날 수 있으므로 프리로딩을 하여 사용한다
			List<int> listPrepareAssetMonsterCodes = SingletonGameObjectBase<BossRaidManager>.Instance.GetPrepareAssetMonsterCodeList();
			if(listPrepareAssetMonsterCodes != null && 0 < listPrepareAssetMonsterCodes.Count)
			{
				int loopCount = listPrepareAssetMonsterCodes.Count;
				for(int i = 0 ; i < loopCount ; ++i)
				{
					PrepareMonsterAssets( listPrepareAssetMonsterCodes[i], AddBossRaidAsset );
				}
			}
		}
		#endregion

		#region DailyDungeonFunction
		/// <summary>
		/// Daily dungeon keys go straight into the live set without a reserve step.
		/// </summary>
		public void AddDailyDungeonAsset(int assetPathKey)
		{
			if (assetPathKey == 0)
				return;
			
			_DailyDungeonAssets.Add(assetPathKey);
		}
		public void LoadDailyDungeonAssets(System.Action completeAction)
		{
			LoadDailyDungeonAssetsAsync(completeAction);
		}
		/// <summary>
		/// Same steps as UnloadPetAssets, but the key to unload is the first one the daily dungeon
		/// set enumerates. Its bundle stays loaded when the key is also in _playerAssets.
		/// </summary>
		public void UnloadDailyDungeonAssets(System.Action completeAction = null)
		{			
			if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[7] != null)
			{
				// 이 문제는 임시 데일리 던전만 해당되는 이슈인 것으로 판단되며
				// 캐릭터 리소스만 파괴하고 내부의 펫 리소스를 파괴가 안되는 문제는
				// 펫1이 백스탭 사용할때 제작된 문제와 동일한 것으로 판단됨.
				// 그리고 Tag는 이전 리소스 버전일때만 사용되던 것입니다.
				SingletonGameObjectBase<ResourceManager>.Instance.ClearTag(SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[7].transform);

				var e = _DailyDungeonAssets.GetEnumerator();
				e.MoveNext();
				UnloadAssets(e.Current, SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[7], _playerAssets, completeAction);
			}
			else if (completeAction != null)
			{
				completeAction();
			}
		}
		/// <summary>
		/// Requests every daily dungeon bundle at once. The flag stays set, keeping IsLocked true,
		/// until the AssetLoadAsync closure clears it and calls back.
		/// </summary>
		private void LoadDailyDungeonAssetsAsync(System.Action completeAction)
		{
			_lockDailyDungeonAssets = true;

			var e = _DailyDungeonAssets.GetEnumerator();
			AssetLoadAsync asyncDelegate = new AssetLoadAsync(_DailyDungeonAssets.Count, () =>
			{								
				_lockDailyDungeonAssets = false;
				if (completeAction != null)
				{
					completeAction();
				}
			});

			while (e.MoveNext())
			{
				SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(e.Current, asyncDelegate.Complete);
			}
		}
		#endregion
	}
	#endregion
}
