/*
 * Streams map objects into and out of a stage at run time, and offers editor helpers over the same
 * path lists. Init builds a Ready, Load, Destroy and End state machine, then wakes the object
 * either at once or through a QualificationController callback. The Load state runs LoadProcess,
 * which waits for LoadAssetsConmplete, instantiates each keyed resource under the stage controller
 * and records it in the stage's _LoadedMapObjects, shared with other controllers. Destroy runs
 * DestroyProcess, which tears down the objects named by _DestroyPathKeys and ends in End. Both
 * coroutines spread their work across frames by a millisecond budget.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

[System.Serializable]
[ExecuteInEditMode]
public class MapObjectController : MonoBehaviour {
	#region Inspector variables
	public bool _Clean;
	public bool _DestroyImmediateChild;
	public GameObject _LoadTarget;
	public GameObject _DestroyTarget;
	public List<string> _LoadPaths = new List<string>();
	public List<string> _DestroyPaths = new List<string>();
	public List<int> _LoadPathKeys = new List<int>();
	public List<int> _DestroyPathKeys = new List<int>();
	/// <summary>
	/// Split copies children one by one under a new parent, spread over frames; Once instantiates
	/// the whole prefab in one call. Any other value builds nothing for that key.
	/// </summary>
	public MapObject.LoadingResourceType _LoadingResourceType ;
	/// <summary>
	/// Per-frame time budget in milliseconds for copying or destroying children; Init overwrites
	/// this 0.3 default with 0.1.
	/// </summary>
	public double _TickMillisecond = 0.3;
	public MapObject.LoadingTimeType _LoadingTimeType = MapObject.LoadingTimeType.Dynamic;
	#endregion

	#region Private variables
	/// <summary>
	/// Makes WakeUp take effect only once per controller.
	/// </summary>
	protected bool _IsWakeUp = false;
	private bool _reset = false;
	/// <summary>
	/// Set by LoadAssetsConmplete. LoadProcess yields every frame until it is true, so the Load
	/// state never finishes without that call.
	/// </summary>
	private bool _isLoadAssetsComplete;
	#endregion

	#region Public properties
	public MapControllerBase _StageController { get; protected set; }
	public StateMachine<MapObject.MapObjectControllerState, MapObjectController> _StateMachine { get; protected set; }
    /// <summary>
    /// Set after the first load pass; both load coroutines skip building objects once it is true,
    /// so a later Load only changes state.
    /// </summary>
    public bool _isLoadComplete { get; protected set; }
	/// <summary>
	/// The state the load coroutines switch to when done: Destroy after WakeUp, Ready after
	/// ForceLoad.
	/// </summary>
	public MapObject.MapObjectControllerState _NextStateKey { get; protected set; }
	#endregion

	/// <summary>
	/// Must run first: Update, OnMessage and ChangeState do nothing while _StateMachine is null.
	/// </summary>
	public void Init(MapControllerBase stageController)
	{
		_StageController = stageController;

		// Replaces any serialized _TickMillisecond with 0.1 ms for play.
		_TickMillisecond = 0.1;

		ObjectTrigger trigger = gameObject.GetComponentInChildren<ObjectTrigger> ();
		if (trigger != null) 
		{
			trigger.OnUserPlayerCheck ();
		}

		// state machine settings
		_StateMachine = new StateMachine<MapObject.MapObjectControllerState, MapObjectController> ();
		_StateMachine.AddState(MapObject.MapObjectControllerState.Ready, new MapObjectControllerReadyState (this));
		_StateMachine.AddState(MapObject.MapObjectControllerState.Load, new MapObjectControllerLoadState (this));
		_StateMachine.AddState(MapObject.MapObjectControllerState.Destroy, new MapObjectControllerDestroyState (this));
		_StateMachine.AddState(MapObject.MapObjectControllerState.End, new MapObjectControllerEndState (this));
		// Ready is entered first, so that WakeUp and ForceLoad find Ready and move on to Load.
		_StateMachine.ChangeState (MapObject.MapObjectControllerState.Ready);

		// May call WakeUp at once when no QualificationController is present, so it comes after
		// the state machine is made.
		InitWakeUpQualification();
	}

	private void InitWakeUpQualification()
	{
		QualificationController qualCtrl = gameObject.GetComponent<QualificationController> ();
		if (qualCtrl != null) 
		{
			// With a QualificationController, WakeUp is handed over as a callback, so loading
			// waits until that controller invokes it.
			qualCtrl.Init(WakeUp);
		} 
		else 
		{
			WakeUp();
		}
	}

	public void LoadComplete()
	{
		_isLoadComplete = true;
	}
	public void LoadAssetsConmplete()
	{
		_isLoadAssetsComplete = true;
	}
    /// <summary>
    /// Queues with Assets each positive load key not yet in the stage's loaded map, the same filter
    /// LoadProcess applies, so only objects still to be built are queued.
    /// </summary>
    public void AddDynamicMapObjectAssets()
    {
        for (int i = 0, max = _LoadPathKeys.Count; i < max; i++)
        {
            if(_LoadPathKeys[i] > 0 && _StageController._LoadedMapObjects.ContainsKey(_LoadPathKeys[i]) == false)
            {
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDynamicMapObjectAsset(_LoadPathKeys[i]);
            }
        }
    }
	public void WakeUp()
	{
		// Unity's overloaded equality makes this true once the component is destroyed, so a late
		// callback to a destroyed controller returns here.
		if(this == null) {
			return;
		}

		if(_IsWakeUp) return;

		// Outside Ready, WakeUp only sets _IsWakeUp, so later calls still do nothing.
		if(_StateMachine._CurrentKey == MapObject.MapObjectControllerState.Ready)
		{
			_NextStateKey = MapObject.MapObjectControllerState.Destroy;
			_StateMachine.ChangeState (MapObject.MapObjectControllerState.Load);
		}

		_IsWakeUp = true;
	}
	/// <summary>
	/// Loads like WakeUp but returns to Ready instead of going on to Destroy. It neither reads nor
	/// sets _IsWakeUp, so it can run again whenever the machine is back in Ready.
	/// </summary>
	public void ForceLoad()
	{
		if(this == null) {
			return;
		}

		if(_StateMachine._CurrentKey == MapObject.MapObjectControllerState.Ready)
		{
			_NextStateKey = MapObject.MapObjectControllerState.Ready;
			_StateMachine.ChangeState (MapObject.MapObjectControllerState.Load);
		}
	}
	/// <summary>
	/// Starting by method name lets the state classes run the private LoadProcess and
	/// DestroyProcess; StopCoroutine with a string can only stop coroutines started this way.
	/// </summary>
	public void SelfStartCoroutine(string methodName)
	{
		StartCoroutine (methodName);
	}
	
	public void SelfStopCoroutine(string methodName)
	{
		StopCoroutine (methodName);
	}

	/// <summary>
	/// Passes the event to the current state through the machine; returns false before Init has
	/// built it.
	/// </summary>
	public bool OnMessage(MapObjectController senderObj, BaseEvent evt)
	{
		if (_StateMachine == null) {
			return false;		
		}
		
		return _StateMachine.OnMessage (senderObj, evt);
	}

	/// <summary>
	/// Ignores calls before Init and keys never registered with the machine.
	/// </summary>
	public void ChangeState(MapObject.MapObjectControllerState stateKey)
	{
		if(_StateMachine == null || _StateMachine.IsExistKey(stateKey) == false)
		{
			return;
		}

		_StateMachine.ChangeState(stateKey);
	}

	/// <summary>
	/// Only outside play mode, binds _StageController to a StageController or ModeController found
	/// in the scene. If both exist, the ModeController wins because it is assigned second.
	/// </summary>
	void Awake()
	{
		if (Application.isPlaying == false)
		{
            StageController sController = (StageController)FindObjectOfType(typeof(StageController));
			if(sController != null)
			{
				_StageController = sController;
			}
            ModeController mController = (ModeController)FindObjectOfType(typeof(ModeController));
            if (mController != null)
            {
                _StageController = mController;
            }
		}

	}

	/// <summary>
	/// The component also runs in edit mode, so Update splits into play logic and an empty editor
	/// branch.
	/// </summary>
	void Update()
	{
		if (Application.isPlaying) 
		{
			UpdatePlay();
		}
		else
		{
			UpdateEditor();
		}
	}
	private void UpdateEditor()
	{
	}
    /// <summary>
    /// Rebuilds both path lists from the key lists using ResourcePathManager's key-to-path map.
    /// Keys missing from the map are dropped, so a path list can end up shorter than its key list
    /// and out of index step with it.
    /// </summary>
    public void ChangeMapObjectPathListByResourceKey()
    {
        Dictionary<int, string> paths = SingletonGameObjectBase<ResourcePathManager>.Instance.GetPaths();
        _LoadPaths.Clear();
        _DestroyPaths.Clear();
        for (int i = 0; i < _LoadPathKeys.Count; i++ )
        {
            if(paths.ContainsKey(_LoadPathKeys[i]))
            {
                _LoadPaths.Add(paths[_LoadPathKeys[i]]);
            }
        }
        for (int i = 0; i < _DestroyPathKeys.Count; i++)
        {
            if (paths.ContainsKey(_DestroyPathKeys[i]))
            {
                _DestroyPaths.Add(paths[_DestroyPathKeys[i]]);
            }
        }
    }
    /// <summary>
    /// Reverse of the method above: rebuilds the key lists from the path lists. A path is kept only
    /// when the map holds it as a value, and its key comes from the manager's FindKey.
    /// </summary>
    public void ChangeMapObjectPathKeyListByResourcePath()
    {
        Dictionary<int, string> paths = SingletonGameObjectBase<ResourcePathManager>.Instance.GetPaths();
        _LoadPathKeys.Clear();
        _DestroyPathKeys.Clear();
        for (int i = 0; i < _LoadPaths.Count; i++)
        {
            if (paths.ContainsValue(_LoadPaths[i]))
            {
                int key = SingletonGameObjectBase<ResourcePathManager>.Instance.FindKey(_LoadPaths[i]);
                _LoadPathKeys.Add(key);
            }
        }
        for (int i = 0; i < _DestroyPaths.Count; i++)
        {
            if (paths.ContainsValue(_DestroyPaths[i]))
            {
                int key = SingletonGameObjectBase<ResourcePathManager>.Instance.FindKey(_DestroyPaths[i]);
                _DestroyPathKeys.Add(key);
            }
        }
    }
    public void CheckMapObjectPathList()
    {
        if (_LoadPaths.Count == _LoadPathKeys.Count)
        {
            for (int i = 0; i < _LoadPaths.Count; i++)
            {
                int key = SingletonGameObjectBase<ResourcePathManager>.Instance.FindKey(_LoadPaths[i]);
                if (key != _LoadPathKeys[i])
                {
                }
            }
        }
        else
        {
        }

        if (_DestroyPaths.Count == _DestroyPathKeys.Count)
        {
            for (int i = 0; i < _DestroyPaths.Count; i++)
            {
                int key = SingletonGameObjectBase<ResourcePathManager>.Instance.FindKey(_DestroyPaths[i]);
                if (key != _DestroyPathKeys[i])
                {
                }
            }
        }
        else
        {
        }
    }
	private void Clean(List<string> list)
	{
		for(int i = list.Count - 1; i >= 0; i--)
		{
			if(string.IsNullOrEmpty(list[i]))
			{
				list.RemoveAt(i);
			}
		}
	}
	
	private void AddPath(GameObject obj, List<string> pathList, List<int> keyList)
	{
	}
	private void ResetPathKeyList(List<string> pathList, List<int> keyList)
	{
		keyList.Clear();
		foreach (var item in pathList)
		{
			keyList.Add(FindKey(item));
		}
	}

	private int FindKey(string path)
	{
		int findKey = -1;
		Dictionary<int, string> paths = SingletonGameObjectBase<ResourcePathManager>.Instance.GetPaths();
		foreach (var item in paths)
		{
			if(path.ToLower() == item.Value.ToLower())
			{
				findKey = item.Key;
				break;
			}
		}
		return findKey;
	}

	/// <summary>
	/// Editor helper: instantiates each non-empty load path from Resources under the stage
	/// controller, with the editor_ prefix that EditorDestroy searches for. A path that fails to
	/// load ends the whole loop, so later paths are skipped.
	/// </summary>
	public void EditorLoad()
	{
		for (int i = 0, max = _LoadPaths.Count; i < max; i++) 
		{
			if(string.IsNullOrEmpty(_LoadPaths[i]))
			{
				continue;
			}
			GameObject resObj = Resources.Load (_LoadPaths [i]) as GameObject;
			if(resObj == null) 
			{
				return;
			}
			GameObject obj = (GameObject) Instantiate (resObj);
			obj.transform.parent = _StageController.transform;
			obj.name = "editor_" + resObj.name;
		}
	}
	
	/// <summary>
	/// Destroys every scene GameObject whose lower-cased name contains editor_, whatever created
	/// it; DestroyImmediate is used because Destroy is not allowed outside play mode.
	/// </summary>
	public void EditorDestroy()
	{
		Object[] objs = FindObjectsOfType (typeof(GameObject));
		
		for (int i = objs.Length - 1; i >= 0; i--) {
			// An entry can read null here after a parent destroyed earlier in the loop took its
			// children with it.
			if(objs[i] == null) {
				continue;
			}
			string objName = objs [i].name.ToLower ();
			if (objName.Contains ("editor_")) {
				DestroyImmediate (objs [i]);
			}
		}
	}
    private void UpdatePlay()
    {
        if (_StateMachine != null)
        {
            _StateMachine.Update();
        }
    }
    /// <summary>
    /// Run by the Load state. It ends by switching to _NextStateKey, marking the load as complete
    /// and setting the stage's first-object flag.
    /// </summary>
    private IEnumerator LoadProcess()
    {
        while(_isLoadAssetsComplete == false)
        {
            yield return null;
        }
        if (_isLoadComplete == false)
        {
            foreach (var item in _LoadPathKeys)
            {
                // Keys of 0 or below are treated as empty slots.
                if (item <= 0)
                {
                    continue;
                }
                // A key already in the shared map was built by another controller or an earlier
                // pass, so it is not built twice.
                if (_StageController._LoadedMapObjects.ContainsKey(item))
                {
                    continue;
                }

                GameObject resObj = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(item) as GameObject;
                

                if (resObj == null)
                {
                    continue;
                }
                // Unloads this key's bundle right after the prefab is fetched; the instantiation
                // below works from the prefab reference already held.
                SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload(item , false);
                switch (_LoadingResourceType)
                {
                    case MapObject.LoadingResourceType.Split:
                        {
                            // Split: an empty parent takes the prefab's tag and layer plus the
                            // Clone_ prefix, and the children are then copied one by one under it.
                            GameObject parent = new GameObject(resObj.name);
                            parent.tag = resObj.tag;
                            parent.layer = resObj.layer;
                            parent.name = "Clone_" + resObj.name;
                            Stopwatch sw = new Stopwatch();
                            // count is the last child index, so the loop runs childCount times; a
                            // prefab with no children gives -1 and leaves the parent empty.
                            int count = resObj.transform.childCount - 1;
                            bool add = true;
                            for (int i = 0; i <= count; i++)
                            {
                                // The prefab can be destroyed during a yielded frame; the
                                // half-built parent is then destroyed instead of being registered.
                                if (resObj == null)
                                {
                                    add = false;
                                    break;
                                }
                                // The stopwatch keeps running across children until the total
                                // reaches _TickMillisecond, then resets and yields to the end of
                                // the frame. With 0.1 ms and 0.04 ms per child, the totals are
                                // 0.04, 0.08 and 0.12, so the coroutine yields after every third
                                // child.
                                sw.Start();
                                if (resObj.transform.GetChild(i) != null)
                                {
                                    GameObject insObj = (GameObject)Instantiate(resObj.transform.GetChild(i).gameObject);
                                    if (insObj != null)
                                    {
                                        insObj.transform.parent = parent.transform;
                                    }
                                }
                                sw.Stop();
                                if (sw.Elapsed.TotalMilliseconds >= _TickMillisecond)
                                {
                                    sw.Reset();
                              
                                    yield return new WaitForEndOfFrame();
                                }
                            }
                            if (add)
                            {
                                parent.transform.parent = _StageController.transform;
                                // Registering under the key lets DestroyProcess and other
                                // controllers on the stage find the object.
                                _StageController._LoadedMapObjects.Add(item, parent);
                            }
                            else
                            {
                                Destroy(parent);
                            }
                        }
                        break;
                    case MapObject.LoadingResourceType.Once:
                        {
                            // Once: the whole prefab is copied in a single frame, with no time
                            // budget.
                            GameObject insObj = (GameObject)Instantiate(resObj);
                            insObj.transform.parent = _StageController.transform;
                            insObj.name = "Clone_" + resObj.name;
                            _StageController._LoadedMapObjects.Add(item, insObj);
                        }
                        break;

                }
			}
		}
        // The next state's Enter runs before _isLoadComplete is set, so when Destroy is next,
        // DestroyProcess starts before this coroutine's last lines run.
        ChangeState(_NextStateKey);
		LoadComplete ();
        _StageController._IsLoadingCompleteFistMapObject = true;
    }
    /// <summary>
    /// Run by the Destroy state. For each positive destroy key in the shared map, it destroys the
    /// object's children from last to first, then the object, drops the key and queues its asset
    /// for unloading. All queued assets are unloaded together before the switch to End.
    /// </summary>
    private IEnumerator DestroyProcess()
    {
        for (int i = 0, fc = _DestroyPathKeys.Count; i < fc; i++)
        {
            if (_DestroyPathKeys[i] <= 0)
            {
                continue;
            }
            if (_StageController._LoadedMapObjects.ContainsKey(_DestroyPathKeys[i]) == false)
            {
                continue;
            }
            GameObject mapObj = _StageController._LoadedMapObjects[_DestroyPathKeys[i]];
            if (mapObj == null)
            {
                continue;
            }
            for (int j = mapObj.transform.childCount - 1; j >= 0; j--)
            {
                // A fresh stopwatch per child means only one slow child, not a running total,
                // triggers a yield, unlike the load loop.
                Stopwatch sw = new Stopwatch();
                sw.Start();
                if (mapObj.transform.GetChild(j) != null)
                {
                    SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(mapObj.transform.GetChild(j).gameObject, 0);
                }
                sw.Stop();
                if (sw.Elapsed.TotalMilliseconds >= _TickMillisecond)
                {
                    sw.Reset();
               

                    yield return new WaitForEndOfFrame();
                }
            }

            _StageController._LoadedMapObjects.Remove(_DestroyPathKeys[i]);
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(mapObj, 0);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddUnloadDynamicMapObjectAsset(_DestroyPathKeys[i]);
        }
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadDynamicMapObjectAssets();
        ChangeState(MapObject.MapObjectControllerState.End);
    }
    #region Test
    /// <summary>
    /// Path-keyed variant of LoadProcess: it loads prefabs from Resources into
    /// _LoadedTestMapObjects, with no wait for assets and no bundle unload.
    /// </summary>
    private IEnumerator LoadTestProcess()
    {
        if (_isLoadComplete == false)
        {
            foreach (var item in _LoadPaths)
            {
                if (string.IsNullOrEmpty(item))
                {
                    continue;
                }
                if (_StageController._LoadedTestMapObjects.ContainsKey(item))
                {
                    continue;
                }

                GameObject resObj = Resources.Load(item) as GameObject;

                if (resObj == null)
                {
                    continue;
                }
                switch (_LoadingResourceType)
                {
                    case MapObject.LoadingResourceType.Split:
                        {
                            GameObject parent = new GameObject(resObj.name);
                            parent.tag = resObj.tag;
                            parent.layer = resObj.layer;
                            parent.name = "Clone_" + resObj.name;
                            Stopwatch sw = new Stopwatch();
                            int count = resObj.transform.childCount - 1;
                            bool add = true;
                            // Unlike LoadProcess, Split here always yields one frame before
                            // copying any children.
                            yield return new WaitForEndOfFrame();
                            for (int i = 0; i <= count; i++)
                            {
                                if (resObj == null)
                                {
                                    add = false;
                                    break;
                                }
                                sw.Start();
                                if (resObj.transform.GetChild(i) != null)
                                {
                                    GameObject insObj = (GameObject)Instantiate(resObj.transform.GetChild(i).gameObject);
                                    if (insObj != null)
                                    {
                                        insObj.transform.parent = parent.transform;
                                    }
                                }
                                sw.Stop();
                                if (sw.Elapsed.TotalMilliseconds >= _TickMillisecond)
                                {
                                    sw.Reset();

                                    yield return new WaitForEndOfFrame();
                                }
                            }
                            if (add)
                            {
                                parent.transform.parent = _StageController.transform;
                                _StageController._LoadedTestMapObjects.Add(item, parent);
                            }
                            else
                            {
                                Destroy(parent);
                            }
                        }
                        break;
                    case MapObject.LoadingResourceType.Once:
                        {
                            GameObject insObj = (GameObject)Instantiate(resObj);
                            insObj.transform.parent = _StageController.transform;
                            insObj.name = "Clone_" + resObj.name;
                            _StageController._LoadedTestMapObjects.Add(item, insObj);
                        }
                        break;

                }
            }

        }

        ChangeState(_NextStateKey);

        // The first-object flag is only set here for Already (preloaded) objects, whereas LoadProcess always
        // sets it.
        if (_isLoadComplete == false)
        {
            if (_LoadingTimeType == MapObject.LoadingTimeType.Already)
            {
                _StageController._IsLoadingCompleteFistMapObject = true;
            }
        }

		LoadComplete ();
    }
    /// <summary>
    /// Path-keyed variant of DestroyProcess for _LoadedTestMapObjects; it uses DestroyImmediate and
    /// unloads no assets.
    /// </summary>
    private IEnumerator DestroyTestProcess()
    {
        for (int i = 0, fc = _DestroyPaths.Count; i < fc; i++)
        {
            if (string.IsNullOrEmpty(_DestroyPaths[i]))
            {
                continue;
            }
            if (_StageController._LoadedTestMapObjects.ContainsKey(_DestroyPaths[i]) == false)
            {
                continue;
            }
            GameObject mapObj = _StageController._LoadedTestMapObjects[_DestroyPaths[i]];
            if (mapObj == null)
            {
                continue;
            }
            for (int j = mapObj.transform.childCount - 1; j >= 0; j--)
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                if (mapObj.transform.GetChild(j) != null)
                {
                    DestroyImmediate(mapObj.transform.GetChild(j).gameObject);
                }
                sw.Stop();
                if (sw.Elapsed.TotalMilliseconds >= _TickMillisecond)
                {
                    sw.Reset();
                    yield return new WaitForEndOfFrame();
                }
            }

            _StageController._LoadedTestMapObjects.Remove(_DestroyPaths[i]);
            DestroyImmediate(mapObj);
        }
        ChangeState(MapObject.MapObjectControllerState.End);
    }
    #endregion
}
