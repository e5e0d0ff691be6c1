/*
 * Requests a world chat channel from the server and handles the permit, channel-limit and error
 * replies. RequestPermitChannel stores a callback. ReceivedPermitChannel parses the granted ip,
 * port and channel, sets the channel on WorldChatNetClient, then calls that callback once. A
 * failed permit either posts a full-channel notice to the world chat tab or triggers
 * RequestMaxChannel, whose reply passes its channel value to ChatUtil.InsertInvalidChannel.
 */
using Constants.Networks;
using static Constants.Networks.Protocols;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldChatProtocol : ProtocolBase
{
    Action<string, UInt16, int> _permitChannelCallback;

    public WorldChatProtocol()
        : base()
    {
    }

    /// <summary>
    /// Base error handling runs first. The error code is read from the Request entry and the
    /// command from Command. After the switch, the large chat window is refreshed if it exists, for
    /// any chat error.
    /// </summary>
    public override void Error(Dictionary<string, object> receivedData)
    {
        base.Error(receivedData);
        Protocols.Chat chat = (Protocols.Chat)System.Convert.ToInt32(receivedData[ProtocolKey.Command]);
        Constants.Networks.ErrorCode errorCode = (Constants.Networks.ErrorCode)System.Convert.ToInt32(receivedData["Request"]);
        switch (chat)
        {
            case Protocols.Chat.PermitChannel:
                if( errorCode == Constants.Networks.ErrorCode.ERROR_SO_MANY_CHANNEL ||
                    errorCode == Constants.Networks.ErrorCode.ERROR_SO_MANY_USER)
                {
                    SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(Chat.ChatTab.WorldChat, ChatInfo.CreateInfo(LocalizationUtil.GetMent(920263403), Chat.MessageType.FullChannel));
                }
                else if( errorCode == Constants.Networks.ErrorCode.ERROR_INVALID_CHANNEL )
                {
                    // An invalid channel leads to a new max-channel query instead of a chat
                    // message.
                    RequestMaxChannel();
                }
                break;
        }

        string uiName = UIChatLarge.GetDefaultName();
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(uiName))
        {
            SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(uiName).Refresh();
        }
    }

    public override void Process(Dictionary<string, object> receivedData)
    {
        Protocols.Chat chat = (Protocols.Chat)System.Convert.ToInt32(receivedData[ProtocolKey.Command]);
        switch (chat)
        {
            case Protocols.Chat.PermitChannel:
                ReceivedPermitChannel(receivedData);
                break;
            case Protocols.Chat.MaxChannel:
                ReceivedMaxChannel(receivedData);
                break;
        }
    }

    public void RequestPermitChannel(int channel, Action<string, UInt16, int> callback)
    {
        // Only one callback is held. A second request before the first reply replaces it, and only
        // the latest caller is notified.
        _permitChannelCallback = callback;
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("Channel", channel);

        int protocolId = NetworkManager.instance.SendRequest((int)Protocols.Chat.PermitChannel, data);
        SetProcessAfterEvent(protocolId, null);
    }

    void ReceivedPermitChannel(Dictionary<string, object> receivedData)
    {
        // Channel must be an ArrayList of at least three items: ip, port and channel. Each item is
        // read through ToString and then parsed, so numbers and numeric strings both work.
        ArrayList data = (ArrayList)receivedData["Channel"];
        if (data.Count < 3)
        {
            Debug.LogError("Server Error");
            return;
        }
        string serverIP     = data[0].ToString();
        int port            = 0;
        int channel         = 0;

        // A parse failure returns before SetChannel, and the stored callback stays in place.
        if (Int32.TryParse(data[1].ToString(), out port) == false)
        {
            Debug.LogError("port int32 parse failed");
            return;
        }

        if (Int32.TryParse(data[2].ToString(), out channel) == false)
        {
            Debug.LogError("channel int32 parse failed");
            return;
        }
        SingletonGameObjectBase<WorldChatNetClient>.Instance.SetChannel(channel);

        if (_permitChannelCallback != null)
        {
            // The unchecked ushort cast keeps 7000 as 7000 but turns 70000 into 4464. The callback
            // is cleared after this call, so it fires once.
            _permitChannelCallback((string)serverIP, (ushort)port, (int)channel);
            _permitChannelCallback = null;
        }
    }

    public void RequestMaxChannel()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        int protocolId = NetworkManager.instance.SendRequest((int)Protocols.Chat.MaxChannel, data);
        SetProcessAfterEvent(protocolId, null);
    }

    void ReceivedMaxChannel(Dictionary<string, object> receivedData)
    {
        if (false == receivedData.ContainsKey("Channel"))
        {
            return;
        }

        // The Channel value is passed on as its ToString text.
        string invalidChannel = receivedData["Channel"].ToString();

        ChatUtil.InsertInvalidChannel(invalidChannel);
    }
}
