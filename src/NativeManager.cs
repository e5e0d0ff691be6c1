using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's bridge to the phone (notifications, billing, clipboard, progress dialogs, the GM
/// center web view, country). A plain stand-in: there is no phone on this machine, so device
/// calls do nothing, progress dialogs only log, and billing answers that nothing was paid.
/// </summary>
public class NativeManager : SingletonGameObjectBase<NativeManager>
{
	/// <summary> PurchaseManager's word for a billing flow that did not go through. </summary>
	private const string PurchaseFailure = "failure";

	public void Init()
	{
	}

	public void CancelSelfNotificationAll()
	{
	}

	public void CancelSelfPush(int pushType)
	{
	}

	public void GenerateSelfPush(string content, int waitSeconds, int pushType)
	{
	}

	public void ShowProgressDialog(string message)
	{
		Debug.Log(message);
	}

	public void CloseProgressDialog()
	{
	}

	/// <summary> This machine is never in airplane mode. </summary>
	public void CheckAirPlaneMode(Action<bool> callback)
	{
		callback(false);
	}

	/// <summary> Two-letter country code of this machine's region. </summary>
	public string GetCountry()
	{
		return RegionInfo.CurrentRegion.TwoLetterISORegionName;
	}

	public void SaveClipBoard(string text)
	{
	}

	public void RequestSSLConnect()
	{
	}

	/// <summary> There is no store here: the purchase fails and nothing is paid. </summary>
	public void LaunchPurchase(string pid, string purchaseID)
	{
		SingletonGameObjectBase<PurchaseManager>.Instance.OnLaunchFinished(PurchaseFailure);
	}

	public void ConsumePurchase(string pid, string purchaseToken)
	{
		SingletonGameObjectBase<PurchaseManager>.Instance.OnConsumeFinished(PurchaseFailure);
	}

	public static void GMCenterInit(string userId)
	{
	}

	public static void GMCenterSetToken(string token)
	{
	}

	public static void GMCenterMessage(string message)
	{
	}

	public static void GMCenterOpenMainPage()
	{
	}

	public static void GMCenterDestroy()
	{
	}
}
