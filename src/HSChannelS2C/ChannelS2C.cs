/*
 * Defines twelve remote-call IDs, numbered 3001 through 3012, and a proxy that serializes
 * server-to-client notifications: channel registration, channel joins and changes, whisper results
 * and messages, boss raid status, fishing joins and exits, angler lists, and party friend invites
 * with their responses. Each send method creates a new Message and copies the core's simple packet
 * mode onto it. It then writes the call's ID followed by its arguments in parameter order, and
 * hands the message to the inherited RmiSend along with the call's name and ID. Every call has two
 * overloads: one takes a single HostID and wraps it in a one-element array, and the other takes an
 * array of recipients. Common supplies the IDs both to the message heads and to the list that
 * GetRmiIDList returns, so the two stay matched only while Common's constants and its array agree.
 */
namespace HSChannelS2C
{
using System;
using System.Collections.Generic;
using Nettention.Proud;


// class of Adapter.
internal class Common
{

/// <summary>
/// Each ID is a fixed wire value written as the first item of its message, so the receiving side
/// must map the same numbers to the same calls. The values run without gaps from 3001 to 3012, one
/// per notification.
/// </summary>
public const Nettention.Proud.RmiID NotifyRegisterInfo = (Nettention.Proud.RmiID)3001;
public const Nettention.Proud.RmiID NotifyJoinChannel = (Nettention.Proud.RmiID)3002;
public const Nettention.Proud.RmiID NotifyChangeChannel = (Nettention.Proud.RmiID)3003;
public const Nettention.Proud.RmiID NotifySecretResult = (Nettention.Proud.RmiID)3004;
public const Nettention.Proud.RmiID NotifySecretMessage = (Nettention.Proud.RmiID)3005;
public const Nettention.Proud.RmiID NotifyBossRaidStatus = (Nettention.Proud.RmiID)3006;
public const Nettention.Proud.RmiID NotifyFishingJoin = (Nettention.Proud.RmiID)3007;
public const Nettention.Proud.RmiID NotifyFishingJoinFailed = (Nettention.Proud.RmiID)3008;
public const Nettention.Proud.RmiID NotifyFishingExit = (Nettention.Proud.RmiID)3009;
public const Nettention.Proud.RmiID NotifyAnglerList = (Nettention.Proud.RmiID)3010;
public const Nettention.Proud.RmiID NotifyPartyFriendInvite = (Nettention.Proud.RmiID)3011;
public const Nettention.Proud.RmiID NotifyPartyFriendInviteResponse = (Nettention.Proud.RmiID)3012;

/// <summary>
/// Repeats the twelve constants above as literals instead of referencing them. Adding, removing or
/// renumbering a call therefore means editing both places. Proxy.GetRmiIDList returns this same
/// array instance.
/// </summary>
public static Nettention.Proud.RmiID[] RmiIDList = new Nettention.Proud.RmiID[]{
(Nettention.Proud.RmiID)3001,
(Nettention.Proud.RmiID)3002,
(Nettention.Proud.RmiID)3003,
(Nettention.Proud.RmiID)3004,
(Nettention.Proud.RmiID)3005,
(Nettention.Proud.RmiID)3006,
(Nettention.Proud.RmiID)3007,
(Nettention.Proud.RmiID)3008,
(Nettention.Proud.RmiID)3009,
(Nettention.Proud.RmiID)3010,
(Nettention.Proud.RmiID)3011,
(Nettention.Proud.RmiID)3012,
};
} // class Common


// class of Proxy.
internal class Proxy : Nettention.Proud.RmiProxy
{
/// <summary>
/// Text labels passed to RmiSend next to each ID. The methods below never write them into the
/// message body themselves.
/// </summary>
const string RmiName_NotifyRegisterInfo = "NotifyRegisterInfo";
const string RmiName_NotifyJoinChannel = "NotifyJoinChannel";
const string RmiName_NotifyChangeChannel = "NotifyChangeChannel";
const string RmiName_NotifySecretResult = "NotifySecretResult";
const string RmiName_NotifySecretMessage = "NotifySecretMessage";
const string RmiName_NotifyBossRaidStatus = "NotifyBossRaidStatus";
const string RmiName_NotifyFishingJoin = "NotifyFishingJoin";
const string RmiName_NotifyFishingJoinFailed = "NotifyFishingJoinFailed";
const string RmiName_NotifyFishingExit = "NotifyFishingExit";
const string RmiName_NotifyAnglerList = "NotifyAnglerList";
const string RmiName_NotifyPartyFriendInvite = "NotifyPartyFriendInvite";
const string RmiName_NotifyPartyFriendInviteResponse = "NotifyPartyFriendInviteResponse";
/// <summary>
/// Holds the same text as the name of the lowest ID, 3001.
/// </summary>
const string RmiName_First = "NotifyRegisterInfo";
/// <summary>
/// Single-recipient overload. Serializes ID 3001, then registerHostID, serverVersion and errType,
/// and returns whatever RmiSend reports for the send.
/// </summary>
public bool NotifyRegisterInfo(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , Nettention.Proud.HostID registerHostID, String serverVersion, System.Int32 errType)
{

    // A fresh Message is built on every call, so nothing written for one send carries into the
    // next. After it is passed to RmiSend, the method does not touch it again.
    Message __msg = new Message();
	// Sets the packet mode before anything is written, so the whole message is built in the mode
	// the core reports at this moment. base.core is dereferenced here, so it must already be set
	// when any send method runs.
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifyRegisterInfo;
	// The ID goes first so the receiver can pick the handler before reading arguments. After it,
	// the arguments must be written in exactly the order the receiver reads them: here host ID,
	// then version string, then error code.
	__msg.Write(__rmiID);
	Nettention.Proud.Marshaler.Write(__msg, registerHostID);
	Nettention.Proud.Marshaler.Write(__msg, serverVersion);
	Nettention.Proud.Marshaler.Write(__msg, errType);
	
	// RmiSend takes an array of recipients, so the single host is wrapped. For remote 7 this gives
	// hostIDs = [7], and the send follows the same path as the array overload.
	Nettention.Proud.HostID[] hostIDs = new Nettention.Proud.HostID[1];
	hostIDs[0] = remote;

	// The ID passed here is the same constant already written at the head of the message, so the
	// two always agree within one call.
	return RmiSend(hostIDs, rmiContext, __msg, RmiName_NotifyRegisterInfo , Common.NotifyRegisterInfo);
} // NotifyRegisterInfo

/// <summary>
/// Multicast overload. Writes the payload once and leaves delivery to every entry of remotes to
/// RmiSend. The array is passed through as given, with no copy and no check here for empty or
/// duplicate entries.
/// </summary>
public bool NotifyRegisterInfo(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , Nettention.Proud.HostID registerHostID, String serverVersion, System.Int32 errType)
{

    Message __msg = new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifyRegisterInfo;
	__msg.Write(__rmiID);
	Nettention.Proud.Marshaler.Write(__msg, registerHostID);
	Nettention.Proud.Marshaler.Write(__msg, serverVersion);
	Nettention.Proud.Marshaler.Write(__msg, errType);
	
	return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyRegisterInfo , Common.NotifyRegisterInfo);
} // NotifyRegisterInfo

/// <summary>
/// Writes a channel number, the group's HostID and an error code, in that order, under ID 3002.
/// </summary>
public bool NotifyJoinChannel(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , System.Int32 channel, Nettention.Proud.HostID groupID, System.Int32 error)
{

    Message __msg = new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifyJoinChannel;
	__msg.Write(__rmiID);
	Nettention.Proud.Marshaler.Write(__msg, channel);
	Nettention.Proud.Marshaler.Write(__msg, groupID);
	Nettention.Proud.Marshaler.Write(__msg, error);
	
	Nettention.Proud.HostID[] hostIDs = new Nettention.Proud.HostID[1];
	hostIDs[0] = remote;

	return RmiSend(hostIDs, rmiContext, __msg, RmiName_NotifyJoinChannel , Common.NotifyJoinChannel);
} // NotifyJoinChannel

/// <summary>
/// Same body as the single-host form, sent to the whole remotes array.
/// </summary>
public bool NotifyJoinChannel(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , System.Int32 channel, Nettention.Proud.HostID groupID, System.Int32 error)
{

    Message __msg = new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifyJoinChannel;
	__msg.Write(__rmiID);
	Nettention.Proud.Marshaler.Write(__msg, channel);
	Nettention.Proud.Marshaler.Write(__msg, groupID);
	Nettention.Proud.Marshaler.Write(__msg, error);
	
	return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyJoinChannel , Common.NotifyJoinChannel);
} // NotifyJoinChannel

/// <summary>
/// Uses the exact field layout of NotifyJoinChannel (channel, groupID, error) and differs only by
/// its ID, 3003. The receiver can tell the two apart solely by that leading value.
/// </summary>
public bool NotifyChangeChannel(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , System.Int32 channel, Nettention.Proud.HostID groupID, System.Int32 error)
{

    Message __msg = new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifyChangeChannel;
	__msg.Write(__rmiID);
	Nettention.Proud.Marshaler.Write(__msg, channel);
	Nettention.Proud.Marshaler.Write(__msg, groupID);
	Nettention.Proud.Marshaler.Write(__msg, error);
	
	Nettention.Proud.HostID[] hostIDs = new Nettention.Proud.HostID[1];
	hostIDs[0] = remote;

	return RmiSend(hostIDs, rmiContext, __msg, RmiName_NotifyChangeChannel , Common.NotifyChangeChannel);
} // NotifyChangeChannel

/// <summary>
/// Array form of the channel-change notice, with an identical body.
/// </summary>
public bool NotifyChangeChannel(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , System.Int32 channel, Nettention.Proud.HostID groupID, System.Int32 error)
{

    Message __msg = new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifyChangeChannel;
	__msg.Write(__rmiID);
	Nettention.Proud.Marshaler.Write(__msg, channel);
	Nettention.Proud.Marshaler.Write(__msg, groupID);
	Nettention.Proud.Marshaler.Write(__msg, error);
	
	return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyChangeChannel , Common.NotifyChangeChannel);
} // NotifyChangeChannel

/// <summary>
/// Writes the target's HostID, then the target name, then an error code, under ID 3004.
/// </summary>
public bool NotifySecretResult(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , Nettention.Proud.HostID toHostID, String toName, System.Int32 error)
{

    Message __msg = new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifySecretResult;
	__msg.Write(__rmiID);
	Nettention.Proud.Marshaler.Write(__msg, toHostID);
	Nettention.Proud.Marshaler.Write(__msg, toName);
	Nettention.Proud.Marshaler.Write(__msg, error);
	
	Nettention.Proud.HostID[] hostIDs = new Nettention.Proud.HostID[1];
	hostIDs[0] = remote;

	return RmiSend(hostIDs, rmiContext, __msg, RmiName_NotifySecretResult , Common.NotifySecretResult);
} // NotifySecretResult

/// <summary>
/// Multicast form with the same three fields in the same order.
/// </summary>
public bool NotifySecretResult(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , Nettention.Proud.HostID toHostID, String toName, System.Int32 error)
{

    Message __msg = new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifySecretResult;
	__msg.Write(__rmiID);
	Nettention.Proud.Marshaler.Write(__msg, toHostID);
	Nettention.Proud.Marshaler.Write(__msg, toName);
	Nettention.Proud.Marshaler.Write(__msg, error);
	
	return RmiSend(remotes, rmiContext, __msg, RmiName_NotifySecretResult , Common.NotifySecretResult);
} // NotifySecretResult

/// <summary>
/// Writes the sender's HostID, the sender's name and the message text under ID 3005. Both strings
/// have the same type, so swapping fromName and message at a call site compiles cleanly but swaps
/// them on the receiver.
/// </summary>
public bool NotifySecretMessage(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , Nettention.Proud.HostID fromHostID, String fromName, String message)
{

    Message __msg = new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifySecretMessage;
	__msg.Write(__rmiID);
	Nettention.Proud.Marshaler.Write(__msg, fromHostID);
	Nettention.Proud.Marshaler.Write(__msg, fromName);
	Nettention.Proud.Marshaler.Write(__msg, message);
	
	Nettention.Proud.HostID[] hostIDs = new Nettention.Proud.HostID[1];
	hostIDs[0] = remote;

	return RmiSend(hostIDs, rmiContext, __msg, RmiName_NotifySecretMessage , Common.NotifySecretMessage);
} // NotifySecretMessage

/// <summary>
/// Array form with the same three fields.
/// </summary>
public bool NotifySecretMessage(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , Nettention.Proud.HostID fromHostID, String fromName, String message)
{

    Message __msg = new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifySecretMessage;
	__msg.Write(__rmiID);
	Nettention.Proud.Marshaler.Write(__msg, fromHostID);
	Nettention.Proud.Marshaler.Write(__msg, fromName);
	Nettention.Proud.Marshaler.Write(__msg, message);
	
	return RmiSend(remotes, rmiContext, __msg, RmiName_NotifySecretMessage , Common.NotifySecretMessage);
} // NotifySecretMessage

/// <summary>
/// Writes four Int32 values under ID 3006, in the order RaidSeq, RaidCode, Status, RaidStartTime.
/// RaidStartTime travels as a 32-bit integer, so whatever time value a caller sends must fit in
/// Int32.
/// </summary>
public bool NotifyBossRaidStatus(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , System.Int32 RaidSeq, System.Int32 RaidCode, System.Int32 Status, System.Int32 RaidStartTime)
{

    Message __msg = new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifyBossRaidStatus;
	__msg.Write(__rmiID);
	Nettention.Proud.Marshaler.Write(__msg, RaidSeq);
	Nettention.Proud.Marshaler.Write(__msg, RaidCode);
	Nettention.Proud.Marshaler.Write(__msg, Status);
	Nettention.Proud.Marshaler.Write(__msg, RaidStartTime);
	
	Nettention.Proud.HostID[] hostIDs = new Nettention.Proud.HostID[1];
	hostIDs[0] = remote;

	return RmiSend(hostIDs, rmiContext, __msg, RmiName_NotifyBossRaidStatus , Common.NotifyBossRaidStatus);
} // NotifyBossRaidStatus

/// <summary>
/// Multicast form with the same four integers in the same order.
/// </summary>
public bool NotifyBossRaidStatus(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , System.Int32 RaidSeq, System.Int32 RaidCode, System.Int32 Status, System.Int32 RaidStartTime)
{

    Message __msg = new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifyBossRaidStatus;
	__msg.Write(__rmiID);
	Nettention.Proud.Marshaler.Write(__msg, RaidSeq);
	Nettention.Proud.Marshaler.Write(__msg, RaidCode);
	Nettention.Proud.Marshaler.Write(__msg, Status);
	Nettention.Proud.Marshaler.Write(__msg, RaidStartTime);
	
	return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyBossRaidStatus , Common.NotifyBossRaidStatus);
} // NotifyBossRaidStatus

/// <summary>
/// Writes charSeq, rodCode and posIndex under ID 3007.
/// </summary>
public bool NotifyFishingJoin(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , System.Int32 charSeq, System.Int32 rodCode, System.Int32 posIndex)
{

    Message __msg = new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifyFishingJoin;
	__msg.Write(__rmiID);
	Nettention.Proud.Marshaler.Write(__msg, charSeq);
	Nettention.Proud.Marshaler.Write(__msg, rodCode);
	Nettention.Proud.Marshaler.Write(__msg, posIndex);
	
	Nettention.Proud.HostID[] hostIDs = new Nettention.Proud.HostID[1];
	hostIDs[0] = remote;

	return RmiSend(hostIDs, rmiContext, __msg, RmiName_NotifyFishingJoin , Common.NotifyFishingJoin);
} // NotifyFishingJoin

/// <summary>
/// Array form of the fishing-join notice.
/// </summary>
public bool NotifyFishingJoin(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , System.Int32 charSeq, System.Int32 rodCode, System.Int32 posIndex)
{

    Message __msg = new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifyFishingJoin;
	__msg.Write(__rmiID);
	Nettention.Proud.Marshaler.Write(__msg, charSeq);
	Nettention.Proud.Marshaler.Write(__msg, rodCode);
	Nettention.Proud.Marshaler.Write(__msg, posIndex);
	
	return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyFishingJoin , Common.NotifyFishingJoin);
} // NotifyFishingJoin

/// <summary>
/// Takes no payload arguments: the message holds only ID 3008, so the ID alone is the whole
/// notification.
/// </summary>
public bool NotifyFishingJoinFailed(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext )
{

    Message __msg = new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifyFishingJoinFailed;
	// Nothing follows the ID, so a receiver for 3008 must read no further fields.
	__msg.Write(__rmiID);
	
	
	Nettention.Proud.HostID[] hostIDs = new Nettention.Proud.HostID[1];
	hostIDs[0] = remote;

	return RmiSend(hostIDs, rmiContext, __msg, RmiName_NotifyFishingJoinFailed , Common.NotifyFishingJoinFailed);
} // NotifyFishingJoinFailed

/// <summary>
/// Multicast form, also ID-only.
/// </summary>
public bool NotifyFishingJoinFailed(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext )
{

    Message __msg = new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifyFishingJoinFailed;
	__msg.Write(__rmiID);
	
	
	return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyFishingJoinFailed , Common.NotifyFishingJoinFailed);
} // NotifyFishingJoinFailed

/// <summary>
/// Only charSeq follows ID 3009.
/// </summary>
public bool NotifyFishingExit(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , System.Int32 charSeq)
{

    Message __msg = new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifyFishingExit;
	__msg.Write(__rmiID);
	Nettention.Proud.Marshaler.Write(__msg, charSeq);
	
	Nettention.Proud.HostID[] hostIDs = new Nettention.Proud.HostID[1];
	hostIDs[0] = remote;

	return RmiSend(hostIDs, rmiContext, __msg, RmiName_NotifyFishingExit , Common.NotifyFishingExit);
} // NotifyFishingExit

/// <summary>
/// Array form carrying the same single charSeq.
/// </summary>
public bool NotifyFishingExit(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , System.Int32 charSeq)
{

    Message __msg = new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifyFishingExit;
	__msg.Write(__rmiID);
	Nettention.Proud.Marshaler.Write(__msg, charSeq);
	
	return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyFishingExit , Common.NotifyFishingExit);
} // NotifyFishingExit

/// <summary>
/// Marshals the whole list in one Proud.Marshaler.Write call that takes the List&lt;Angler&gt;.
/// That overload decides how the count and elements are laid out, so the receiver must read the
/// list back with the matching reader.
/// </summary>
public bool NotifyAnglerList(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , System.Collections.Generic.List<Angler> angler)
{

    Message __msg = new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifyAnglerList;
	__msg.Write(__rmiID);
	
	// System.Collections.Generic.List<Angler> angler
	Proud.Marshaler.Write(__msg, angler);
	// Recipients are wrapped after the list is written. This order has no effect on the message,
	// because hostIDs is never written into it.
	Nettention.Proud.HostID[] hostIDs = new Nettention.Proud.HostID[1];
	hostIDs[0] = remote;

	return RmiSend(hostIDs, rmiContext, __msg, RmiName_NotifyAnglerList , Common.NotifyAnglerList);
} // NotifyAnglerList

/// <summary>
/// Array form. The list is written once, however many hosts are in remotes.
/// </summary>
public bool NotifyAnglerList(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , System.Collections.Generic.List<Angler> angler)
{

    Message __msg = new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifyAnglerList;
	__msg.Write(__rmiID);
	
	// System.Collections.Generic.List<Angler> angler
	Proud.Marshaler.Write(__msg, angler);
	return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyAnglerList , Common.NotifyAnglerList);
} // NotifyAnglerList

 /// 파티친구 초대
public bool NotifyPartyFriendInvite(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, String sendCharName, Int32 sendCharSeq, Int32 sendCharClassCode, Int32 sendCharNormalLevel, Int32 sendCharParagonLevel, Int32 stageCode)
{

	// Writes six fields under ID 3011: sender name, sequence, class code, normal level, paragon
	// level and stage code.
	Message __msg = new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifyPartyFriendInvite;
	__msg.Write(__rmiID);
	// The string goes first and the five Int32 values follow in parameter order. Reordering these
	// writes changes the wire layout the receiver depends on.
	Nettention.Proud.Marshaler.Write(__msg, sendCharName);
	Nettention.Proud.Marshaler.Write(__msg, sendCharSeq);
	Nettention.Proud.Marshaler.Write(__msg, sendCharClassCode);
	Nettention.Proud.Marshaler.Write(__msg, sendCharNormalLevel);
	Nettention.Proud.Marshaler.Write(__msg, sendCharParagonLevel);
	Nettention.Proud.Marshaler.Write(__msg, stageCode);

	Nettention.Proud.HostID[] hostIDs = new Nettention.Proud.HostID[1];
	hostIDs[0] = remote;

	return RmiSend(hostIDs, rmiContext, __msg, RmiName_NotifyPartyFriendInvite, Common.NotifyPartyFriendInvite);
} // NotifyPartyFriendInvite


/// 파티친구 초대
public bool NotifyPartyFriendInvite(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, String sendCharName, Int32 sendCharSeq, Int32 sendCharClassCode, Int32 sendCharNormalLevel, Int32 sendCharParagonLevel, Int32 stageCode)
{

	// Multicast form. It writes the same six fields in the same order, so both overloads produce
	// identical bodies.
	Message __msg = new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifyPartyFriendInvite;
	__msg.Write(__rmiID);
	Nettention.Proud.Marshaler.Write(__msg, sendCharName);
	Nettention.Proud.Marshaler.Write(__msg, sendCharSeq);
	Nettention.Proud.Marshaler.Write(__msg, sendCharClassCode);
	Nettention.Proud.Marshaler.Write(__msg, sendCharNormalLevel);
	Nettention.Proud.Marshaler.Write(__msg, sendCharParagonLevel);
	Nettention.Proud.Marshaler.Write(__msg, stageCode);

	return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyPartyFriendInvite, Common.NotifyPartyFriendInvite);
} // NotifyPartyFriendInvite

 /// 파티친구 초대 응답
public bool NotifyPartyFriendInviteResponse(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, Int32 sendCharSeq, Int32 response)
{

	// Writes two Int32 values under ID 3012: sendCharSeq, then response.
	Message __msg = new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifyPartyFriendInviteResponse;
	__msg.Write(__rmiID);
	Nettention.Proud.Marshaler.Write(__msg, sendCharSeq);
	Nettention.Proud.Marshaler.Write(__msg, response);

	Nettention.Proud.HostID[] hostIDs = new Nettention.Proud.HostID[1];
	hostIDs[0] = remote;

	return RmiSend(hostIDs, rmiContext, __msg, RmiName_NotifyPartyFriendInviteResponse, Common.NotifyPartyFriendInviteResponse);
} // NotifyPartyFriendInviteResponse


/// 파티친구 초대 응답
public bool NotifyPartyFriendInviteResponse(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, Int32 sendCharSeq, Int32 response)
{

	// Array form with the same two integers.
	Message __msg = new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __rmiID = Common.NotifyPartyFriendInviteResponse;
	__msg.Write(__rmiID);
	Nettention.Proud.Marshaler.Write(__msg, sendCharSeq);
	Nettention.Proud.Marshaler.Write(__msg, response);

	return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyPartyFriendInviteResponse, Common.NotifyPartyFriendInviteResponse);
} // NotifyPartyFriendInviteResponse


/// <summary>
/// Returns the shared Common.RmiIDList array itself, so the proxy reports exactly the twelve IDs
/// listed there. A new call must be added to that array as well as to Common's constants.
/// </summary>
public override Nettention.Proud.RmiID[] GetRmiIDList(){ return Common.RmiIDList; }

} // class Proxy

} // namespace HSChannelS2C
