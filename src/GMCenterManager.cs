/*
 * Keeps the GM center token state and forwards calls to NativeManager. ParseData decodes a base64
 * token and its stamp from server data, or clears both when no token is present; CheckForGMInit
 * then reuses the stored token or requests a new one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

public class GMCenterManager : SingletonGameObjectBase<GMCenterManager> {
	
	public bool isCenterService;
	private int	timestamp = 0;
	private string gmToken = string.Empty;
	
	public GMCenterManager() {

	}

	protected override void _Awake()
	{
		base._Awake();
	}

	/**
	 * login창간을 왔다갔다 할 때 
	 */
	public void reset()
	{
		gmToken = string.Empty;
		timestamp = 0;
		isCenterService = false;	
	}
	
	public void Attach() {
		NativeManager.GMCenterInit("" + GameInfo.Instance._userInfo._ZenvalorID);	
	}
	
	public void ReceiveMSG(string msg) {
		NativeManager.GMCenterMessage(msg);
	}
	
	public void OpenMainPage() {
		NativeManager.GMCenterOpenMainPage();
	}
	
	public void ParseData(Dictionary<string, object> receivedData) {
		
		if (receivedData.ContainsKey("gm_token")) {
			// Decoded from base64 and read as ASCII; when gm_token is present, gm_stamp must be
			// present too, or the dictionary indexer throws.
			byte[] data = System.Convert.FromBase64String(Convert.ToString(receivedData["gm_token"]));
			gmToken = Encoding.ASCII.GetString(data);
			timestamp = Convert.ToInt32(receivedData["gm_stamp"]);
			NativeManager.GMCenterSetToken(gmToken);
			isCenterService = true;
		} else {
			gmToken = string.Empty;
			timestamp = 0;
			isCenterService = false;
		}
	}
	
	public void CheckForGMInit() {
		TimeSpan duration = DateTime.UtcNow - new DateTime(1970, 1, 1);
  		double s = duration.TotalSeconds;
		// Reuses the token only when its stamp is more than 6000 s ahead of current Unix time;
		// e.g. at time 1,000,000, a stamp of 1,007,000 is reused and 1,005,000 triggers a request,
		// as does 0 after reset.
		if (timestamp > (s + 6000)) {
			NativeManager.GMCenterSetToken(gmToken);
		} else {
			ProtocolManager.Instance.shopProtocol.RequestGMToken(null);
		}
	}
	
	public override void Release() {
		isCenterService = false;
		NativeManager.GMCenterDestroy();
		base.Release();
	}
}
