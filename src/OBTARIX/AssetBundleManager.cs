/*
 * Loads and caches Unity asset bundles by integer path key, reading each one from a <key>.dat file
 * under Application.persistentDataPath. Each load method first asks ResourcePathManager whether
 * the key is a bundle at all, and treats keys that are not as already done. It then returns the
 * cached entry from _dictAssetBundles if there is one. Otherwise it reads the file synchronously
 * and caches an AssetBundleData with the bundle, its main asset and, when that asset is a
 * GameObject, its transform. GetAssetBundle loads on demand and sends a crash report for a key
 * that still fails. UI bundles unload after a one-second delay, which a new load of the same key
 * cancels. The data table bundle is kept apart, with one file per language.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;



//===============================================================================================
namespace OBTARIX
{
    //===============================================================================================
    /// <summary>
    /// 프리로드해서 사용함으로 Unload를 시킬 수가 없다
    /// </summary>
    public class AssetBundleData
    {
        public AssetBundle _ab = null;//unload하면 asset bundle을 잃어버린다
        public Object _ob = null;//unload하면 asset을 잃어버린다
        public Transform _trans = null;//unload해야한다
    }


    public class AssetBundleManager : SingletonGameObjectBase<AssetBundleManager>
    {
        // Keys of the shared bundles beside the character select (2), dungeon (5) and boss relay (11) ones.
        public static class eBUNDLE_CODE { public const int FB = 3; }
        public enum LobbyAssetBundle { IngameAssetBundle = 4, BossIngameAssetBundle = 6 }

        //-----------------------------------------------------------
        #region SingletonGameObject
        private AssetBundleManager()
        {
            // The persistent data path plus a slash is the prefix for every <key>.dat path and for
            // the confirm files checked in CheckVersion.
            _sb.Append(Application.persistentDataPath);
            _sb.Append("/");
            _prefixLocalDataPath1 = _sb.ToString();

            // Setting Length to 0 empties the shared builder. Every later use of _sb resets it
            // this way before appending.
            _sb.Length = 0;
            _sb.Append(StreamAssetPath);
            _sb.Append("/");
            _prefixLocalDataPath2 = _sb.ToString();
        }

        #endregion
        //-----------------------------------------------------------




        //-----------------------------------------------------------
        #region
        private string _nativeBundleFilePath = null ;


        /// <summary>
        /// Kept out of _dictAssetBundles, so Unload and UnLoadAll never touch it. Only
        /// UnloadDataTable releases it.
        /// </summary>
        private AssetBundle _dataSetAssetBundle;

        //asset을 불러올 때 그대로 재활용되므로 가지고 있어도 괜찮은 asset만 이 리스트에 올려야한다
        private Dictionary<int, AssetBundleData> _dictAssetBundles = new Dictionary<int, AssetBundleData>();

        //로드중이라 이 구조에 저장하지 않아도 될 때 예약해둔다
        private HashSet<int> _reserveLoadAssets = new HashSet<int>();


        private string _prefixLocalDataPath1 = string.Empty;
        private string _prefixLocalDataPath2 = string.Empty;

        /// <summary>
        /// A static field is set before any constructor body runs, so the constructor can already
        /// read it.
        /// </summary>
        private static string StreamAssetPath = Application.dataPath + "!assets";
        private string StreamAssetPathWithPrefix = "jar:file://" + Application.dataPath + "!/assets/";


        private StringBuilder _sb = new StringBuilder();
        #endregion
        //-----------------------------------------------------------



        //-----------------------------------------------------------
        #region

        #region local version control

        public bool CheckVersion(string key, int version, string confirm = null)
        {
            // A version of 0 skips every check and passes.
            if(version == 0) return true;


            bool bResult = true;
            // An empty key skips the PlayerPrefs comparison. PlayerPrefs.GetInt returns 0 for a
            // key that was never saved, so any positive version fails for it.
            if (key != string.Empty)
            {
                // Example: a stored 3 against version 4 fails. A stored 4 or 5 passes.
                if (PlayerPrefs.GetInt(key) < version)
                {
                    bResult = false;
                }
            }
            // The confirm file is checked only after the version test passed. A missing or
            // zero-length file under the persistent data path fails the check.
            if (bResult && confirm!=null)
            {
                _sb.Length = 0;
                _sb.Append(_prefixLocalDataPath1);
                _sb.Append(confirm);
                FileInfo fileTest = new FileInfo(_sb.ToString());
                if (fileTest.Exists == false || fileTest.Length == 0)
                {
                    bResult = false;
                }
            }
            return bResult;
        }
        #endregion


        /// <summary>
        /// Returns the live dictionary itself, so changes made by callers change the manager's
        /// cache.
        /// </summary>
        public Dictionary<int, AssetBundleData> GetList()
        {
            return _dictAssetBundles;
        }


        //-----------------------------------------------------------
        /// <summary>
        /// pathKey 해당 AssetBundle을 메모리에 올렸는지 확인
        /// </summary>
        public bool IsLoadedCompleteAssetBundle(int pathKey)
        {
            // Keys that ResourcePathManager does not mark as bundles count as loaded, since there
            // is nothing to load for them.
            if (SingletonGameObjectBase<ResourcePathManager>.Instance.IsAssetBundle(pathKey) == false)
                return true;

            return _dictAssetBundles.ContainsKey(pathKey);
        }

        /// <summary>
        /// Get Assetbundle data key is Resourc PathKey
        /// </summary>
        public AssetBundleData GetAssetBundle(int pathKey)
        {
            // A key that is not a bundle gives null instead of a cache lookup.
            if (SingletonGameObjectBase<ResourcePathManager>.Instance.IsAssetBundle(pathKey) == false)
                return null;
            
            
            if (_dictAssetBundles.ContainsKey(pathKey) == false)
            {
                Debug.LogError("!!Asset Bundle is Not Loaded. Please Prepare & Load AssetBundle. \n PathKey : " + pathKey);



                // Falls back to a synchronous load with no callback. If the key is still missing,
                // it is reported only the first time, tracked in _notLoadAssetbundle, and null is
                // returned.
                LoadAssetBundleSync(pathKey, null);
                if (_dictAssetBundles.ContainsKey(pathKey) == false)
                {
                    if (_notLoadAssetbundle.Contains(pathKey) == false)
                    {
                        _notLoadAssetbundle.Add(pathKey);

                        SendLog(pathKey);
                        Debug.LogError("!!Send Log. \n" + "Asset Bundle is Not Loaded. \n PathKey : " + pathKey);
                    }

                    return null;
                }
                else
                    return _dictAssetBundles[pathKey];
            }
            return _dictAssetBundles[pathKey];
        }

        void SendLog(int pathKey)
        {
            // The crash report carries the client version, the device model, the cause AssetBundle
            // and the failing path key as the trace.
            ProtocolData pd = new ProtocolData(true);
            pd.AddData("version", SingletonGameObjectBase<ClientInfo>.Instance._Version.ToString());
            pd.AddData("hardware", SystemInfo.deviceModel);
            pd.AddData("cause", "AssetBundle");
            pd.AddData("trace", pathKey.ToString());
            NetworkManager.instance._web.SendCrash(pd);
        }


        /// <summary>
        /// Has Assetbundle data
        /// </summary>
        public bool HasAssetBundle(int pathKey)
        {
            // Unlike IsLoadedCompleteAssetBundle, this gives false for a key that is not a bundle.
            return _dictAssetBundles.ContainsKey(pathKey);
        }


        /// <summary>
        /// ab 파일 이름
        /// </summary>
        private string GetFileName(int pathKey)
        {
            // Example: key 42 gives the name 42.dat.
            _sb.Length = 0;
            _sb.Append(pathKey.ToString());
            _sb.Append(".dat");
            return _sb.ToString();
        }

        // PathKey 검사하여 Path 리턴
        private bool BOutAssetNewer(int pathKey, out string pathRes)
        { 
            // Always returns true with the persistent data path of <key>.dat, so both loaders take
            // their file-reading branch.
            _sb.Length = 0;
            _sb.Append(_prefixLocalDataPath1);
            _sb.Append(pathKey.ToString());
            _sb.Append(".dat");
            string path1 = _sb.ToString();

            pathRes = path1;
            return true;
        }





        // key에 해당하는 AssetBundle의 경로 얻기
        private string GetAssetBundlePath(int pathKey, bool bWithFilePrefix = false)
        {

            // Builds the same persistent data path as BOutAssetNewer. bWithFilePrefix does not
            // change the result.
            _sb.Length = 0;

            _sb.Append(_prefixLocalDataPath1);
            _sb.Append(pathKey.ToString());
            _sb.Append(".dat");
            string path1 = _sb.ToString();
            return path1;
        }






        //-----------------------------------------------------------
        //로컬에서 에셋번들을 가지고 있는 도중에서 인터넷을 끊으면 Async는 처리안되고
        //화면이 멈추는 현상 발생(Sync는 이상 없음)
        private void LoadAssetBundleSync(int pathKey, Action completeAction)
        {
            // A key that the async loader has reserved returns at once, without running
            // completeAction.
            if (_reserveLoadAssets.Contains(pathKey))
            {
                return;
            }


            AssetBundle assetBundle = null;


            string pathMaybeDeprecated = null;
            bool bUseOuterPath = BOutAssetNewer(pathKey, out pathMaybeDeprecated);

            if (bUseOuterPath)
            {
                // A missing file still runs completeAction and leaves the cache unchanged. Callers
                // can only tell a miss from a load by checking the cache afterwards.
                if (File.Exists(pathMaybeDeprecated) == false)
                {
                    if (completeAction != null)
                    {
                        completeAction();
                    }
                    return;
                }

                using (FileStream fs = File.OpenRead(pathMaybeDeprecated))
                {
                    // The whole file is read into memory and the bundle is built from those bytes.
                    // A read that returns 0 bytes leaves assetBundle null.
                    byte[] fileBytes = new byte[fs.Length];
                    if (fs.Read(fileBytes, 0, fileBytes.Length) != 0)
                    {
                        assetBundle = AssetBundle.CreateFromMemoryImmediate(fileBytes);
                    }
                }
            }
            else
            {
                byte[] bytes = ZipUtils.Instance.GetBytesInAssetFolder(pathMaybeDeprecated);
				if(bytes != null)
                	assetBundle = AssetBundle.CreateFromMemoryImmediate(bytes);
            }



            // A null bundle is not cached, but completeAction still runs.
            OnLoadDoneSync(assetBundle, completeAction, pathKey);
        }

        private void OnLoadDoneSync(AssetBundle assetBundle, Action completeAction, int pathKey)
        {
            if (assetBundle != null)
            {
                

                AssetBundleData abd = new AssetBundleData();
                abd._ab = assetBundle;
                // The main asset is cached as _ob. _trans is set only when that asset is a
                // GameObject.
                abd._ob = assetBundle.mainAsset;
                if (abd._ab != null)
                {
                    GameObject gob = abd._ob as GameObject;
                    if (gob != null)
                    {
                        abd._trans = gob.transform;
                    }
                    else
                    {
                        abd._trans = null;
                    }
                }


                // Dictionary.Add throws on a duplicate key. Each caller of LoadAssetBundleSync
                // first makes sure the key is not cached.
                _dictAssetBundles.Add(pathKey, abd);
            }


            if (completeAction != null)
            {
                completeAction();
            }
        }

        /// <summary>
        /// Waits for the WWW request to finish, passes its assetBundle to onDone, then disposes the
        /// request.
        /// </summary>
        IEnumerator LoadOnAndroid(string path, Action<AssetBundle> onDone)
        {
            AssetBundle AB = null;

            UnityEngine.WWW w = new UnityEngine.WWW(path);

            yield return w;

            AB = w.assetBundle;
            onDone(AB);
            w.Dispose();
        }

        /// <summary>
        /// While another load of the same key is reserved, this coroutine waits frame by frame. It
        /// then skips loading and only runs completeAction.
        /// </summary>
        IEnumerator LoadAssetBundleAsync(int pathKey, Action completeAction)
        {
            bool bRequest = true;
            while (_reserveLoadAssets.Contains(pathKey))
            {
                bRequest = false;
                yield return null;
            }
            if (bRequest)
            {
                // The reservation makes LoadAssetBundleSync skip this key, and makes TryUnload and
                // TryUnloadUIAssetBundle wait, until this load clears it.
                _reserveLoadAssets.Add(pathKey);

                AssetBundle assetBundle = null;

                string pathTemp = null;
                bool bUseOuterPath = BOutAssetNewer(pathKey, out pathTemp);

                if (bUseOuterPath)
                {
                    using (FileStream fs = File.OpenRead(pathTemp))
                    {
                        byte[] fileBytes = new byte[fs.Length];
                        if (fs.Read(fileBytes, 0, fileBytes.Length) != 0)
                        {
                            AssetBundleCreateRequest requestAssetBundleCreate = null;
                            requestAssetBundleCreate = AssetBundle.CreateFromMemory(fileBytes);
                            // Pending requests are tracked so that Release refuses to run,
                            // UnLoadAll waits and IsClearedAssetbundle returns false while any of
                            // them is in progress.
                            _assetBundleCreateRequestList.Add(requestAssetBundleCreate);
                            // Yielding the request resumes the coroutine once Unity has finished
                            // creating the bundle.
                            while (!requestAssetBundleCreate.isDone)
                            {
                                yield return requestAssetBundleCreate;
                            }
                            assetBundle = requestAssetBundleCreate.assetBundle;
                            _assetBundleCreateRequestList.Remove(requestAssetBundleCreate);
                        }
                    }
                }
                else
                {
                    AssetBundleCreateRequest requestAssetBundleCreate = null;
                    requestAssetBundleCreate = AssetBundle.CreateFromMemory(ZipUtils.Instance.GetBytesInAssetFolder(pathTemp));
                    _assetBundleCreateRequestList.Add(requestAssetBundleCreate);
                    while (!requestAssetBundleCreate.isDone)
                    {
                        yield return requestAssetBundleCreate;
                    }
                    assetBundle = requestAssetBundleCreate.assetBundle;
                    _assetBundleCreateRequestList.Remove(requestAssetBundleCreate);
                }

                if (assetBundle != null)
                {
                    AssetBundleData abd = new AssetBundleData();
                    abd._ab = assetBundle;
                    abd._ob = assetBundle.mainAsset;
                    if (abd._ab != null)
                    {
                        GameObject gob = abd._ob as GameObject;
                        if (gob != null)
                        {
                            abd._trans = gob.transform;
                        }
                        else
                        {
                            abd._trans = null;
                        }
                    }
                    _dictAssetBundles.Add(pathKey, abd);
                }
                // The reservation is cleared even when no bundle was created, so waiting callers
                // can go on.
                _reserveLoadAssets.Remove(pathKey);
            }

            if (completeAction != null)
            {
                completeAction();
            }
        }



        /// <summary>
        /// Caches the bundle and runs completeAction the same way OnLoadDoneSync does.
        /// </summary>
        private void OnLoadDoneASync(AssetBundle assetBundle, Action completeAction, int pathKey)
        {
            if (assetBundle != null)
            {
                AssetBundleData abd = new AssetBundleData();
                abd._ab = assetBundle;
                abd._ob = assetBundle.mainAsset;
                if (abd._ab != null)
                {
                    GameObject gob = abd._ob as GameObject;
                    if (gob != null)
                    {
                        abd._trans = gob.transform;
                    }
                    else
                    {
                        abd._trans = null;
                    }
                }
             
                _dictAssetBundles.Add(pathKey, abd);



            }

            if (completeAction != null)
            {
                completeAction();
            }
        }







        //-----------------------------------------------------------
        public Coroutine LoadAssetBundle(int pathKey, Action completeAction = null)
        {
            // Keys that are not bundles finish at once by running completeAction.
            if (SingletonGameObjectBase<ResourcePathManager>.Instance.IsAssetBundle(pathKey) == false)
            {

                if (completeAction != null)
                {
                    completeAction();
                }
                return null;
            }


            // A cached key is not loaded again, which also keeps Dictionary.Add in OnLoadDoneSync
            // from meeting a duplicate.
            if (_dictAssetBundles.ContainsKey(pathKey))
            {
                if (completeAction != null)
                {
                    completeAction();
                }
                return null;
            }



            // Loading here is synchronous and every path returns null. The outcome is signalled
            // through completeAction and the cache, not through the returned Coroutine.
            LoadAssetBundleSync(pathKey, completeAction);

            return null;
        }


        public void Unload(int pathKey, bool unloadAllLoadedObjects = false)
        {
            // Key 0 is ignored before ResourcePathManager is consulted.
            if (pathKey == 0)
                return;

            if (SingletonGameObjectBase<ResourcePathManager>.Instance.IsAssetBundle(pathKey) == false)
                return;


            if (_dictAssetBundles.ContainsKey(pathKey))
            {
                AssetBundle ab = _dictAssetBundles[pathKey]._ab;
                if (ab != null)
                {
                    // unloadAllLoadedObjects is passed straight to AssetBundle.Unload. False frees
                    // only the bundle. True also destroys objects loaded from it, including the
                    // cached main asset.
                    ab.Unload(unloadAllLoadedObjects);
                    ab = null;
                }

                // The entry is removed even when its bundle was null, so a later load starts
                // fresh.
                _dictAssetBundles.Remove(pathKey);
            }
        }


        private IEnumerator TryUnload(int pathKey, bool unloadAllLoadedObjects)
        {
            // Waits for any load of this key that is still in progress, so the bundle it creates
            // is the one unloaded.
            while (_reserveLoadAssets.Contains(pathKey))
            {
                yield return null;
            }

            if (_dictAssetBundles.ContainsKey(pathKey))
            {
                AssetBundle ab = _dictAssetBundles[pathKey]._ab;
                if (ab != null)
                {
                    ab.Unload(unloadAllLoadedObjects);
                    ab = null;
                }

                _dictAssetBundles.Remove(pathKey);
            }
        }


        //-----------------------------------------------------------
        /// <summary>
        /// 쿼리 연산의 성능을 높이기 위해 DataTable AssetBundle을 로드하고 파괴할 일은 없다
        /// </summary>
        public void LoadDataTable()
        {
            // Reads 1_<language>.dat from persistent data, so each language has its own table
            // bundle. A missing file makes File.OpenRead throw.
            _sb.Length = 0;
            _sb.Append(_prefixLocalDataPath1);
            _sb.Append ("1");
            _sb.Append(String.Format("_{0}.dat", LocalizationUtil.Language));
            string path1 = _sb.ToString();
            using (FileStream fs = File.OpenRead(path1))
            {
                byte[] fileBytes = new byte[fs.Length];
                if (fs.Read(fileBytes, 0, fileBytes.Length) != 0)
                {
                    // The bundle is kept only in _dataSetAssetBundle, never in _dictAssetBundles.
                    _dataSetAssetBundle = AssetBundle.CreateFromMemoryImmediate(fileBytes);
                }
            }
                
        }


        /// <summary>
        /// DataTable 얻기
        /// </summary>
        public Object GetDataTable()
        {
            // LoadDataTable must have created the bundle first. This returns the table bundle's
            // main asset.
            return _dataSetAssetBundle.mainAsset;
        }

        /// <summary>
        /// DataTable 언로드
        /// </summary>
        public void UnloadDataTable()
        {
            if (_dataSetAssetBundle != null)
            {
                // Unload(true) also destroys objects loaded from the bundle, such as the asset
                // returned by GetDataTable.
                _dataSetAssetBundle.Unload(true);
                _dataSetAssetBundle = null;
            }
        }
        //-----------------------------------------------------------
        private Dictionary<int, Coroutine> _unloadingUIAssets = new Dictionary<int, Coroutine>();

        public Coroutine LoadUIAssetBundle(int pathKey, Action completeAction = null)
        {
            if (SingletonGameObjectBase<ResourcePathManager>.Instance.IsAssetBundle(pathKey) == false)
            {

                if (completeAction != null)
                {
                    completeAction();
                }
                return null;
            }


            // A pending delayed unload for this key is stopped and forgotten, so a UI that is
            // closed and reopened within the delay keeps its bundle.
            if (_unloadingUIAssets.ContainsKey(pathKey))
            {
                if (_unloadingUIAssets[pathKey] != null)
                    StopCoroutine(_unloadingUIAssets[pathKey]);
                _unloadingUIAssets.Remove(pathKey);
            }

            // If the bundle is still cached because the delayed unload was cancelled, it is reused
            // without reading the file again.
            if (_dictAssetBundles.ContainsKey(pathKey))
            {
                if (completeAction != null)
                {
                    completeAction();
                }
                return null;
            }
            LoadAssetBundleSync(pathKey, completeAction);

            return null;
        }



        public void UnloadUIAssetBundle(int pathKey, bool unloadAllLoadedObjects)
        {
            if (pathKey == 0)
                return;

            if (SingletonGameObjectBase<ResourcePathManager>.Instance.IsAssetBundle(pathKey) == false)
                return;

            // Only one delayed unload per key is scheduled. Further calls during the delay are
            // ignored, including ones with a different unloadAllLoadedObjects.
            if (_unloadingUIAssets.ContainsKey(pathKey) == false)
            {
                Coroutine coroutine = StartCoroutine(TryUnloadUIAssetBundle(pathKey, unloadAllLoadedObjects));
                _unloadingUIAssets.Add(pathKey, coroutine);
            }
        }


        private IEnumerator TryUnloadUIAssetBundle(int pathKey, bool unloadAllLoadedObjects)
        {
            // A one-second wait before unloading, during which LoadUIAssetBundle can cancel the
            // unload. After that it also waits out any load of the same key still in progress.
            yield return new WaitForSeconds(1.0f);
            while (_reserveLoadAssets.Contains(pathKey))
            {
                yield return null;
            }

            if (_dictAssetBundles.ContainsKey(pathKey))
            {
                AssetBundle ab = _dictAssetBundles[pathKey]._ab;
                if (ab != null)
                {
                    ab.Unload(unloadAllLoadedObjects);
                    ab = null;
                }

                _dictAssetBundles.Remove(pathKey);
            }
        }

        //-----------------------------------------------------------
        //Quest
        public void LoadQuestAssetbundle(int pathKey)
        {
            // Returns quietly for keys that are not bundles or are already cached. Otherwise it
            // loads synchronously.
            if (SingletonGameObjectBase<ResourcePathManager>.Instance.IsAssetBundle(pathKey) == false || _dictAssetBundles.ContainsKey(pathKey))
                return;

            LoadAssetBundleSync(pathKey, null);

            
        }
        
        public void LoadQuestAssetbundle(int pathKey,Action completeAction)
        {
            // Same as the overload above, except that completeAction runs in the early-return case
            // as well.
            if (SingletonGameObjectBase<ResourcePathManager>.Instance.IsAssetBundle(pathKey) == false || _dictAssetBundles.ContainsKey(pathKey))
            {
                if (completeAction != null)
                {
                    completeAction();
                }
                return;
            }

            LoadAssetBundleSync(pathKey, completeAction);

            
        }


        
        public void SetNativeBundleFilePath(string filePath)
        {
            _nativeBundleFilePath = filePath ;
        }



        public override void Release()
        {
            // Release is refused while any bundle is cached or any creation request is pending, so
            // UnLoadAll must finish before Release can go ahead.
            if (_dictAssetBundles.Count > 0 || _assetBundleCreateRequestList.Count > 0)
            {
                return;
            }
            base.Release();
        }

        public void UnLoadAll()
        {
            StartCoroutine(this.UnLoadAllProccess());
        }

        private IEnumerator UnLoadAllProccess()
        {
            // Waits one frame at a time until no bundle creation request is pending.
            while (_assetBundleCreateRequestList.Count > 0)
                yield return 0;

            IEnumerator<AssetBundleData> ie = _dictAssetBundles.Values.GetEnumerator();
            while (ie.MoveNext())
            {
                // Each cached bundle is unloaded with true, destroying the objects loaded from it.
                // The data table bundle is not in this dictionary and stays loaded.
                ie.Current._ab.Unload(true);
            }

            // The dictionary is cleared after the loop, because it cannot be changed while its
            // values are being enumerated.
            _dictAssetBundles.Clear();
        }

        List<AssetBundleCreateRequest> _assetBundleCreateRequestList = new List<AssetBundleCreateRequest>();

        /// <summary>
        /// Keys that GetAssetBundle has already reported. The list is never cleared here, so each
        /// failing key is sent only once.
        /// </summary>
        List<int> _notLoadAssetbundle = new List<int>();

        public bool IsClearedAssetbundle()
        {
            // True only when no bundle is cached and no creation request is pending, which is the
            // same state Release requires.
            if (_dictAssetBundles.Count == 0 && _assetBundleCreateRequestList.Count == 0)
            {
                return true;
            }

            return false;
        }
        #endregion
    }
}
