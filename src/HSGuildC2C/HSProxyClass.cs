namespace HSGuildC2C
{
	/// <summary>
	/// RMI identifiers for guild messages sent from one client to another. Each value is written as
	/// the first field of a message and selects the handler case in Stub.ProcessReceivedMessage.
	/// </summary>
	internal class Common
	{
		// the proxy and stub class each provides the member variable containing RMI ID list.
		public const Nettention.Proud.RmiID GuildChat = (Nettention.Proud.RmiID)4001; // guild chat message
		public const Nettention.Proud.RmiID GuildDeny = (Nettention.Proud.RmiID)4002; // See Also RmiName_xxxx variables. the identifier names for logging.

		/// <summary>
		/// Both the proxy and the stub return this array from GetRmiIDList, so an ID declared above
		/// but left out of this list is not reported as belonging to this set.
		/// </summary>
		public static Nettention.Proud.RmiID[] RmiIDList = 
		{
			GuildChat, GuildDeny
		};	// end of RMI ID list
	} // end of Common

	/// <summary>
	/// Proxy class of HSGuildC2C. If you need to call remote methods on host(s), use this class. A proxy object presents in behalf of a remote host.
	/// </summary>
	internal class Proxy : Nettention.Proud.RmiProxy
	{
		// the proxy and stub class each provides the member variable containing RMI name.
		private const string RmiName_GuildChat = "GuildChat";
		private const string RmiName_GuildDeny = "GuildDeny";
		private const string RmiName_First = "GuildChat";

		/// <summary>
		/// If remote = Host HSGuildC2C, then
		/// void GuildChat(int msgType, int grade, string name, string msg)
		/// If remote = Peer HSGuildC2C, then
		/// bool GuildChat(HostID remote, RmiContext rmiContext, int msgType, int grade, string name, string msg)
		/// </summary>
		/// <returns>true on remote(s) where this method is successfully called, false on remote(s) where this method is not implemented or call failed</returns>
		public bool GuildChat(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext , int msgType , int grade , string name , string msg)
		{
			// The fields are written in the order the stub reads them: ID, msgType, grade, name,
			// msg. The wire carries no field names, so reordering, adding or removing a write
			// without the same change to the stub's reads misaligns every later field.
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			// The packet mode is taken from the core this proxy is attached to, so the message is
			// built the same way as the rest of that connection's traffic.
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __id = Common.GuildChat;
			// The ID goes in before any argument because the receiving stub reads it first to pick
			// the case that decodes the rest.
			__msg.Write(__id);
			Nettention.Proud.Marshaler.Write(__msg, msgType);
			Nettention.Proud.Marshaler.Write(__msg, grade);
			Nettention.Proud.Marshaler.Write(__msg, name);
			Nettention.Proud.Marshaler.Write(__msg, msg);
			// A single target is wrapped in a one-element array so both overloads share one
			// RmiSend path; the result is the same as calling the array overload with one host.
			Nettention.Proud.HostID[] __remoteArr = new Nettention.Proud.HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GuildChat, Common.GuildChat);
		}
		/// <summary>
		/// If remote = Host HSGuildC2C, then
		/// void GuildChat(int msgType, int grade, string name, string msg)
		/// If remote = Peer HSGuildC2C, then
		/// bool GuildChat(HostID remote, RmiContext rmiContext, int msgType, int grade, string name, string msg)
		/// See Also: RmiContext
		/// </summary>
		/// <returns>true on remote(s) where this method is successfully called, false on remote(s) where this method is not implemented or call failed</returns>
		public bool GuildChat(Nettention.Proud.HostID[] remotes ,Nettention.Proud.RmiContext rmiContext , int msgType , int grade , string name , string msg)
		{
			// Same layout as the single-host overload. Keep the two write sequences identical, or
			// a receiver would decode the same call differently depending on which overload sent
			// it.
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __id = Common.GuildChat;
			__msg.Write(__id);
			Nettention.Proud.Marshaler.Write(__msg, msgType);
			Nettention.Proud.Marshaler.Write(__msg, grade);
			Nettention.Proud.Marshaler.Write(__msg, name);
			Nettention.Proud.Marshaler.Write(__msg, msg);
			return RmiSend(remotes, rmiContext, __msg, RmiName_GuildChat, Common.GuildChat);
		}

		/// <summary>
		/// If remote = Host HSGuildC2C, then
		/// void GuildDeny(int userSeq)
		/// If remote = Peer HSGuildC2C, then
		/// bool GuildDeny(HostID remote, RmiContext rmiContext, int userSeq)
		/// </summary>
		/// <returns>true on remote(s) where this method is successfully called, false on remote(s) where this method is not implemented or call failed</returns>
		public bool GuildDeny(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext , int userSeq)
		{
			// The only payload is one int, userSeq, written right after the ID; the stub reads
			// exactly this one field.
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __id = Common.GuildDeny;
			__msg.Write(__id);
			Nettention.Proud.Marshaler.Write(__msg, userSeq);
			Nettention.Proud.HostID[] __remoteArr = new Nettention.Proud.HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GuildDeny, Common.GuildDeny);
		}
		/// <summary>
		/// If remote = Host HSGuildC2C, then
		/// void GuildDeny(int userSeq)
		/// If remote = Peer HSGuildC2C, then
		/// bool GuildDeny(HostID remote, RmiContext rmiContext, int userSeq)
		/// See Also: RmiContext
		/// </summary>
		/// <returns>true on remote(s) where this method is successfully called, false on remote(s) where this method is not implemented or call failed</returns>
		public bool GuildDeny(Nettention.Proud.HostID[] remotes ,Nettention.Proud.RmiContext rmiContext , int userSeq)
		{
			// Same layout as the single-host GuildDeny overload; the two must stay in step.
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __id = Common.GuildDeny;
			__msg.Write(__id);
			Nettention.Proud.Marshaler.Write(__msg, userSeq);
			return RmiSend(remotes, rmiContext, __msg, RmiName_GuildDeny, Common.GuildDeny);
		}

		/// <summary>
		/// Reports which IDs this proxy sends; it is the shared Common list, so proxy and stub
		/// always agree on the set.
		/// </summary>
		override public Nettention.Proud.RmiID[] GetRmiIDList() 
		{ 
			return Common.RmiIDList; 
		}
	}
	/// <summary>
	/// Stub class of HSGuildC2C. If you implement remote-callable methods by overriding, use this class.
	/// </summary>
	internal class Stub : Nettention.Proud.RmiStub
	{
		// the proxy and stub class each provides the member variable containing RMI name.
		private const string RmiName_GuildChat = "GuildChat";
		private const string RmiName_GuildDeny = "GuildDeny";
		private const string RmiName_First = "GuildChat";

		/// <summary>
		/// If remote = Host HSGuildC2C, then
		/// void GuildChat(int msgType, int grade, string name, string msg)
		/// {}
		/// If remote = Peer HSGuildC2C, then
		/// bool GuildChat(HostID remote, RmiContext rmiContext, int msgType, int grade, string name, string msg)
		/// {}
		/// </summary>
		public delegate bool GuildChatDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext ,int msgType , int grade , string name , string msg);
		/// <summary>
		/// Handler field that starts as a stub returning false. Until it is replaced, every
		/// incoming GuildChat logs a not-implemented warning, because the dispatcher treats false
		/// as "not handled".
		/// </summary>
		public GuildChatDelegate GuildChat = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext  ,int msgType , int grade , string name , string msg){
			return false;
		};
		public delegate bool GuildDenyDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext ,int userSeq);
		/// <summary>
		/// Default handler for GuildDeny, also returning false until it is assigned, with the same
		/// warning on each incoming call.
		/// </summary>
		public GuildDenyDelegate GuildDeny = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext  ,int userSeq){
			return false;
		};



		/// <summary>
		/// No-op defaults keep the profiling hooks from being null. They are only called when
		/// enableStubProfiling is set, so assigning them alone records nothing.
		/// </summary>
		public Nettention.Proud.RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = delegate (Nettention.Proud.AfterRmiSummary summary) { };
		public Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate (Nettention.Proud.BeforeRmiSummary summary) { };
		
		/// <summary>
		/// Decodes one received message and calls the matching handler. It returns true only when
		/// the ID belongs to this stub. Otherwise it returns false and puts the read position back
		/// where it started.
		/// </summary>
		override public bool  ProcessReceivedMessage(Nettention.Proud.ReceivedMessage pa, object hostTag )
		{
			Nettention.Proud.HostID remote = pa.RemoteHostID;
			// A message with no known sender still gets dispatched; it only adds a warning.
			if (remote == Nettention.Proud.HostID.HostID_None)
				ShowUnknownHostIDWarning(remote);
		
			Nettention.Proud.Message msg = pa.ReadOnlyMessage;
			// The position right after the packet header is saved so every exit that does not
			// handle the message can rewind to it. That leaves the message unread for whatever
			// examines it next.
			int packetHeaderEnd = msg.ReadOffset;
			Nettention.Proud.RmiID rmiID = Nettention.Proud.RmiID.RmiID_None;
			bool retRmiIDRead = msg.Read(out rmiID);
			// A message too short to hold an ID is not handled; the read offset is rewound before
			// returning false.
			if(retRmiIDRead==false)
			{
				msg.ReadOffset = packetHeaderEnd;
				return false;
			}
			switch (rmiID)
			{
			case Common.GuildChat:
				{
					// synchronize this local variable.
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					// The context copies the transport details of this message (sender, relay
					// flag, encryption and compression) so a handler can see how it arrived.
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					int msgType;
					// The reads follow the proxy's write order exactly: msgType, grade, name, then
					// msg. The local is named msg_ because msg already holds the message buffer.
					Nettention.Proud.Marshaler.Read(msg, out msgType);
					int grade;
					Nettention.Proud.Marshaler.Read(msg, out grade);
					string name;
					Nettention.Proud.Marshaler.Read(msg, out name);
					string msg_;
					Nettention.Proud.Marshaler.Read(msg, out msg_);
					// Called after all fields are read, with the RMI name, so the core can check
					// the message against what this case consumed.
					core.PostCheckReadMessage(msg, RmiName_GuildChat);

					if (enableNotifyCallFromStub)
					{
						// The log text is each argument followed by a comma, so for msgType 1,
						// grade 3 it starts "1,3,". The trailing comma after the last field is
						// expected.
						string strToLog_= string.Empty;
						strToLog_ = strToLog_ + msgType.ToString() + ",";
						strToLog_ = strToLog_ + grade.ToString() + ",";
						strToLog_ = strToLog_ + name.ToString() + ",";
						strToLog_ = strToLog_ + msg_.ToString() + ",";
						NotifyCallFromStub(Common.GuildChat, RmiName_GuildChat, strToLog_);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary __s = new Nettention.Proud.BeforeRmiSummary();
						__s.rmiID = Common.GuildChat;
						__s.rmiName = RmiName_GuildChat;
						__s.hostID = remote;
						__s.hostTag = hostTag;
						BeforeRmiInvocation(__s);
					}
					// The start time is taken before the handler runs, so elapsedTime in the
					// after-summary is the handler's own duration in milliseconds.
					long __elapsedTimeMs = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = GuildChat(remote,__rmiContext, msgType, grade, name, msg_);
					// A false return is reported as a missing implementation, but the case still
					// returns true: the message counts as consumed either way.
					if ( __ret == false )
					{
						core.ShowNotImplementedRmiWarning(RmiName_GuildChat);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary __s = new Nettention.Proud.AfterRmiSummary();
						__s.rmiID = Common.GuildChat;
						__s.rmiName = RmiName_GuildChat;
						__s.hostID = remote;
						__s.hostTag = hostTag;
						__s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __elapsedTimeMs;
						AfterRmiInvocation(__s);
					}
				}
				// Returning true tells the caller this stub took the message, so the read offset
				// is not rewound.
				return true; 
			case Common.GuildDeny:
				{
					// synchronize this local variable.
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					int userSeq;
					// GuildDeny carries a single int; this read must match the proxy's single
					// write.
					Nettention.Proud.Marshaler.Read(msg, out userSeq);
					core.PostCheckReadMessage(msg, RmiName_GuildDeny);

					if (enableNotifyCallFromStub)
					{
						string strToLog_= string.Empty;
						strToLog_ = strToLog_ + userSeq.ToString() + ",";
						NotifyCallFromStub(Common.GuildDeny, RmiName_GuildDeny, strToLog_);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary __s = new Nettention.Proud.BeforeRmiSummary();
						__s.rmiID = Common.GuildDeny;
						__s.rmiName = RmiName_GuildDeny;
						__s.hostID = remote;
						__s.hostTag = hostTag;
						BeforeRmiInvocation(__s);
					}
					long __elapsedTimeMs = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = GuildDeny(remote,__rmiContext, userSeq);
					if ( __ret == false )
					{
						core.ShowNotImplementedRmiWarning(RmiName_GuildDeny);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary __s = new Nettention.Proud.AfterRmiSummary();
						__s.rmiID = Common.GuildDeny;
						__s.rmiName = RmiName_GuildDeny;
						__s.hostID = remote;
						__s.hostTag = hostTag;
						__s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __elapsedTimeMs;
						AfterRmiInvocation(__s);
					}
				}
				return true; 
            
			}  // end of switch 
			// An ID not listed in this stub falls through to here and gets the same rewind as a
			// failed ID read.
			msg.ReadOffset = packetHeaderEnd;
			return false;
		} // end of ProcessReceivedMessage

		/// <summary>
		/// The stub exposes the list as a property, where the proxy uses a method; both return the
		/// same Common array.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList
		{
			get { return Common.RmiIDList; }
		}
	} // end of stub
} // end of namespace

namespace HSGuildC2S
{
	/// <summary>
	/// The one client-to-server guild call, sent when the socket connection is made so the server
	/// gets the client's guild registration data.
	/// </summary>
	internal class Common
	{
		// the proxy and stub class each provides the member variable containing RMI ID list.
		public const Nettention.Proud.RmiID RequestRegisterInfo = (Nettention.Proud.RmiID)2001; // 소켓 통신 연결 시 Guild 유저 정보 전송 요청 // See Also RmiName_xxxx variables. the identifier names for logging.

		public static Nettention.Proud.RmiID[] RmiIDList = 
		{
			RequestRegisterInfo
		};	// end of RMI ID list
	} // end of Common

	/// <summary>
	/// Proxy class of HSGuildC2S. If you need to call remote methods on host(s), use this class. A proxy object presents in behalf of a remote host.
	/// </summary>
	internal class Proxy : Nettention.Proud.RmiProxy
	{
		// the proxy and stub class each provides the member variable containing RMI name.
		private const string RmiName_RequestRegisterInfo = "RequestRegisterInfo";
		private const string RmiName_First = "RequestRegisterInfo";

		/// <summary>
		/// If remote = Host HSGuildC2S, then
		/// void RequestRegisterInfo(int guildSeq, string mac_address)
		/// If remote = Peer HSGuildC2S, then
		/// bool RequestRegisterInfo(HostID remote, RmiContext rmiContext, int guildSeq, string mac_address)
		/// </summary>
		/// <returns>true on remote(s) where this method is successfully called, false on remote(s) where this method is not implemented or call failed</returns>
		public bool RequestRegisterInfo(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext , int guildSeq , string mac_address)
		{
			// Layout is ID, then guildSeq, then mac_address; the server-side reader must decode
			// the same order.
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __id = Common.RequestRegisterInfo;
			__msg.Write(__id);
			Nettention.Proud.Marshaler.Write(__msg, guildSeq);
			Nettention.Proud.Marshaler.Write(__msg, mac_address);
			Nettention.Proud.HostID[] __remoteArr = new Nettention.Proud.HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_RequestRegisterInfo, Common.RequestRegisterInfo);
		}
		/// <summary>
		/// If remote = Host HSGuildC2S, then
		/// void RequestRegisterInfo(int guildSeq, string mac_address)
		/// If remote = Peer HSGuildC2S, then
		/// bool RequestRegisterInfo(HostID remote, RmiContext rmiContext, int guildSeq, string mac_address)
		/// See Also: RmiContext
		/// </summary>
		/// <returns>true on remote(s) where this method is successfully called, false on remote(s) where this method is not implemented or call failed</returns>
		public bool RequestRegisterInfo(Nettention.Proud.HostID[] remotes ,Nettention.Proud.RmiContext rmiContext , int guildSeq , string mac_address)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __id = Common.RequestRegisterInfo;
			__msg.Write(__id);
			Nettention.Proud.Marshaler.Write(__msg, guildSeq);
			Nettention.Proud.Marshaler.Write(__msg, mac_address);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestRegisterInfo, Common.RequestRegisterInfo);
		}

		override public Nettention.Proud.RmiID[] GetRmiIDList() 
		{ 
			return Common.RmiIDList; 
		}
	}
	/// <summary>
	/// Stub class of HSGuildC2S. If you implement remote-callable methods by overriding, use this class.
	/// </summary>
	internal class Stub : Nettention.Proud.RmiStub
	{
		// the proxy and stub class each provides the member variable containing RMI name.
		private const string RmiName_RequestRegisterInfo = "RequestRegisterInfo";
		private const string RmiName_First = "RequestRegisterInfo";

		/// <summary>
		/// If remote = Host HSGuildC2S, then
		/// void RequestRegisterInfo(int guildSeq, string mac_address)
		/// {}
		/// If remote = Peer HSGuildC2S, then
		/// bool RequestRegisterInfo(HostID remote, RmiContext rmiContext, int guildSeq, string mac_address)
		/// {}
		/// </summary>
		public delegate bool RequestRegisterInfoDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext ,int guildSeq , string mac_address);
		/// <summary>
		/// Defaults to returning false, which makes every dispatch log a not-implemented warning
		/// until a handler is assigned.
		/// </summary>
		public RequestRegisterInfoDelegate RequestRegisterInfo = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext  ,int guildSeq , string mac_address){
			return false;
		};



		public Nettention.Proud.RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = delegate (Nettention.Proud.AfterRmiSummary summary) { };
		public Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate (Nettention.Proud.BeforeRmiSummary summary) { };
		
		override public bool  ProcessReceivedMessage(Nettention.Proud.ReceivedMessage pa, object hostTag )
		{
			Nettention.Proud.HostID remote = pa.RemoteHostID;
			if (remote == Nettention.Proud.HostID.HostID_None)
				ShowUnknownHostIDWarning(remote);
		
			Nettention.Proud.Message msg = pa.ReadOnlyMessage;
			// Saved so a message this stub does not handle can be rewound for others.
			int packetHeaderEnd = msg.ReadOffset;
			Nettention.Proud.RmiID rmiID = Nettention.Proud.RmiID.RmiID_None;
			bool retRmiIDRead = msg.Read(out rmiID);
			if(retRmiIDRead==false)
			{
				msg.ReadOffset = packetHeaderEnd;
				return false;
			}
			switch (rmiID)
			{
			// This case has no braces of its own, so its locals live in the switch scope. That
			// works only while this is the single case; adding a second case that declares the
			// same names needs a block.
			case Common.RequestRegisterInfo:
				// synchronize this local variable.
				Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
				__rmiContext.sentFrom = pa.RemoteHostID;
				__rmiContext.relayed = pa.IsRelayed;
				__rmiContext.hostTag = hostTag;
				__rmiContext.encryptMode = pa.EncryptMode;
				__rmiContext.compressMode = pa.CompressMode;
				int guildSeq;
				// The reads follow the proxy's write order: guildSeq, then mac_address.
				Nettention.Proud.Marshaler.Read(msg, out guildSeq);
				string mac_address;
				Nettention.Proud.Marshaler.Read(msg, out mac_address);
				core.PostCheckReadMessage(msg, RmiName_RequestRegisterInfo);

				if (enableNotifyCallFromStub)
				{
					string strToLog_= string.Empty;
					strToLog_ = strToLog_ + guildSeq.ToString() + ",";
					strToLog_ = strToLog_ + mac_address.ToString() + ",";
					NotifyCallFromStub(Common.RequestRegisterInfo, RmiName_RequestRegisterInfo, strToLog_);
				}
				if (enableStubProfiling)
				{
					Nettention.Proud.BeforeRmiSummary __s = new Nettention.Proud.BeforeRmiSummary();
					__s.rmiID = Common.RequestRegisterInfo;
					__s.rmiName = RmiName_RequestRegisterInfo;
					__s.hostID = remote;
					__s.hostTag = hostTag;
					BeforeRmiInvocation(__s);
				}
				long __elapsedTimeMs = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
				bool __ret = RequestRegisterInfo(remote,__rmiContext, guildSeq, mac_address);
				if ( __ret == false )
				{
					core.ShowNotImplementedRmiWarning(RmiName_RequestRegisterInfo);
				}
				if (enableStubProfiling)
				{
					Nettention.Proud.AfterRmiSummary __s = new Nettention.Proud.AfterRmiSummary();
					__s.rmiID = Common.RequestRegisterInfo;
					__s.rmiName = RmiName_RequestRegisterInfo;
					__s.hostID = remote;
					__s.hostTag = hostTag;
					__s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __elapsedTimeMs;
					AfterRmiInvocation(__s);
				}
				return true; 
            
			}  // end of switch 
			msg.ReadOffset = packetHeaderEnd;
			return false;
		} // end of ProcessReceivedMessage

		public override Nettention.Proud.RmiID[] GetRmiIDList
		{
			get { return Common.RmiIDList; }
		}
	} // end of stub
} // end of namespace

namespace HSGuildS2C
{
	/// <summary>
	/// The one server-to-client guild call: the server's reply after registration, carrying the
	/// full guild user data.
	/// </summary>
	internal class Common
	{
		// the proxy and stub class each provides the member variable containing RMI ID list.
		public const Nettention.Proud.RmiID NotifyRegisterInfoComplete = (Nettention.Proud.RmiID)3001; // 가입 성공 후 Guild 유저 전체 정보 전송 // See Also RmiName_xxxx variables. the identifier names for logging.

		public static Nettention.Proud.RmiID[] RmiIDList = 
		{
			NotifyRegisterInfoComplete
		};	// end of RMI ID list
	} // end of Common

	/// <summary>
	/// Proxy class of HSGuildS2C. If you need to call remote methods on host(s), use this class. A proxy object presents in behalf of a remote host.
	/// </summary>
	internal class Proxy : Nettention.Proud.RmiProxy
	{
		// the proxy and stub class each provides the member variable containing RMI name.
		private const string RmiName_NotifyRegisterInfoComplete = "NotifyRegisterInfoComplete";
		private const string RmiName_First = "NotifyRegisterInfoComplete";

		/// <summary>
		/// If remote = Host HSGuildS2C, then
		/// void NotifyRegisterInfoComplete(HostID p2pGroupID, string serverVersion, int errType)
		/// If remote = Peer HSGuildS2C, then
		/// bool NotifyRegisterInfoComplete(HostID remote, RmiContext rmiContext, HostID p2pGroupID, string serverVersion, int errType)
		/// </summary>
		/// <returns>true on remote(s) where this method is successfully called, false on remote(s) where this method is not implemented or call failed</returns>
		public bool NotifyRegisterInfoComplete(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext , Nettention.Proud.HostID p2pGroupID , string serverVersion , int errType)
		{
			// Layout is ID, p2pGroupID, serverVersion, errType; the stub below reads the same
			// order.
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __id = Common.NotifyRegisterInfoComplete;
			__msg.Write(__id);
			Nettention.Proud.Marshaler.Write(__msg, p2pGroupID);
			Nettention.Proud.Marshaler.Write(__msg, serverVersion);
			Nettention.Proud.Marshaler.Write(__msg, errType);
			Nettention.Proud.HostID[] __remoteArr = new Nettention.Proud.HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_NotifyRegisterInfoComplete, Common.NotifyRegisterInfoComplete);
		}
		/// <summary>
		/// If remote = Host HSGuildS2C, then
		/// void NotifyRegisterInfoComplete(HostID p2pGroupID, string serverVersion, int errType)
		/// If remote = Peer HSGuildS2C, then
		/// bool NotifyRegisterInfoComplete(HostID remote, RmiContext rmiContext, HostID p2pGroupID, string serverVersion, int errType)
		/// See Also: RmiContext
		/// </summary>
		/// <returns>true on remote(s) where this method is successfully called, false on remote(s) where this method is not implemented or call failed</returns>
		public bool NotifyRegisterInfoComplete(Nettention.Proud.HostID[] remotes ,Nettention.Proud.RmiContext rmiContext , Nettention.Proud.HostID p2pGroupID , string serverVersion , int errType)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __id = Common.NotifyRegisterInfoComplete;
			__msg.Write(__id);
			Nettention.Proud.Marshaler.Write(__msg, p2pGroupID);
			Nettention.Proud.Marshaler.Write(__msg, serverVersion);
			Nettention.Proud.Marshaler.Write(__msg, errType);
			return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyRegisterInfoComplete, Common.NotifyRegisterInfoComplete);
		}

		override public Nettention.Proud.RmiID[] GetRmiIDList() 
		{ 
			return Common.RmiIDList; 
		}
	}
	/// <summary>
	/// Stub class of HSGuildS2C. If you implement remote-callable methods by overriding, use this class.
	/// </summary>
	internal class Stub : Nettention.Proud.RmiStub
	{
		// the proxy and stub class each provides the member variable containing RMI name.
		private const string RmiName_NotifyRegisterInfoComplete = "NotifyRegisterInfoComplete";
		private const string RmiName_First = "NotifyRegisterInfoComplete";

		/// <summary>
		/// If remote = Host HSGuildS2C, then
		/// void NotifyRegisterInfoComplete(HostID p2pGroupID, string serverVersion, int errType)
		/// {}
		/// If remote = Peer HSGuildS2C, then
		/// bool NotifyRegisterInfoComplete(HostID remote, RmiContext rmiContext, HostID p2pGroupID, string serverVersion, int errType)
		/// {}
		/// </summary>
		public delegate bool NotifyRegisterInfoCompleteDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext ,Nettention.Proud.HostID p2pGroupID , string serverVersion , int errType);
		/// <summary>
		/// The client assigns its handler for the registration result here; the default returns
		/// false and causes a warning on each call.
		/// </summary>
		public NotifyRegisterInfoCompleteDelegate NotifyRegisterInfoComplete = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext  ,Nettention.Proud.HostID p2pGroupID , string serverVersion , int errType){
			return false;
		};



		public Nettention.Proud.RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = delegate (Nettention.Proud.AfterRmiSummary summary) { };
		public Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate (Nettention.Proud.BeforeRmiSummary summary) { };
		
		override public bool  ProcessReceivedMessage(Nettention.Proud.ReceivedMessage pa, object hostTag )
		{
			Nettention.Proud.HostID remote = pa.RemoteHostID;
			if (remote == Nettention.Proud.HostID.HostID_None)
				ShowUnknownHostIDWarning(remote);
		
			Nettention.Proud.Message msg = pa.ReadOnlyMessage;
			// Saved so an unknown or unreadable ID leaves the message where it found it.
			int packetHeaderEnd = msg.ReadOffset;
			Nettention.Proud.RmiID rmiID = Nettention.Proud.RmiID.RmiID_None;
			bool retRmiIDRead = msg.Read(out rmiID);
			if(retRmiIDRead==false)
			{
				msg.ReadOffset = packetHeaderEnd;
				return false;
			}
			switch (rmiID)
			{
			// Like the C2S stub, this single case is unbraced, so its locals share the switch
			// scope.
			case Common.NotifyRegisterInfoComplete:
				// synchronize this local variable.
				Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
				__rmiContext.sentFrom = pa.RemoteHostID;
				__rmiContext.relayed = pa.IsRelayed;
				__rmiContext.hostTag = hostTag;
				__rmiContext.encryptMode = pa.EncryptMode;
				__rmiContext.compressMode = pa.CompressMode;
				Nettention.Proud.HostID p2pGroupID;
				// p2pGroupID is decoded as a HostID, matching the proxy, which writes it with the
				// HostID marshaler.
				Nettention.Proud.Marshaler.Read(msg, out p2pGroupID);
				string serverVersion;
				Nettention.Proud.Marshaler.Read(msg, out serverVersion);
				int errType;
				Nettention.Proud.Marshaler.Read(msg, out errType);
				core.PostCheckReadMessage(msg, RmiName_NotifyRegisterInfoComplete);

				if (enableNotifyCallFromStub)
				{
					string strToLog_= string.Empty;
					strToLog_ = strToLog_ + p2pGroupID.ToString() + ",";
					strToLog_ = strToLog_ + serverVersion.ToString() + ",";
					strToLog_ = strToLog_ + errType.ToString() + ",";
					NotifyCallFromStub(Common.NotifyRegisterInfoComplete, RmiName_NotifyRegisterInfoComplete, strToLog_);
				}
				if (enableStubProfiling)
				{
					Nettention.Proud.BeforeRmiSummary __s = new Nettention.Proud.BeforeRmiSummary();
					__s.rmiID = Common.NotifyRegisterInfoComplete;
					__s.rmiName = RmiName_NotifyRegisterInfoComplete;
					__s.hostID = remote;
					__s.hostTag = hostTag;
					BeforeRmiInvocation(__s);
				}
				long __elapsedTimeMs = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
				// The handler gets the decoded arguments plus the transport context built above.
				// Its return value only controls the not-implemented warning, never whether the
				// message counts as handled.
				bool __ret = NotifyRegisterInfoComplete(remote,__rmiContext, p2pGroupID, serverVersion, errType);
				if ( __ret == false )
				{
					core.ShowNotImplementedRmiWarning(RmiName_NotifyRegisterInfoComplete);
				}
				if (enableStubProfiling)
				{
					Nettention.Proud.AfterRmiSummary __s = new Nettention.Proud.AfterRmiSummary();
					__s.rmiID = Common.NotifyRegisterInfoComplete;
					__s.rmiName = RmiName_NotifyRegisterInfoComplete;
					__s.hostID = remote;
					__s.hostTag = hostTag;
					__s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __elapsedTimeMs;
					AfterRmiInvocation(__s);
				}
				return true; 
            
			}  // end of switch 
			msg.ReadOffset = packetHeaderEnd;
			return false;
		} // end of ProcessReceivedMessage

		public override Nettention.Proud.RmiID[] GetRmiIDList
		{
			get { return Common.RmiIDList; }
		}
	} // end of stub
} // end of namespace

namespace HSPVPC2C
{
	/// <summary>
	/// RMI identifiers for the client-to-client PvP battle messages, numbered one by one from 4001
	/// to 4038. Only IDs are declared here; any message built from them has to use the same value
	/// on both ends.
	/// </summary>
	internal class Common
	{
		// the proxy and stub class each provides the member variable containing RMI ID list.
		public const Nettention.Proud.RmiID SystemInfo = (Nettention.Proud.RmiID)4001; // 초기 로드 시 Player 및 Monster 정보 전송 요청
		public const Nettention.Proud.RmiID MapInfo = (Nettention.Proud.RmiID)4002; // 초기 로드 시 매칭 맵 ID 전송
		public const Nettention.Proud.RmiID SystemPVPInfo = (Nettention.Proud.RmiID)4003; // 초기 로드 시 게임 시스템 정보 전송 요청
		public const Nettention.Proud.RmiID SystemLoadComplete = (Nettention.Proud.RmiID)4004; // 초기 로드 완료하여 서버에 알림
		public const Nettention.Proud.RmiID HeroCompleteRegisterInfo = (Nettention.Proud.RmiID)4005; // 서버로부터 받은 히어로 초기화 완료 알림
		public const Nettention.Proud.RmiID HeroCompletePuppet = (Nettention.Proud.RmiID)4006; // 해당 히어로가 조종 중인 몬스터 초기화 완료
		public const Nettention.Proud.RmiID HeroReadySkills = (Nettention.Proud.RmiID)4007; // 자신의 히어로 스킬 정보 전송
		public const Nettention.Proud.RmiID HeroCompleteReadySkills = (Nettention.Proud.RmiID)4008; // 모든 히어로의 스킬 정보를 수신하여 완료 알림
		public const Nettention.Proud.RmiID SystemLoadingComplete = (Nettention.Proud.RmiID)4009; // 모든 클라이언트 스킬 정보 수신하여 완료 알림
		public const Nettention.Proud.RmiID SystemStart = (Nettention.Proud.RmiID)4010; // 모든 리소스 로딩 완료되어 게임 시작
		public const Nettention.Proud.RmiID SystemQuit = (Nettention.Proud.RmiID)4011; // 게임 종료 알림
		public const Nettention.Proud.RmiID SpawnBuff = (Nettention.Proud.RmiID)4012; // 버프 생성
		public const Nettention.Proud.RmiID HeroEatBuff = (Nettention.Proud.RmiID)4013; // 버프 획득
		public const Nettention.Proud.RmiID DeleteBuff = (Nettention.Proud.RmiID)4014; // 버프 삭제
		public const Nettention.Proud.RmiID RemoteSetBuff = (Nettention.Proud.RmiID)4015; // 버프 직접 설정
		public const Nettention.Proud.RmiID ObjectSpawn = (Nettention.Proud.RmiID)4016; // 오브젝트 생성 알림
		public const Nettention.Proud.RmiID ObjectState = (Nettention.Proud.RmiID)4017; // 히어로 상태 변경
		public const Nettention.Proud.RmiID ObjectAddHp = (Nettention.Proud.RmiID)4018; // 히어로 회복
		public const Nettention.Proud.RmiID ObjectPosition = (Nettention.Proud.RmiID)4019; // 객체 위치 설정
		public const Nettention.Proud.RmiID ObjectDirection = (Nettention.Proud.RmiID)4020; // 객체 회전 설정
		public const Nettention.Proud.RmiID ObjectTakeBuff = (Nettention.Proud.RmiID)4021; // 버프 획득
		public const Nettention.Proud.RmiID ObjectTakeDamage = (Nettention.Proud.RmiID)4022; // 히어로 및 몬스터 데미지 허팅
		public const Nettention.Proud.RmiID PlayerAttack = (Nettention.Proud.RmiID)4023; // 공격 시전
		public const Nettention.Proud.RmiID PlayerSkill = (Nettention.Proud.RmiID)4024; // 스킬 시전
		public const Nettention.Proud.RmiID PlayerLinkedSkill = (Nettention.Proud.RmiID)4025; // 연계 스킬 시전
		public const Nettention.Proud.RmiID PlayerAddMp = (Nettention.Proud.RmiID)4026; // Mp 회복
		public const Nettention.Proud.RmiID PlayerLevelUp = (Nettention.Proud.RmiID)4027; // 레벨업
		public const Nettention.Proud.RmiID PlayerBless = (Nettention.Proud.RmiID)4028; // 버프 획득
		public const Nettention.Proud.RmiID PlayerSmoothMove = (Nettention.Proud.RmiID)4029; // 서버 가우스 보정 정보 전송
		public const Nettention.Proud.RmiID PlayerRunDash = (Nettention.Proud.RmiID)4030; // 달리기 및 돌진 스킬 정보 전송
		public const Nettention.Proud.RmiID PlayerFever = (Nettention.Proud.RmiID)4031; // 피버 타임 발동
		public const Nettention.Proud.RmiID PlayerInvokePassive = (Nettention.Proud.RmiID)4032; // 패시브 스킬 발동
		public const Nettention.Proud.RmiID PlayerSpawnPet = (Nettention.Proud.RmiID)4033; // 소환수 생성
		public const Nettention.Proud.RmiID PlayerFury = (Nettention.Proud.RmiID)4034; // 광폭화 알림
		public const Nettention.Proud.RmiID MonsterSpawn = (Nettention.Proud.RmiID)4035; // 몬스터 생성
		public const Nettention.Proud.RmiID MonsterTarget = (Nettention.Proud.RmiID)4036; // 몬스터 타겟팅
		public const Nettention.Proud.RmiID ProjectileCreate = (Nettention.Proud.RmiID)4037; // 투사체 생성
		public const Nettention.Proud.RmiID ProjectileTarget = (Nettention.Proud.RmiID)4038; // 투사체 타겟팅 // See Also RmiName_xxxx variables. the identifier names for logging.

		/// <summary>
		/// The list follows declaration order and holds all 38 IDs. A new ID must be added both as
		/// a constant and here to be reported as part of this set.
		/// </summary>
		public static Nettention.Proud.RmiID[] RmiIDList = 
		{
			SystemInfo, 
			MapInfo, 
			SystemPVPInfo, 
			SystemLoadComplete, 
			HeroCompleteRegisterInfo, 
			HeroCompletePuppet, 
			HeroReadySkills, 
			HeroCompleteReadySkills, 
			SystemLoadingComplete, 
			SystemStart, 
			SystemQuit, 
			SpawnBuff, 
			HeroEatBuff, 
			DeleteBuff, 
			RemoteSetBuff, 
			ObjectSpawn, 
			ObjectState, 
			ObjectAddHp, 
			ObjectPosition, 
			ObjectDirection, 
			ObjectTakeBuff, 
			ObjectTakeDamage, 
			PlayerAttack, 
			PlayerSkill, 
			PlayerLinkedSkill, 
			PlayerAddMp, 
			PlayerLevelUp, 
			PlayerBless, 
			PlayerSmoothMove, 
			PlayerRunDash, 
			PlayerFever, 
			PlayerInvokePassive, 
			PlayerSpawnPet, 
			PlayerFury, 
			MonsterSpawn, 
			MonsterTarget, 
			ProjectileCreate, 
			ProjectileTarget
		};	// end of RMI ID list
	} // end of Common
}
