using System;
using UnityEngine;

/// <summary>
/// What the client tells the servers about itself: its version, store and device id, and the
/// screen size the UI is laid out for (set by IntroEntry).
/// </summary>
public class ClientInfo : SingletonGameObjectBase<ClientInfo>
{
	/// <summary> PlayerPrefs key of the device id (LoginConstants.LoginKeyInfo._UserID). </summary>
	private const string UUIDKey = LoginConstants.LoginKeyInfo._UserID;

	public int _ScreenWidth;
	public int _ScreenHeight;

	public string _DevToken = string.Empty;

	public string _Version = "1.0.0";

	/// <summary> The store the build is sold in; purchases and logins name it. </summary>
	public string _StoreType = "google";

	/// <summary> The CDN folder of this version's data (WebCommunicator.AssetBundleURL). </summary>
	public string _AssetVersion
	{
		get { return _Version; }
	}

	/// <summary> The id of this device, made once and kept in PlayerPrefs. </summary>
	public string GetUUID()
	{
		string uuid = PlayerPrefs.GetString(UUIDKey);
		if (string.IsNullOrEmpty(uuid))
		{
			uuid = Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString(UUIDKey, uuid);
		}
		return uuid;
	}
}
