using System;

/// <summary>
/// The game's wrapper over the device's nearby-messages feature (finding players close by over
/// Bluetooth). This is a plain stand-in: there is no such device feature here, so it keeps what the
/// game sets and publishes, and finds no one nearby (no find, lost or state event is ever raised).
/// </summary>
public class NearbyMsgManager : SingletonBase<NearbyMsgManager>
{
	/// <summary>
	/// States the device reports through ReceiveApiStateEvent, as the integer string of the value.
	/// </summary>
	public enum NearbyState
	{
		DIDAUTHFAIL,
		PERMISSIONURGED,
		PERMISSIONERROR,
	}

	public Action<string> ReceiveFindMessagesEvent;
	public Action<string> ReceiveLostMessagesEvent;
	public Action<string> ReceiveApiStateEvent;

	string _apiKey;
	bool _subscribed;
	string _publishedMessage;

	public void MessageApiInit(string apiKey)
	{
		_apiKey = apiKey;
	}

	/// <summary>
	/// Starts listening for nearby messages. With no device feature, no message ever arrives.
	/// </summary>
	public void StartSubscription()
	{
		if (_apiKey == null)
			return;

		_subscribed = true;
	}

	public void PubMessage(string message)
	{
		if (_apiKey == null)
			return;

		_publishedMessage = message;
	}

	public void StopNearby()
	{
		_subscribed = false;
		_publishedMessage = null;
	}

	public override void Release()
	{
		StopNearby();
		ReceiveFindMessagesEvent = null;
		ReceiveLostMessagesEvent = null;
		ReceiveApiStateEvent = null;
	}
}
