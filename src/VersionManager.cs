using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads the pack list of this version (AssetVersion.txt, JSON, from the CDN) into
/// GameInfo._versionInfo; _isInit turns true when that is done. Without the file there are no
/// packs to download.
/// </summary>
public class VersionManager : SingletonGameObjectBase<VersionManager>
{
	public bool _isInit { get; private set; }

	public void Init()
	{
		_isInit = false;
		StartCoroutine(LoadAssetVersion());
	}

	private IEnumerator LoadAssetVersion()
	{
		WWW www = new WWW(WebCommunicator.AssetVersionTextURL());
		yield return www;

		LitJson.JsonData resources = null;
		if (string.IsNullOrEmpty(www.error) && www.bytes != null && www.bytes.Length > 0)
		{
			resources = LitJson.JsonMapper.ToObject(Encoding.UTF8.GetString(www.bytes));
		}
		else
		{
			Debug.LogWarning("VersionManager: no asset version list (" + www.error + ")");
		}

		SingletonBase<GameInfo>.Instance._versionInfo.SetResources(resources);
		_isInit = true;
	}
}
