/*
 * Packs client requests for the world chat service into messages and sends them to one host or to
 * several. Common gives each of the nine requests an ID from 2001 to 2009 and lists them for
 * GetRmiIDList. Every Proxy method follows the same path: it creates a message, copies the packet
 * mode from the core, writes the request's ID, writes the arguments in parameter order and passes
 * the message to RmiSend. Each request has a single-host overload, which wraps the host in a
 * one-element array, and an array overload, which sends the same bytes to every listed host.
 */
namespace HSWorldChatC2S
{
	internal class Common
	{
        /// <summary>
        /// The IDs run consecutively from 2001. A new request needs a number of its own that the
        /// receiver also dispatches on, and it must be added to RmiIDList.
        /// </summary>
        public const Nettention.Proud.RmiID RequestRegisterInfo  = (Nettention.Proud.RmiID)2001;
        public const Nettention.Proud.RmiID RequestMegaphone  = (Nettention.Proud.RmiID)2002;
        public const Nettention.Proud.RmiID RequestJackpot  = (Nettention.Proud.RmiID)2003;
        public const Nettention.Proud.RmiID RequestGetItem  = (Nettention.Proud.RmiID)2004;
        public const Nettention.Proud.RmiID RequestIntensify  = (Nettention.Proud.RmiID)2005;
        public const Nettention.Proud.RmiID RequestGMMessage  = (Nettention.Proud.RmiID)2006;
        public const Nettention.Proud.RmiID RequestJoinChannel  = (Nettention.Proud.RmiID)2007;
        public const Nettention.Proud.RmiID RequestLeaveChannel  = (Nettention.Proud.RmiID)2008;
        public const Nettention.Proud.RmiID RequestChangeChannel  = (Nettention.Proud.RmiID)2009;
		/// <summary>
		/// GetRmiIDList returns this array, which holds the nine IDs in declaration order. A
		/// constant left out of it is not reported by GetRmiIDList, even though its proxy method
		/// still writes that ID.
		/// </summary>
		public static Nettention.Proud.RmiID[] RmiIDList  = new Nettention.Proud.RmiID[] 
		{
            RequestRegisterInfo,
            RequestMegaphone,
            RequestJackpot,
            RequestGetItem,
            RequestIntensify,
            RequestGMMessage,
            RequestJoinChannel,
            RequestLeaveChannel,
            RequestChangeChannel,
		};
	}

    internal class Proxy : Nettention.Proud.RmiProxy
    {
        
        /// <summary>
        /// Each request has one of these names, which is passed to RmiSend together with its ID.
        /// </summary>
        private const string RmiName_RequestRegisterInfo = "RequestRegisterInfo";
		private const string RmiName_RequestMegaphone = "RequestMegaphone";
		private const string RmiName_RequestJackpot = "RequestJackpot";
		private const string RmiName_RequestGetItem = "RequestGetItem";
		private const string RmiName_RequestIntensify = "RequestIntensify";
		private const string RmiName_RequestGMMessage = "RequestGMMessage";
		private const string RmiName_RequestJoinChannel = "RequestJoinChannel";
		private const string RmiName_RequestLeaveChannel = "RequestLeaveChannel";
		private const string RmiName_RequestChangeChannel = "RequestChangeChannel";
		private const string RmiName_First = RmiName_RequestRegisterInfo;

		/// <summary>
		/// Only the mac_address string follows the ID, so the receiver reads one string and nothing
		/// else.
		/// </summary>
		public bool RequestRegisterInfo(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , string mac_address) 
		{

			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			// The packet mode is read from the core for each message, so every request built
			// afterwards follows the current mode.
			__msg.SimplePacketMode =core.IsSimplePacketMode();
		
			Nettention.Proud.RmiID __rmiID = Common.RequestRegisterInfo ;
			// The ID must come before any argument, because the receiver needs it to know which
			// fields follow.
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,mac_address);

			// This is the single-host path. The one-element array lets both overloads share
			// RmiSend, and RmiSend's result is returned unchanged.
			Nettention.Proud.HostID[] __remoteArr = { remote } ;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_RequestRegisterInfo, Common.RequestRegisterInfo); 
		}

		/// <summary>
		/// This overload sends the same mac_address payload to every host in remotes.
		/// </summary>
		public bool RequestRegisterInfo(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , string mac_address) 
		{

			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode =core.IsSimplePacketMode();
		
			Nettention.Proud.RmiID __rmiID = Common.RequestRegisterInfo ;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,mac_address);

			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestRegisterInfo, Common.RequestRegisterInfo); 
		}

		/// <summary>
		/// After the ID, the payload is channel as an Int32, then name and msg as strings, in that
		/// order.
		/// </summary>
		public bool RequestMegaphone(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , System.Int32 channel , string name , string msg) 
		{

			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode =core.IsSimplePacketMode();
		
			Nettention.Proud.RmiID __rmiID = Common.RequestMegaphone ;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,channel);
			Nettention.Proud.Marshaler.Write(__msg,name);
			Nettention.Proud.Marshaler.Write(__msg,msg);

			Nettention.Proud.HostID[] __remoteArr = { remote } ;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_RequestMegaphone, Common.RequestMegaphone); 
		}

		/// <summary>
		/// This overload sends the same channel, name and msg payload to each host in remotes
		/// through one RmiSend call.
		/// </summary>
		public bool RequestMegaphone(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , System.Int32 channel , string name , string msg) 
		{

			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode =core.IsSimplePacketMode();
		
			Nettention.Proud.RmiID __rmiID = Common.RequestMegaphone ;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,channel);
			Nettention.Proud.Marshaler.Write(__msg,name);
			Nettention.Proud.Marshaler.Write(__msg,msg);

			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestMegaphone, Common.RequestMegaphone); 
		}

		/// <summary>
		/// The payload is channel, name, place, count and type. An Int32 comes first, then two
		/// strings, then two more Int32 values, so the reader must match the types as well as the
		/// order.
		/// </summary>
		public bool RequestJackpot(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , System.Int32 channel , string name , string place , System.Int32 count , System.Int32 type) 
		{

			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode =core.IsSimplePacketMode();
		
			Nettention.Proud.RmiID __rmiID = Common.RequestJackpot ;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,channel);
			Nettention.Proud.Marshaler.Write(__msg,name);
			Nettention.Proud.Marshaler.Write(__msg,place);
			Nettention.Proud.Marshaler.Write(__msg,count);
			Nettention.Proud.Marshaler.Write(__msg,type);

			Nettention.Proud.HostID[] __remoteArr = { remote } ;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_RequestJackpot, Common.RequestJackpot); 
		}

		/// <summary>
		/// This overload writes the same five fields in the same order and sends them to each host
		/// in remotes.
		/// </summary>
		public bool RequestJackpot(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , System.Int32 channel , string name , string place , System.Int32 count , System.Int32 type) 
		{

			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode =core.IsSimplePacketMode();
		
			Nettention.Proud.RmiID __rmiID = Common.RequestJackpot ;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,channel);
			Nettention.Proud.Marshaler.Write(__msg,name);
			Nettention.Proud.Marshaler.Write(__msg,place);
			Nettention.Proud.Marshaler.Write(__msg,count);
			Nettention.Proud.Marshaler.Write(__msg,type);

			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestJackpot, Common.RequestJackpot); 
		}

		/// <summary>
		/// The payload is channel, then name, itemData and place as three strings. Because all
		/// three are strings, reading them in a different order would not fail and would quietly
		/// swap their values.
		/// </summary>
		public bool RequestGetItem(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , System.Int32 channel , string name , string itemData , string place) 
		{

			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode =core.IsSimplePacketMode();
		
			Nettention.Proud.RmiID __rmiID = Common.RequestGetItem ;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,channel);
			Nettention.Proud.Marshaler.Write(__msg,name);
			Nettention.Proud.Marshaler.Write(__msg,itemData);
			Nettention.Proud.Marshaler.Write(__msg,place);

			Nettention.Proud.HostID[] __remoteArr = { remote } ;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_RequestGetItem, Common.RequestGetItem); 
		}

		/// <summary>
		/// This overload writes the same four fields and sends one message to every listed host.
		/// </summary>
		public bool RequestGetItem(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , System.Int32 channel , string name , string itemData , string place) 
		{

			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode =core.IsSimplePacketMode();
		
			Nettention.Proud.RmiID __rmiID = Common.RequestGetItem ;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,channel);
			Nettention.Proud.Marshaler.Write(__msg,name);
			Nettention.Proud.Marshaler.Write(__msg,itemData);
			Nettention.Proud.Marshaler.Write(__msg,place);

			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestGetItem, Common.RequestGetItem); 
		}

		/// <summary>
		/// The layout is RequestGetItem without place: channel, then name and itemData.
		/// </summary>
		public bool RequestIntensify(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , System.Int32 channel , string name , string itemData) 
		{

			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode =core.IsSimplePacketMode();
		
			Nettention.Proud.RmiID __rmiID = Common.RequestIntensify ;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,channel);
			Nettention.Proud.Marshaler.Write(__msg,name);
			Nettention.Proud.Marshaler.Write(__msg,itemData);

			Nettention.Proud.HostID[] __remoteArr = { remote } ;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_RequestIntensify, Common.RequestIntensify); 
		}

		/// <summary>
		/// This overload sends the same three fields to each host in remotes.
		/// </summary>
		public bool RequestIntensify(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , System.Int32 channel , string name , string itemData) 
		{

			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode =core.IsSimplePacketMode();
		
			Nettention.Proud.RmiID __rmiID = Common.RequestIntensify ;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,channel);
			Nettention.Proud.Marshaler.Write(__msg,name);
			Nettention.Proud.Marshaler.Write(__msg,itemData);

			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestIntensify, Common.RequestIntensify); 
		}

		/// <summary>
		/// A single string, msg, follows the ID.
		/// </summary>
		public bool RequestGMMessage(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , string msg) 
		{

			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode =core.IsSimplePacketMode();
		
			Nettention.Proud.RmiID __rmiID = Common.RequestGMMessage ;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,msg);

			Nettention.Proud.HostID[] __remoteArr = { remote } ;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_RequestGMMessage, Common.RequestGMMessage); 
		}

		/// <summary>
		/// This overload sends the same one-string payload to every host in remotes.
		/// </summary>
		public bool RequestGMMessage(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , string msg) 
		{

			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode =core.IsSimplePacketMode();
		
			Nettention.Proud.RmiID __rmiID = Common.RequestGMMessage ;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,msg);

			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestGMMessage, Common.RequestGMMessage); 
		}

		/// <summary>
		/// One Int32, channelFromChannelServer, is written after the ID.
		/// </summary>
		public bool RequestJoinChannel(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , System.Int32 channelFromChannelServer) 
		{

			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode =core.IsSimplePacketMode();
		
			Nettention.Proud.RmiID __rmiID = Common.RequestJoinChannel ;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,channelFromChannelServer);

			Nettention.Proud.HostID[] __remoteArr = { remote } ;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_RequestJoinChannel, Common.RequestJoinChannel); 
		}

		/// <summary>
		/// This overload sends the same single Int32 to each host in remotes.
		/// </summary>
		public bool RequestJoinChannel(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , System.Int32 channelFromChannelServer) 
		{

			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode =core.IsSimplePacketMode();
		
			Nettention.Proud.RmiID __rmiID = Common.RequestJoinChannel ;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,channelFromChannelServer);

			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestJoinChannel, Common.RequestJoinChannel); 
		}

		/// <summary>
		/// This request has no arguments. The message is just the ID, so the ID alone tells the
		/// receiver what was requested.
		/// </summary>
		public bool RequestLeaveChannel(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext ) 
		{

			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode =core.IsSimplePacketMode();
		
			Nettention.Proud.RmiID __rmiID = Common.RequestLeaveChannel ;
			// Nothing follows the ID, so the message is complete as soon as the ID is written.
			__msg.Write(__rmiID);

			Nettention.Proud.HostID[] __remoteArr = { remote } ;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_RequestLeaveChannel, Common.RequestLeaveChannel); 
		}

		/// <summary>
		/// This overload sends the ID-only message to every host in remotes.
		/// </summary>
		public bool RequestLeaveChannel(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext ) 
		{

			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode =core.IsSimplePacketMode();
		
			Nettention.Proud.RmiID __rmiID = Common.RequestLeaveChannel ;
			__msg.Write(__rmiID);

			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestLeaveChannel, Common.RequestLeaveChannel); 
		}

		/// <summary>
		/// One Int32, channelFromChatServer, is written after the ID. The layout matches
		/// RequestJoinChannel, so only the ID tells the two requests apart.
		/// </summary>
		public bool RequestChangeChannel(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , System.Int32 channelFromChatServer) 
		{

			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode =core.IsSimplePacketMode();
		
			Nettention.Proud.RmiID __rmiID = Common.RequestChangeChannel ;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,channelFromChatServer);

			Nettention.Proud.HostID[] __remoteArr = { remote } ;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_RequestChangeChannel, Common.RequestChangeChannel); 
		}

		/// <summary>
		/// This overload sends the same single Int32 to each host in remotes through one RmiSend
		/// call.
		/// </summary>
		public bool RequestChangeChannel(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , System.Int32 channelFromChatServer) 
		{

			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode =core.IsSimplePacketMode();
		
			Nettention.Proud.RmiID __rmiID = Common.RequestChangeChannel ;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,channelFromChatServer);

			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestChangeChannel, Common.RequestChangeChannel); 
		}

		
		/// <summary>
		/// Returns Common.RmiIDList, which holds the nine request IDs declared in Common.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList()
		{
			return Common.RmiIDList;
		}		
    
    }
}
