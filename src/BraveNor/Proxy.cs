/*
 * Builds and sends outgoing ProudNet remote calls for eleven request types, each exposed as a pair
 * of overloads. Every method creates a fresh Message, copies the core's simple-packet setting onto
 * it, writes the numeric RMI ID, marshals its arguments in parameter order, and hands the result
 * to the inherited RmiSend with the call's name and ID. The single-HostID overload wraps its
 * target in a one-element array, so both overloads of a pair build the same payload and differ
 * only in who receives it. The ID list this proxy reports comes from Common, which holds the same
 * numbers these methods write as literals.
 */
namespace BraveNor
{
	// C2S proxy입니다. 호스트 또는 클라이언트가 Proxy 객체를 가지고 상대방에게 메시지를 보낼 때 사용됩니다.
	internal class Proxy : Nettention.Proud.RmiProxy
	{
		/// <summary>
		/// Call names passed to RmiSend alongside each ID; each string matches its method name and
		/// the Common constant of the same name.
		/// </summary>
		private const string RmiName_RequestRegisterInfo = "RequestRegisterInfo";
		private const string RmiName_RequestUnregisterInfo = "RequestUnregisterInfo";
		private const string RmiName_RequestJoinChannel = "RequestJoinChannel";
		private const string RmiName_RequestLeaveChannel = "RequestLeaveChannel";
		private const string RmiName_RequestChangeChannel = "RequestChangeChannel";
		private const string RmiName_RequestSecret = "RequestSecret";
		private const string RmiName_RequestFishingJoin = "RequestFishingJoin";
		private const string RmiName_RequestFishingExit = "RequestFishingExit";
		private const string RmiName_RequestAnglerList = "RequestAnglerList";
		private const string RmiName_RequestPartyFriendInvite = "RequestPartyFriendInvite";
		private const string RmiName_RequestPartyFriendInviteResponse = "RequestPartyFriendInviteResponse";
        private const string RmiName_First = "RequestRegisterInfo";
		public Proxy()
		{
		}
		
/// <summary>
/// Sends to one host with a payload of ID 2001 followed by characterSeq, characterName and
/// mac_address in that order, so the reading side has to take them in the same sequence. The bool
/// is RmiSend's result, returned unchanged.
/// </summary>
public bool RequestRegisterInfo(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int characterSeq, string characterName, string mac_address)
{
	Nettention.Proud.Message __msg = new Nettention.Proud.Message();
	// Read from the core on every call rather than cached, so a change to the core's packet mode
	// applies to the next message built.
	__msg.SimplePacketMode = this.core.IsSimplePacketMode();
	// Written as a literal rather than taken from Common.RequestRegisterInfo; the two must stay
	// equal, and the same holds for every ID in this class.
	Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID) (2001);
	// The ID precedes the arguments in every message this class builds.
	__msg.Write(__id);
	Nettention.Proud.Marshaler.Write(__msg, characterSeq);
	Nettention.Proud.Marshaler.Write(__msg, characterName);
	Nettention.Proud.Marshaler.Write(__msg, mac_address);
	// The one-element array lets this overload use the same array-taking RmiSend call as the
	// multi-host overload below.
	Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1];
	__remoteArray[0] = remote;
	return RmiSend(__remoteArray, rmiContext, __msg, RmiName_RequestRegisterInfo, (Nettention.Proud.RmiID) (2001));
}
/// <summary>
/// Multi-host variant: the remotes array is passed through as given, so every listed host gets the
/// identical payload built above.
/// </summary>
public bool RequestRegisterInfo(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int characterSeq, string characterName, string mac_address)
{
	Nettention.Proud.Message __msg = new Nettention.Proud.Message();
	__msg.SimplePacketMode = this.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID) (2001);
	__msg.Write(__id);
	Nettention.Proud.Marshaler.Write(__msg, characterSeq);
	Nettention.Proud.Marshaler.Write(__msg, characterName);
	Nettention.Proud.Marshaler.Write(__msg, mac_address);
	return RmiSend(remotes, rmiContext, __msg, RmiName_RequestRegisterInfo, (Nettention.Proud.RmiID) (2001));
}

/// <summary>
/// Takes no arguments beyond the target and context, so the message holds only ID 2002.
/// </summary>
public bool RequestUnregisterInfo(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
{
	Nettention.Proud.Message __msg = new Nettention.Proud.Message();
	__msg.SimplePacketMode = this.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID) (2002);
	__msg.Write(__id);
	Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1];
	__remoteArray[0] = remote;
	return RmiSend(__remoteArray, rmiContext, __msg, RmiName_RequestUnregisterInfo, (Nettention.Proud.RmiID) (2002));
}
/// <summary>
/// Same ID-only message as the single-host version, addressed to every host in remotes.
/// </summary>
public bool RequestUnregisterInfo(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
{
	Nettention.Proud.Message __msg = new Nettention.Proud.Message();
	__msg.SimplePacketMode = this.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID) (2002);
	__msg.Write(__id);
	return RmiSend(remotes, rmiContext, __msg, RmiName_RequestUnregisterInfo, (Nettention.Proud.RmiID) (2002));
}

/// <summary>
/// Like RequestUnregisterInfo, this carries no arguments; the message holds only ID 2003.
/// </summary>
public bool RequestJoinChannel(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
{
	Nettention.Proud.Message __msg = new Nettention.Proud.Message();
	__msg.SimplePacketMode = this.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID) (2003);
	__msg.Write(__id);
	Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1];
	__remoteArray[0] = remote;
	return RmiSend(__remoteArray, rmiContext, __msg, RmiName_RequestJoinChannel, (Nettention.Proud.RmiID) (2003));
}
public bool RequestJoinChannel(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
{
	Nettention.Proud.Message __msg = new Nettention.Proud.Message();
	__msg.SimplePacketMode = this.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID) (2003);
	__msg.Write(__id);
	return RmiSend(remotes, rmiContext, __msg, RmiName_RequestJoinChannel, (Nettention.Proud.RmiID) (2003));
}

/// <summary>
/// Carries no arguments; the message holds only ID 2004.
/// </summary>
public bool RequestLeaveChannel(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
{
	Nettention.Proud.Message __msg = new Nettention.Proud.Message();
	__msg.SimplePacketMode = this.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID) (2004);
	__msg.Write(__id);
	Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1];
	__remoteArray[0] = remote;
	return RmiSend(__remoteArray, rmiContext, __msg, RmiName_RequestLeaveChannel, (Nettention.Proud.RmiID) (2004));
}
public bool RequestLeaveChannel(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
{
	Nettention.Proud.Message __msg = new Nettention.Proud.Message();
	__msg.SimplePacketMode = this.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID) (2004);
	__msg.Write(__id);
	return RmiSend(remotes, rmiContext, __msg, RmiName_RequestLeaveChannel, (Nettention.Proud.RmiID) (2004));
}

/// <summary>
/// Example: channel 3 yields a message of ID 2005 followed by the int 3, sent to the one remote
/// host.
/// </summary>
public bool RequestChangeChannel(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int channel)
{
	Nettention.Proud.Message __msg = new Nettention.Proud.Message();
	__msg.SimplePacketMode = this.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID) (2005);
	__msg.Write(__id);
	Nettention.Proud.Marshaler.Write(__msg, channel);
	Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1];
	__remoteArray[0] = remote;
	return RmiSend(__remoteArray, rmiContext, __msg, RmiName_RequestChangeChannel, (Nettention.Proud.RmiID) (2005));
}
/// <summary>
/// Identical payload to the single-host overload; only the recipient list differs.
/// </summary>
public bool RequestChangeChannel(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int channel)
{
	Nettention.Proud.Message __msg = new Nettention.Proud.Message();
	__msg.SimplePacketMode = this.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID) (2005);
	__msg.Write(__id);
	Nettention.Proud.Marshaler.Write(__msg, channel);
	return RmiSend(remotes, rmiContext, __msg, RmiName_RequestChangeChannel, (Nettention.Proud.RmiID) (2005));
}

/// <summary>
/// toHostID travels inside the payload and is separate from remote, which only decides where the
/// message is sent. Field order after ID 2006 is toHostID, toName, fromName, message.
/// </summary>
public bool RequestSecret(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, Nettention.Proud.HostID toHostID, string toName, string fromName, string message)
{
	Nettention.Proud.Message __msg = new Nettention.Proud.Message();
	__msg.SimplePacketMode = this.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID) (2006);
	__msg.Write(__id);
	Nettention.Proud.Marshaler.Write(__msg, toHostID);
	Nettention.Proud.Marshaler.Write(__msg, toName);
	Nettention.Proud.Marshaler.Write(__msg, fromName);
	Nettention.Proud.Marshaler.Write(__msg, message);
	Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1];
	__remoteArray[0] = remote;
	return RmiSend(__remoteArray, rmiContext, __msg, RmiName_RequestSecret, (Nettention.Proud.RmiID) (2006));
}
/// <summary>
/// Builds the same four-field payload as above and sends it to every host in remotes.
/// </summary>
public bool RequestSecret(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, Nettention.Proud.HostID toHostID, string toName, string fromName, string message)
{
	Nettention.Proud.Message __msg = new Nettention.Proud.Message();
	__msg.SimplePacketMode = this.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID) (2006);
	__msg.Write(__id);
	Nettention.Proud.Marshaler.Write(__msg, toHostID);
	Nettention.Proud.Marshaler.Write(__msg, toName);
	Nettention.Proud.Marshaler.Write(__msg, fromName);
	Nettention.Proud.Marshaler.Write(__msg, message);
	return RmiSend(remotes, rmiContext, __msg, RmiName_RequestSecret, (Nettention.Proud.RmiID) (2006));
}

/// <summary>
/// Payload after ID 2007 is channel, charSeq, rodCode, all ints; swapping two of these writes would
/// still compile and send, but the reading side would then place the values in the wrong fields.
/// </summary>
public bool RequestFishingJoin(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int channel, int charSeq, int rodCode)
{
	Nettention.Proud.Message __msg = new Nettention.Proud.Message();
	__msg.SimplePacketMode = this.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID) (2007);
	__msg.Write(__id);
	Nettention.Proud.Marshaler.Write(__msg, channel);
	Nettention.Proud.Marshaler.Write(__msg, charSeq);
	Nettention.Proud.Marshaler.Write(__msg, rodCode);
	Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1];
	__remoteArray[0] = remote;
	return RmiSend(__remoteArray, rmiContext, __msg, RmiName_RequestFishingJoin, (Nettention.Proud.RmiID) (2007));
}
/// <summary>
/// Multi-host form of RequestFishingJoin with the same three-int payload.
/// </summary>
public bool RequestFishingJoin(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int channel, int charSeq, int rodCode)
{
	Nettention.Proud.Message __msg = new Nettention.Proud.Message();
	__msg.SimplePacketMode = this.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID) (2007);
	__msg.Write(__id);
	Nettention.Proud.Marshaler.Write(__msg, channel);
	Nettention.Proud.Marshaler.Write(__msg, charSeq);
	Nettention.Proud.Marshaler.Write(__msg, rodCode);
	return RmiSend(remotes, rmiContext, __msg, RmiName_RequestFishingJoin, (Nettention.Proud.RmiID) (2007));
}

/// <summary>
/// Payload after ID 2008 is channel then posIndex, both ints.
/// </summary>
public bool RequestFishingExit(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int channel, int posIndex)
{
	Nettention.Proud.Message __msg = new Nettention.Proud.Message();
	__msg.SimplePacketMode = this.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID) (2008);
	__msg.Write(__id);
	Nettention.Proud.Marshaler.Write(__msg, channel);
	Nettention.Proud.Marshaler.Write(__msg, posIndex);
	Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1];
	__remoteArray[0] = remote;
	return RmiSend(__remoteArray, rmiContext, __msg, RmiName_RequestFishingExit, (Nettention.Proud.RmiID) (2008));
}
/// <summary>
/// Multi-host form with the same channel and posIndex payload.
/// </summary>
public bool RequestFishingExit(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int channel, int posIndex)
{
	Nettention.Proud.Message __msg = new Nettention.Proud.Message();
	__msg.SimplePacketMode = this.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID) (2008);
	__msg.Write(__id);
	Nettention.Proud.Marshaler.Write(__msg, channel);
	Nettention.Proud.Marshaler.Write(__msg, posIndex);
	return RmiSend(remotes, rmiContext, __msg, RmiName_RequestFishingExit, (Nettention.Proud.RmiID) (2008));
}

/// <summary>
/// Payload is ID 2009 followed by the single int channel.
/// </summary>
public bool RequestAnglerList(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int channel)
{
	Nettention.Proud.Message __msg = new Nettention.Proud.Message();
	__msg.SimplePacketMode = this.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID) (2009);
	__msg.Write(__id);
	Nettention.Proud.Marshaler.Write(__msg, channel);
	Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1];
	__remoteArray[0] = remote;
	return RmiSend(__remoteArray, rmiContext, __msg, RmiName_RequestAnglerList, (Nettention.Proud.RmiID) (2009));
}
/// <summary>
/// Multi-host form with the same channel payload.
/// </summary>
public bool RequestAnglerList(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int channel)
{
	Nettention.Proud.Message __msg = new Nettention.Proud.Message();
	__msg.SimplePacketMode = this.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID) (2009);
	__msg.Write(__id);
	Nettention.Proud.Marshaler.Write(__msg, channel);
	return RmiSend(remotes, rmiContext, __msg, RmiName_RequestAnglerList, (Nettention.Proud.RmiID) (2009));
}

/// <summary>
/// Seven fields follow ID 2010: targetCharSeq first, then sendCharName, the only string, then
/// sendCharSeq, sendCharClassCode, sendCharNormalLevel, sendCharParagonLevel and stageCode. Any
/// change to this order has to be matched wherever the message is read.
/// </summary>
public bool RequestPartyFriendInvite(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int targetCharSeq, string sendCharName, int sendCharSeq, int sendCharClassCode, int sendCharNormalLevel, int sendCharParagonLevel, int stageCode)
{
	Nettention.Proud.Message __msg = new Nettention.Proud.Message();
	__msg.SimplePacketMode = this.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID) (2010);
	__msg.Write(__id);
	Nettention.Proud.Marshaler.Write(__msg, targetCharSeq);
	Nettention.Proud.Marshaler.Write(__msg, sendCharName);
	Nettention.Proud.Marshaler.Write(__msg, sendCharSeq);
	Nettention.Proud.Marshaler.Write(__msg, sendCharClassCode);
	Nettention.Proud.Marshaler.Write(__msg, sendCharNormalLevel);
	Nettention.Proud.Marshaler.Write(__msg, sendCharParagonLevel);
	Nettention.Proud.Marshaler.Write(__msg, stageCode);
	Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1];
	__remoteArray[0] = remote;
	return RmiSend(__remoteArray, rmiContext, __msg, RmiName_RequestPartyFriendInvite, (Nettention.Proud.RmiID) (2010));
}
/// <summary>
/// Multi-host form; writes the same seven fields in the same order as the overload above.
/// </summary>
public bool RequestPartyFriendInvite(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int targetCharSeq, string sendCharName, int sendCharSeq, int sendCharClassCode, int sendCharNormalLevel, int sendCharParagonLevel, int stageCode)
{
	Nettention.Proud.Message __msg = new Nettention.Proud.Message();
	__msg.SimplePacketMode = this.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID) (2010);
	__msg.Write(__id);
	Nettention.Proud.Marshaler.Write(__msg, targetCharSeq);
	Nettention.Proud.Marshaler.Write(__msg, sendCharName);
	Nettention.Proud.Marshaler.Write(__msg, sendCharSeq);
	Nettention.Proud.Marshaler.Write(__msg, sendCharClassCode);
	Nettention.Proud.Marshaler.Write(__msg, sendCharNormalLevel);
	Nettention.Proud.Marshaler.Write(__msg, sendCharParagonLevel);
	Nettention.Proud.Marshaler.Write(__msg, stageCode);
	return RmiSend(remotes, rmiContext, __msg, RmiName_RequestPartyFriendInvite, (Nettention.Proud.RmiID) (2010));
}

/// <summary>
/// Payload after ID 2011 is sendCharSeq, then targetCharSeq, then response; this puts the sender
/// before the target, the reverse of RequestPartyFriendInvite, where targetCharSeq is written
/// first.
/// </summary>
public bool RequestPartyFriendInviteResponse(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int sendCharSeq, int targetCharSeq, int response)
{
	Nettention.Proud.Message __msg = new Nettention.Proud.Message();
	__msg.SimplePacketMode = this.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID) (2011);
	__msg.Write(__id);
	Nettention.Proud.Marshaler.Write(__msg, sendCharSeq);
	Nettention.Proud.Marshaler.Write(__msg, targetCharSeq);
	Nettention.Proud.Marshaler.Write(__msg, response);
	Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1];
	__remoteArray[0] = remote;
	return RmiSend(__remoteArray, rmiContext, __msg, RmiName_RequestPartyFriendInviteResponse, (Nettention.Proud.RmiID) (2011));
}
/// <summary>
/// Multi-host form with the same sendCharSeq, targetCharSeq, response order.
/// </summary>
public bool RequestPartyFriendInviteResponse(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int sendCharSeq, int targetCharSeq, int response)
{
	Nettention.Proud.Message __msg = new Nettention.Proud.Message();
	__msg.SimplePacketMode = this.core.IsSimplePacketMode();
	Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID) (2011);
	__msg.Write(__id);
	Nettention.Proud.Marshaler.Write(__msg, sendCharSeq);
	Nettention.Proud.Marshaler.Write(__msg, targetCharSeq);
	Nettention.Proud.Marshaler.Write(__msg, response);
	return RmiSend(remotes, rmiContext, __msg, RmiName_RequestPartyFriendInviteResponse, (Nettention.Proud.RmiID) (2011));
}

		/// <summary>
		/// Returns the static array held by Common itself, not a copy, so writing into the returned
		/// array changes it for every Proxy instance.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList()
		{
			return Common.RmiIDList;
		}
	}
}
