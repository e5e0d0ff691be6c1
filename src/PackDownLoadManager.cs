/*
 * Queues pack and asset files for download, downloads them in one batch and writes each result
 * under the app's persistent data folder, unpacking bundled archives file by file in coroutines.
 * Setup must run first, because every local path is rebuilt by cutting _sbLocalPath back to the
 * base folder it stores. StartDownload starts the UnPackChecker coroutine and then the batch
 * download. Each finished file is unpacked in its own coroutine that raises _currentUnpackCount,
 * and once that count equals the number of queued packs, OnFinished closes the loading screen,
 * records MD5 values in PlayerPrefs and calls the completion callback.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UniRx;

/// <summary>
/// パックデータのダウンロードを管理する
/// </summary>
public class PackDownLoadManager : SingletonGameObjectBase<PackDownLoadManager>
{
	/// <summary>
	/// Packs queued for the next download, keyed 1, 2, 3… in the order they were added.
	/// </summary>
	Dictionary<int, VersionInfo.PackVersionInfo> _packs = new Dictionary<int, VersionInfo.PackVersionInfo>();
	int _currentDownloadPackIndex = 0;
	/// <summary>
	/// Counts unpack coroutines that finished without error; UnPackChecker waits on
	/// _currentUnpackCount instead.
	/// </summary>
	int _currentUnpackIndex = 0;
	int _totalSize;
	/// <summary>
	/// Raised once per unpacked file or failed unpack; UnPackChecker ends when this equals
	/// _packs.Count.
	/// </summary>
	int _currentUnpackCount = 0;
	StringBuilder _sbURL;
	StringBuilder _sbLocalPath;
	Action _finishAllDownloadAction;
	/// <summary>
	/// One unpack progress value (0 to 1) per queued pack, in _packs enumeration order, averaged
	/// for the loading screen.
	/// </summary>
	List<float> _UnPackProgressValueList = new List<float>();
	/// <summary>
	/// Only set up when the download is not data-set-only, so every use checks it for null.
	/// </summary>
	UILoadingState _uiLoading;

	public bool _IsDataSetOnly { get; protected set; }

	private bool IsInsideLocalFolder(string filePath)
	{
		// The base folder gets a trailing separator, so a sibling folder whose name merely begins
		// with the same text does not count as inside.
		string basePath = Path.GetFullPath(Application.persistentDataPath);
		if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
		{
			basePath += Path.DirectorySeparatorChar;
		}
		// GetFullPath resolves any ".." parts, so an entry that climbs out of the base folder
		// fails the prefix test.
		string fullPath = Path.GetFullPath(filePath);
		return fullPath.StartsWith(basePath, StringComparison.Ordinal);
	}

	private bool DeleteFile(string filePath)
	{
		// Returns false when the file does not exist or deletion throws IOException; other
		// exceptions reach the caller.
		if (File.Exists(filePath))
		{
			try
			{
				System.GC.Collect();
				System.GC.WaitForPendingFinalizers();
				File.Delete(filePath);
				return true;
			}
			catch (IOException)
			{

			}
		}
		return false;
	}

	/// <summary>
	/// ダウンロードするべきかのチェック、0なら無条件でダウンロード、-1ならダウンロードしない、1以上の場合はpackデータとローカルに保存されてるPlayerPrefsを比較してダウンロード可否を判定
	/// </summary>
	/// <param name="packInfo"></param>
	/// <returns></returns>
	private bool IsDownload(VersionInfo.PackVersionInfo packInfo)
	{
		if (packInfo.size == 0)	//ファイルサイズが0ならダウンロードを行う
		{
			return true;
		}
		if (packInfo.size < 0)	//Hide時はファイルが0以下の可能性があり、ダウンロード処理をしないように
		{
			return false;
		}

		// Any other pack is fetched again when it has no name or when the MD5 stored under its
		// name in PlayerPrefs differs from the expected one.
		if (packInfo.name == string.Empty || UnityEngine.PlayerPrefs.GetString(packInfo.name) != packInfo.md5)
		{
			return true;
		}

		return false;
	}

	private void CheckDownload(VersionInfo.PackVersionInfo packInfo)
	{
		if(IsDownload(packInfo))
		{
			AddDownloadPack(packInfo);
		}
	}

	private void AddDownloadPack(VersionInfo.PackVersionInfo packInfo)
	{
		// Keys start at 1, so a pack added to an empty table gets key 1.
		_packs.Add(_packs.Count + 1, packInfo);
	}

	// データセットファイル名を取得する
	public string GetDataSetFileName()
	{
		StringBuilder sb = new StringBuilder();
		// The name is a fixed prefix, an underscore, the current language and ".dat".
		sb.Append("1");

		// 現在の言語設定用のファイル名
		string strLanguage = LocalizationUtil.Language;
		sb.Append(string.Format("_{0}.dat", strLanguage));
		return sb.ToString();
	}

	public void Setup()
	{
		_totalSize = 0;

		_sbURL = new StringBuilder();
		_sbURL.Append(WebCommunicator.AssetBundleURL());

		_sbLocalPath = new StringBuilder();
		_sbLocalPath.Append(Application.persistentDataPath);
		_sbLocalPath.Append("/");
	}

	public void SetDownloadDataTable()
	{
		_packs.Clear();

		_IsDataSetOnly = true;

		string localFilePath = _sbLocalPath.ToString() + GetDataSetFileName();
		// The old local data set file is deleted first, and a size of 0 makes the new entry always
		// download.
		DeleteFile(localFilePath);
		AddDownloadPack(new VersionInfo.PackVersionInfo(VersionInfo.PackType.DataTable, GetDataSetFileName(), string.Empty, 0));
	}

	public void SetDownloadAssetBundles()
	{
		_packs.Clear();
		_IsDataSetOnly = false;

		int downloadCount = 0;
		// Counts the Basic packs that already have any MD5 stored, whether or not it matches.
		List<VersionInfo.PackVersionInfo> packList = GameInfo.Instance._versionInfo._ResourceVerionsInfo.GetAllPack(VersionInfo.PackType.Basic);
		for (int i = 0; i < packList.Count; ++i)
		{
			var pack = packList[i];
			string md5 = UnityEngine.PlayerPrefs.GetString(pack.name);
			if (!string.IsNullOrEmpty(md5))
			{
				++downloadCount;
			}
		}

		// Example: 5 Basic packs with 4 recorded gives 4 < 5, so the Basic packs are queued; only
		// when all have a record are Update packs checked instead.
		bool hasUpdateAssetBundle = downloadCount < packList.Count;
		if (hasUpdateAssetBundle)
		{
			SetDownloadAssetBundles(VersionInfo.PackType.Basic);
		}
		else
		{
			SetDownloadAssetBundles(VersionInfo.PackType.Update);
		}
	}

	private void SetDownloadAssetBundles(VersionInfo.PackType packType)
	{
		_IsDataSetOnly = false;

		List<VersionInfo.PackVersionInfo> packList = GameInfo.Instance._versionInfo._ResourceVerionsInfo.GetAllPack(packType);
		for (int i = 0; i < packList.Count; ++i)
		{
			// Only packs that IsDownload accepts are queued, and the table is not cleared here, so
			// the public overload clears it first.
			CheckDownload(packList[i]);
		}
	}

	// ダウンロードの必要性チェック
	public bool IsUseAbleDownload() 
	{
		return _packs.Count > 0;
	}

    /// <summary>
    /// ダウンロード開始
    /// </summary>
    /// <param name="completeAction"></param>
    public void StartDownload(Action completeAction)
    {
		// Counters are reset so the same instance can run another download.
		_finishAllDownloadAction = null;
		_finishAllDownloadAction = completeAction;
		_currentDownloadPackIndex = 0;
		_currentUnpackIndex = 0;
		_currentUnpackCount = 0;


		_totalSize = 0;

        if (!_IsDataSetOnly)
        {
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UILoadingState.GetDefaultName()))
            {
                _uiLoading = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UILoadingState.GetDefaultName()) as UILoadingState;
            }
            else
            {
                _uiLoading = UILoadingState.Create();
            }

            _uiLoading.gameObject.SetActive(true);
            _uiLoading.SetMent(StringConstants.StringConst.DownLoading);
            _uiLoading.SetLoading(0, _packs.Count);
        }

        // The checker is started before the download so it polls every frame from the start; with
        // nothing queued it ends at once because 0 equals 0.
        StartCoroutine("UnPackChecker");

		DownLoad();
	}

    private void DownLoad()
    {
		if (_uiLoading != null)
		{
			_uiLoading.ClearDownloadByte();
		}

		_totalSize = 0;
        _UnPackProgressValueList.Clear();

        List<string> downloadAssetNameList = new List<string>();
		List<float> downloadAssetSizeList = new List<float>();

        //ダウンロード準備
        foreach (var pack_kvp in _packs)
		{
            _UnPackProgressValueList.Add(0.0f);
			downloadAssetNameList.Add(pack_kvp.Value.name);
			// _totalSize is the sum of the declared pack sizes and is the denominator for the byte
			// display.
			_totalSize += pack_kvp.Value.size;
			downloadAssetSizeList.Add(pack_kvp.Value.size);
		}

        //ダウンロードスタート
		SingletonGameObjectBase<MultiDownloadManager>.Instance.StartDownload(
			_sbURL.ToString(), downloadAssetNameList, downloadAssetSizeList, OnDownloadProgressChanged, OnDownloadCompleted, OnDownloadFinished);
	}

	/// <summary>
	/// ダウンロードの進捗状態が変更された時呼ばれる
	/// progressList	現在の進捗状況、progressList[n] プロジェクトごとの現在の進捗(各が0-1.0を持ち、プロジェクトごとの最終合算が引数で返される)
    /// sizeList        プロジェクトごとに現在ダウンロードしているバイト数
	/// </summary>
	public void OnDownloadProgressChanged(List<float> progressList, List<float> sizeList)
	{
		// 引数の異常
		if (progressList == null || progressList.Count <= 0) { return; }
        if (sizeList == null || sizeList.Count <= 0) { return; }

		if (_uiLoading != null)
		{
			// バイト数に関しては進行度が表示される場合まだ、アセットのダウンロード開始はしていないためバイト数表示は無し
	        float sumDownLoaded = 0;
			for (var i = 0; sizeList.Count > i; i++)
			{
				sumDownLoaded += (float)sizeList[i];
			}

			// Shows bytes received across all packs so far against the declared total.
			_uiLoading.SetDownloadByte((int)sumDownLoaded, _totalSize);	

	        float progress = 0.0f;
	        for (int i = 0; i < progressList.Count; ++i)
	        {
	            progress += progressList[i];
	        }

	        // Example: per-pack progress values 1.0 and 0.5 average to 0.75.
	        _uiLoading.SetDownloading(progress / progressList.Count);
		}
	}

	/// <summary>
	/// ダウンロードの完了したパックを取得する
	/// </summary>
	void OnDownloadCompleted(byte[] bytes, int index, string assetBundleName)
	{
		string md5 = string.Empty;
		_currentDownloadPackIndex++;

		if (_uiLoading != null)
		{
			_uiLoading.SetLoading(_currentDownloadPackIndex);
		}

		// Looks up the expected MD5 by pack name; if two packs share a name, the last match wins.
		foreach (var pack_kvp in _packs )
		{
			if(pack_kvp.Value.name == assetBundleName)
			{
				md5 = pack_kvp.Value.md5;
			}
		}

        var progress = new ScheduledNotifier<float>();
		
		progress.Subscribe(progressValue =>
        {
            // The download manager's index is used as the slot in the per-pack unpack progress
            // list.
            _UnPackProgressValueList[index] = progressValue;
            OnUnpackProgressChanged(_UnPackProgressValueList);
        });
		
		UnPack(bytes, assetBundleName, md5, progress)
			.CatchIgnore<PackDownLoadManager, Exception>((Exception ex) =>
				{
					Debug.LogError("Error : " + ex.Message);
					// A failed unpack still raises the count so UnPackChecker can reach its
					// target.
					_currentUnpackCount += 1;
				})
			.Subscribe((www) =>
				{
                    _currentUnpackIndex++;
				});
	}

    /// <summary>
    /// すべてのダウンロード完了後呼ばれる
    /// </summary>
    void OnDownloadFinished()
	{
        if (!_IsDataSetOnly)
        {
            if (_uiLoading != null)
            {
			    _uiLoading.FinishDownload();
            }
		}
	}

	void OnFinished()
	{
        if (!_IsDataSetOnly)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UILoadingState.GetDefaultName());
            _uiLoading = null;

            //PlayerPrefsでローカルと一致しているかチェックするため、Keyと管理番号を保存する
            List<VersionInfo.PackVersionInfo> packList = GameInfo.Instance._versionInfo._ResourceVerionsInfo.GetAllPack(VersionInfo.PackType.Update);
            for (int i = 0; i < packList.Count; ++i)
            {
                var pack = packList[i];
                UnityEngine.PlayerPrefs.SetString(pack.name, pack.md5);
            }
        }

        if (_finishAllDownloadAction != null)
        {
            _finishAllDownloadAction();
        }
	}

    private IObservable<PackDownLoadManager> UnPack(byte[] bytes, string assetName, string md5, IProgress<float> progress = null)
    {
        return Observable.FromCoroutine<PackDownLoadManager>((observer, cancellation) => UnpackFiles(observer, progress, bytes, assetName, md5));
    }

    //ファイルバイトデータ分割し書き込み可能なローカル環境に保存する
    private IEnumerator UnpackFiles(IObserver<PackDownLoadManager> observer, IProgress<float> reportProgress, byte[] bytes, string assetName, string md5)
    {
        // Names containing ".pack" are archives holding several files; any other name is written
        // as a single file.
        if (assetName.Contains(".pack"))
        {

            using (BinaryReader br = new BinaryReader(new MemoryStream(bytes)))
            {
	            // Archive layout: an Int32 file count, then for each entry a BinaryReader
	            // length-prefixed relative path, an Int32 byte length and that many bytes.
	            int fileCount = br.ReadInt32(); // ファイル数取得
	            int idx = 0;
	            while (idx < fileCount)
	            {
		            // Cuts the shared builder back to the persistent folder plus the "/" added in
		            // Setup before appending the entry path.
		            _sbLocalPath.Length = Application.persistentDataPath.Length + 1;
		            _sbLocalPath.Append(br.ReadString());
		            string entryPath = _sbLocalPath.ToString();
		            int fileLength = br.ReadInt32();
		            byte[] fileBytes = br.ReadBytes(fileLength);
		            // The entry's bytes are always read, even when its path is rejected, so the
		            // reader stays on the next entry.
		            if (IsInsideLocalFolder(entryPath))
		            {
			            using (BinaryWriter bw = new BinaryWriter(File.Open(entryPath, FileMode.Create)))
			            {
				            bw.Write(fileBytes, 0, fileLength);
				            bw.Close();
			            }
		            }
		            else
		            {
			            Debug.LogError("Error : invalid entry path " + entryPath);
		            }

		            float currentValue = idx;
		            float maxValue = fileCount;
		            // Reported before idx is raised, so with 4 files the values are 0, 0.25, 0.5
		            // and 0.75.
		            reportProgress.Report(currentValue / maxValue);

		            yield return null;	// 1ファイルUnpack毎に一旦時間を空ける

		            ++idx;
	            }

	            yield return null;
	            // The archive's MD5 is stored only after all of its entries are written, so
	            // IsDownload skips it next time.
	            PlayerPrefs.SetString(assetName, md5);	// 1Pack完了
	            yield return null;	// パック1つ毎に時間を空ける

	            _currentUnpackCount += 1;
            }
        }
        else
        {
            _sbLocalPath.Length = Application.persistentDataPath.Length + 1;
            _sbLocalPath.Append(assetName);
            //WriteAllBytesメソッドを使用したAndroidで保存できなAssetバンドルがあるため、BinaryWriterを使用する
            string assetPath = _sbLocalPath.ToString();
            if (IsInsideLocalFolder(assetPath))
            {
                using (BinaryWriter bw = new BinaryWriter(File.Open(assetPath, FileMode.Create)))
                {
                    bw.Write(bytes, 0, bytes.Length);
                    bw.Close();
                }
            }
            else
            {
                Debug.LogError("Error : invalid asset path " + assetPath);
            }

			// For single files, only ".mp4" assets get their MD5 stored here.
			if (assetName.Contains(".mp4"))
			{
				PlayerPrefs.SetString(assetName, md5);
			}

            reportProgress.Report(1);

            yield return null;	// asset準備完了

            _currentUnpackCount += 1;
        }
        // Emitting and completing lets the subscriber in OnDownloadCompleted raise
        // _currentUnpackCount.
        observer.OnNext(this);
		observer.OnCompleted();

        yield return null;
    }

	/// <summary>
	/// 解凍の進捗状況が報告された
	/// </summary>
	public void OnUnpackProgressChanged(List<float> progressList)
	{
		// 引数の異常
		if (progressList == null || progressList.Count <= 0) { return; }

		// 合計進捗値の算出
		float progress = 0.0f;
		for (int i = 0; i < progressList.Count; ++i)
		{
			progress += progressList[i];
		}

		if (_uiLoading != null)
		{
			_uiLoading.SetUnPacking(progress / progressList.Count);
		}
	}

	/// <summary>
	/// アセットバンドルの全ての削除
	/// </summary>
	public void DeletePacks()
	{
		// Stops the checker first so OnFinished does not run while the files are being deleted.
		StopCoroutine("UnPackChecker");
		//ネイティブに保存されたファイルを削除する
		foreach(var pack_kvp in _packs)
		{
            // Video files are kept; every other queued pack's local file is deleted.
            if (pack_kvp.Value.name.Contains(".mp4"))
            {
                continue;
            }
            _sbLocalPath.Length = Application.persistentDataPath.Length + 1;
            _sbLocalPath.Append(pack_kvp.Value.name);
            DeleteFile(_sbLocalPath.ToString());
		}
	}

    private IEnumerator UnPackChecker()
    {
        //ネイティブファイル処理をメインスレッドで処理してしまうと、描画が止まってしまうため
        //並列処理を利用して、ダウンロード終了から処理終了まで、ローディング描画を切り離して処理を行っている
        while (_packs.Count != _currentUnpackCount)
        {
            yield return null;
        }

        OnFinished();
    }
}
