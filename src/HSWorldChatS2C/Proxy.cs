/*
 * Packs server-to-client chat notifications into ProudNet messages and sends them through the
 * inherited RmiSend. Each notification has two overloads: one takes a single HostID and the other
 * takes an array of HostIDs. The single-host form wraps its target in a one-element array, so both
 * forms reach the same send call. Every message starts with that notification's RmiID from Common,
 * followed by the arguments in parameter order, and the receiving side must read the fields in
 * exactly that order. The RmiName constants give the name passed with each ID, and GetRmiIDList
 * exposes the IDs this proxy sends.
 */
using Nettention.Proud;
namespace HSWorldChatS2C
{
	/// <summary>
	/// Every method reads the inherited core field for packet mode and calls the inherited RmiSend,
	/// so both must be ready before any Notify method is called.
	/// </summary>
	internal class Proxy : RmiProxy
	{
		// send only 함수들을 쉽게 호출할 수 있는 함수
		public bool NotifyRegisterInfoComplete(HostID remote,RmiContext rmiContext,string serverVersion,int errType)
		{
			// Each call builds its own Message, so two sends never share a buffer.
			Message __msg = new Message();
			// Packet mode is copied from core before the first Write, so every field written below
			// follows the host's current setting.
			__msg.SimplePacketMode=core.IsSimplePacketMode();
			// The ID is written before any argument because the receiver dispatches on it first
			// and only then reads the payload.
			RmiID __variableName1 = Common.NotifyRegisterInfoComplete;
			__msg.Write(__variableName1);
			// The payload is serverVersion first and then errType. Swapping these two writes would
			// make the receiver read the string where it expects the int.
			Marshaler.Write(__msg, serverVersion);
			Marshaler.Write(__msg, errType);
			// The one remote becomes a one-element array, and the result is whatever RmiSend
			// returns, with no extra handling here.
			return RmiSend(new HostID[1]{remote},rmiContext,__msg,RmiName_NotifyRegisterInfoComplete,Common.NotifyRegisterInfoComplete);
		}
		
		// send only 함수들을 쉽게 호출할 수 있는 함수
		public bool NotifyRegisterInfoComplete(HostID[] remotes,RmiContext rmiContext,string serverVersion,int errType)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode=core.IsSimplePacketMode();
			RmiID __variableName1 = Common.NotifyRegisterInfoComplete;
			__msg.Write(__variableName1);
			Marshaler.Write(__msg, serverVersion);
			Marshaler.Write(__msg, errType);
			// The same message object goes to every HostID in remotes in one RmiSend call instead
			// of one call per target.
			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyRegisterInfoComplete,Common.NotifyRegisterInfoComplete);
		}
		
		// send only 함수들을 쉽게 호출할 수 있는 함수
		public bool NotifyMegaphone(HostID remote,RmiContext rmiContext,System.Collections.Generic.List<string> names,System.Collections.Generic.List<string> msgs)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode=core.IsSimplePacketMode();
			RmiID __variableName1 = Common.NotifyMegaphone;
			__msg.Write(__variableName1);
			// List arguments go through the Proud.Marshaler overloads, while scalar and string
			// arguments use Marshaler. Each list is written whole, and nothing here compares the
			// lengths of names and msgs.
			Proud.Marshaler.Write(__msg, names);
			Proud.Marshaler.Write(__msg, msgs);
			return RmiSend(new HostID[1]{remote},rmiContext,__msg,RmiName_NotifyMegaphone,Common.NotifyMegaphone);
		}
		
		// send only 함수들을 쉽게 호출할 수 있는 함수
		public bool NotifyMegaphone(HostID[] remotes,RmiContext rmiContext,System.Collections.Generic.List<string> names,System.Collections.Generic.List<string> msgs)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode=core.IsSimplePacketMode();
			RmiID __variableName1 = Common.NotifyMegaphone;
			__msg.Write(__variableName1);
			Proud.Marshaler.Write(__msg, names);
			Proud.Marshaler.Write(__msg, msgs);
			// This matches the single-remote NotifyMegaphone field for field, so both overloads
			// produce the same payload layout.
			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyMegaphone,Common.NotifyMegaphone);
		}
		
		// send only 함수들을 쉽게 호출할 수 있는 함수
		public bool NotifyJackpot(HostID remote,RmiContext rmiContext,System.Collections.Generic.List<string> names,System.Collections.Generic.List<string> places,System.Collections.Generic.List<int> counts,System.Collections.Generic.List<int> types)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode=core.IsSimplePacketMode();
			RmiID __variableName1 = Common.NotifyJackpot;
			__msg.Write(__variableName1);
			// The field order is names, places, counts, types. A receiver reading two string lists
			// followed by two int lists depends on exactly this sequence.
			Proud.Marshaler.Write(__msg, names);
			Proud.Marshaler.Write(__msg, places);
			Proud.Marshaler.Write(__msg, counts);
			Proud.Marshaler.Write(__msg, types);
			return RmiSend(new HostID[1]{remote},rmiContext,__msg,RmiName_NotifyJackpot,Common.NotifyJackpot);
		}
		
		// send only 함수들을 쉽게 호출할 수 있는 함수
		public bool NotifyJackpot(HostID[] remotes,RmiContext rmiContext,System.Collections.Generic.List<string> names,System.Collections.Generic.List<string> places,System.Collections.Generic.List<int> counts,System.Collections.Generic.List<int> types)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode=core.IsSimplePacketMode();
			RmiID __variableName1 = Common.NotifyJackpot;
			__msg.Write(__variableName1);
			Proud.Marshaler.Write(__msg, names);
			Proud.Marshaler.Write(__msg, places);
			Proud.Marshaler.Write(__msg, counts);
			Proud.Marshaler.Write(__msg, types);
			// Only the target set differs from the single-remote overload above, and the same
			// RmiID and name are passed.
			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyJackpot,Common.NotifyJackpot);
		}
		
		// send only 함수들을 쉽게 호출할 수 있는 함수
		public bool NotifyGetItem(HostID remote,RmiContext rmiContext,System.Collections.Generic.List<string> names,System.Collections.Generic.List<string> itemDatas,System.Collections.Generic.List<string> places)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode=core.IsSimplePacketMode();
			RmiID __variableName1 = Common.NotifyGetItem;
			__msg.Write(__variableName1);
			// The field order is names, itemDatas, places. Unlike NotifyJackpot, places comes last
			// here, so a reader cannot share parsing code between the two.
			Proud.Marshaler.Write(__msg, names);
			Proud.Marshaler.Write(__msg, itemDatas);
			Proud.Marshaler.Write(__msg, places);
			return RmiSend(new HostID[1]{remote},rmiContext,__msg,RmiName_NotifyGetItem,Common.NotifyGetItem);
		}
		
		// send only 함수들을 쉽게 호출할 수 있는 함수
		public bool NotifyGetItem(HostID[] remotes,RmiContext rmiContext,System.Collections.Generic.List<string> names,System.Collections.Generic.List<string> itemDatas,System.Collections.Generic.List<string> places)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode=core.IsSimplePacketMode();
			RmiID __variableName1 = Common.NotifyGetItem;
			__msg.Write(__variableName1);
			Proud.Marshaler.Write(__msg, names);
			Proud.Marshaler.Write(__msg, itemDatas);
			Proud.Marshaler.Write(__msg, places);
			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyGetItem,Common.NotifyGetItem);
		}
		
		// send only 함수들을 쉽게 호출할 수 있는 함수
		public bool NotifyIntensify(HostID remote,RmiContext rmiContext,System.Collections.Generic.List<string> names,System.Collections.Generic.List<string> itemDatas)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode=core.IsSimplePacketMode();
			RmiID __variableName1 = Common.NotifyIntensify;
			__msg.Write(__variableName1);
			Proud.Marshaler.Write(__msg, names);
			// Only two string lists follow the ID, with names before itemDatas.
			Proud.Marshaler.Write(__msg, itemDatas);
			return RmiSend(new HostID[1]{remote},rmiContext,__msg,RmiName_NotifyIntensify,Common.NotifyIntensify);
		}
		
		// send only 함수들을 쉽게 호출할 수 있는 함수
		public bool NotifyIntensify(HostID[] remotes,RmiContext rmiContext,System.Collections.Generic.List<string> names,System.Collections.Generic.List<string> itemDatas)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode=core.IsSimplePacketMode();
			RmiID __variableName1 = Common.NotifyIntensify;
			__msg.Write(__variableName1);
			Proud.Marshaler.Write(__msg, names);
			Proud.Marshaler.Write(__msg, itemDatas);
			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyIntensify,Common.NotifyIntensify);
		}
		
		// send only 함수들을 쉽게 호출할 수 있는 함수
		public bool NotifyGMMessage(HostID remote,RmiContext rmiContext,string msg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode=core.IsSimplePacketMode();
			RmiID __variableName1 = Common.NotifyGMMessage;
			__msg.Write(__variableName1);
			// The whole payload after the ID is this one string.
			Marshaler.Write(__msg, msg);
			return RmiSend(new HostID[1]{remote},rmiContext,__msg,RmiName_NotifyGMMessage,Common.NotifyGMMessage);
		}
		
		// send only 함수들을 쉽게 호출할 수 있는 함수
		public bool NotifyGMMessage(HostID[] remotes,RmiContext rmiContext,string msg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode=core.IsSimplePacketMode();
			RmiID __variableName1 = Common.NotifyGMMessage;
			__msg.Write(__variableName1);
			// Sends the same single-string payload to every HostID in remotes.
			Marshaler.Write(__msg, msg);
			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyGMMessage,Common.NotifyGMMessage);
		}
		
		// send only 함수들을 쉽게 호출할 수 있는 함수
		public bool NotifyJoinChannel(HostID remote,RmiContext rmiContext,int channelFromChatServer,HostID groupID,int error)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode=core.IsSimplePacketMode();
			RmiID __variableName1 = Common.NotifyJoinChannel;
			__msg.Write(__variableName1);
			// The fields are an int channel, then groupID written as a HostID value, then the int
			// error.
			Marshaler.Write(__msg, channelFromChatServer);
			Marshaler.Write(__msg, groupID);
			Marshaler.Write(__msg, error);
			return RmiSend(new HostID[1]{remote},rmiContext,__msg,RmiName_NotifyJoinChannel,Common.NotifyJoinChannel);
		}
		
		// send only 함수들을 쉽게 호출할 수 있는 함수
		public bool NotifyJoinChannel(HostID[] remotes,RmiContext rmiContext,int channelFromChatServer,HostID groupID,int error)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode=core.IsSimplePacketMode();
			RmiID __variableName1 = Common.NotifyJoinChannel;
			__msg.Write(__variableName1);
			Marshaler.Write(__msg, channelFromChatServer);
			// Keeps the channel, groupID, error order of the single-remote NotifyJoinChannel so
			// one reader handles both.
			Marshaler.Write(__msg, groupID);
			Marshaler.Write(__msg, error);
			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyJoinChannel,Common.NotifyJoinChannel);
		}
		
		// send only 함수들을 쉽게 호출할 수 있는 함수
		public bool NotifyChangeChannel(HostID remote,RmiContext rmiContext,System.Collections.Generic.List<int> channelsFromChannelServer,HostID groupID,int error)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode=core.IsSimplePacketMode();
			RmiID __variableName1 = Common.NotifyChangeChannel;
			__msg.Write(__variableName1);
			// The fields are a list of channels, then groupID, then error. The tail matches
			// NotifyJoinChannel, but the head is a list instead of a single int.
			Proud.Marshaler.Write(__msg, channelsFromChannelServer);
			Marshaler.Write(__msg, groupID);
			Marshaler.Write(__msg, error);
			return RmiSend(new HostID[1]{remote},rmiContext,__msg,RmiName_NotifyChangeChannel,Common.NotifyChangeChannel);
		}
		
		// send only 함수들을 쉽게 호출할 수 있는 함수
		public bool NotifyChangeChannel(HostID[] remotes,RmiContext rmiContext,System.Collections.Generic.List<int> channelsFromChannelServer,HostID groupID,int error)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode=core.IsSimplePacketMode();
			RmiID __variableName1 = Common.NotifyChangeChannel;
			__msg.Write(__variableName1);
			Proud.Marshaler.Write(__msg, channelsFromChannelServer);
			Marshaler.Write(__msg, groupID);
			Marshaler.Write(__msg, error);
			// Uses the NotifyChangeChannel ID and name, like the single-remote overload above.
			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyChangeChannel,Common.NotifyChangeChannel);
		}
		
		// 자기 자신의 packet struct index를 반환한다.
		public override RmiID[] GetRmiIDList()
		{
			// Returns the Common.RmiIDList array reference itself, so a caller that changes its
			// elements changes the shared array.
			return Common.RmiIDList;
		}
		
		/// <summary>
		/// The name strings are passed to RmiSend next to the matching Common ID. Each method pairs
		/// them explicitly, so a new notification needs both a constant here and an ID in Common.
		/// </summary>
		private const string RmiName_NotifyRegisterInfoComplete = "NotifyRegisterInfoComplete";
		private const string RmiName_NotifyMegaphone = "NotifyMegaphone";
		private const string RmiName_NotifyJackpot = "NotifyJackpot";
		private const string RmiName_NotifyGetItem = "NotifyGetItem";
		private const string RmiName_NotifyIntensify = "NotifyIntensify";
		private const string RmiName_NotifyGMMessage = "NotifyGMMessage";
		private const string RmiName_NotifyJoinChannel = "NotifyJoinChannel";
		private const string RmiName_NotifyChangeChannel = "NotifyChangeChannel";
		/// <summary>
		/// Holds the same text as RmiName_NotifyRegisterInfoComplete, the first notification
		/// declared in this class.
		/// </summary>
		private const string RmiName_First = "NotifyRegisterInfoComplete";	// 첫번째 stub 함수의 이름
	} // end of class
} // end of namespace
