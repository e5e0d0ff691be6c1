using System.Collections.Generic;
using Nettention.Proud;
namespace HSWorldChatS2C
{
	internal class Stub : RmiStub
	{
	private const string RmiName_NotifyRegisterInfoComplete = "NotifyRegisterInfoComplete";
	private const string RmiName_NotifyMegaphone = "NotifyMegaphone";
	private const string RmiName_NotifyJackpot = "NotifyJackpot";
	private const string RmiName_NotifyGetItem = "NotifyGetItem";
	private const string RmiName_NotifyIntensify = "NotifyIntensify";
	private const string RmiName_NotifyGMMessage = "NotifyGMMessage";
	private const string RmiName_NotifyJoinChannel = "NotifyJoinChannel";
	private const string RmiName_NotifyChangeChannel = "NotifyChangeChannel";
	private const string RmiName_First = RmiName_NotifyRegisterInfoComplete;
		public delegate bool NotifyRegisterInfoCompleteDelegate(HostID remote, RmiContext rmiContext , string serverVersion , int errType );
		public delegate bool NotifyMegaphoneDelegate(HostID remote, RmiContext rmiContext , List<string> names , List<string> msgs );
		public delegate bool NotifyJackpotDelegate(HostID remote, RmiContext rmiContext , List<string> names , List<string> places , List<int> counts , List<int> types );
		public delegate bool NotifyGetItemDelegate(HostID remote, RmiContext rmiContext , List<string> names , List<string> itemDatas , List<string> places );
		public delegate bool NotifyIntensifyDelegate(HostID remote, RmiContext rmiContext , List<string> names , List<string> itemDatas );
		public delegate bool NotifyGMMessageDelegate(HostID remote, RmiContext rmiContext , string msg );
		public delegate bool NotifyJoinChannelDelegate(HostID remote, RmiContext rmiContext , int channelFromChatServer , HostID groupID , int error );
		public delegate bool NotifyChangeChannelDelegate(HostID remote, RmiContext rmiContext , List<int> channelsFromChannelServer , HostID groupID , int error );
		
		public RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = delegate(AfterRmiSummary summary){};
		public RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate(BeforeRmiSummary summary){};
		
		public NotifyRegisterInfoCompleteDelegate NotifyRegisterInfoComplete = delegate(HostID remote,RmiContext rmiContext , string serverVersion , int errType ){return false;};
		public NotifyMegaphoneDelegate NotifyMegaphone = delegate(HostID remote,RmiContext rmiContext , List<string> names , List<string> msgs ){return false;};
		public NotifyJackpotDelegate NotifyJackpot = delegate(HostID remote,RmiContext rmiContext , List<string> names , List<string> places , List<int> counts , List<int> types ){return false;};
		public NotifyGetItemDelegate NotifyGetItem = delegate(HostID remote,RmiContext rmiContext , List<string> names , List<string> itemDatas , List<string> places ){return false;};
		public NotifyIntensifyDelegate NotifyIntensify = delegate(HostID remote,RmiContext rmiContext , List<string> names , List<string> itemDatas ){return false;};
		public NotifyGMMessageDelegate NotifyGMMessage = delegate(HostID remote,RmiContext rmiContext , string msg ){return false;};
		public NotifyJoinChannelDelegate NotifyJoinChannel = delegate(HostID remote,RmiContext rmiContext , int channelFromChatServer , HostID groupID , int error ){return false;};
		public NotifyChangeChannelDelegate NotifyChangeChannel = delegate(HostID remote,RmiContext rmiContext , List<int> channelsFromChannelServer , HostID groupID , int error ){return false;};
		
		public override bool ProcessReceivedMessage(ReceivedMessage pa , object hostTag)
		{
			HostID remote = pa.RemoteHostID;
			if(remote == HostID.HostID_None)
				ShowUnknownHostIDWarning(remote);
			Message message = pa.ReadOnlyMessage;
			int __msg_offset = message.ReadOffset;
			RmiID rmiID;
			if (!message.Read(out rmiID))
			{
				message.ReadOffset = __msg_offset;
				return false;
			}
				switch (rmiID)
				{
				case Common.RmiID_NotifyRegisterInfoComplete:
					if (true)
					{
						RmiContext rmiContext = new RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						
						string serverVersion; Nettention.Proud.Marshaler.Read(message, out serverVersion);
						int errType; Nettention.Proud.Marshaler.Read(message, out errType);
						core.PostCheckReadMessage(message, RmiName_NotifyRegisterInfoComplete);
						#if !DISABLE_NOTIFY_CALL_FROM_STUB
						if (enableNotifyCallFromStub)
						{
							string notifyCallString = string.Empty;
							notifyCallString += serverVersion.ToString() + ",";
							notifyCallString += errType.ToString() + ",";
							NotifyCallFromStub(Common.RmiID_NotifyRegisterInfoComplete, RmiName_NotifyRegisterInfoComplete, notifyCallString);
						}
						#endif
						#if !DISABLE_STUB_PROFILING
						if (enableStubProfiling)
						{
							BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
							beforeRmiSummary.rmiID = Common.RmiID_NotifyRegisterInfoComplete;
							beforeRmiSummary.rmiName = RmiName_NotifyRegisterInfoComplete;
							beforeRmiSummary.hostID = remote;
							beforeRmiSummary.hostTag = hostTag;
							BeforeRmiInvocation(beforeRmiSummary);
						}
						#endif
						long beginTime = PreciseCurrentTime.GetTimeMs();
						bool __rmiReturnValue = NotifyRegisterInfoComplete(remote,rmiContext , serverVersion , errType );
						if (!__rmiReturnValue)
						{
							core.ShowNotImplementedRmiWarning(RmiName_NotifyRegisterInfoComplete);
						}
						#if !DISABLE_STUB_PROFILING
						if (enableStubProfiling)
						{
							AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
							afterRmiSummary.rmiID = Common.RmiID_NotifyRegisterInfoComplete;
							afterRmiSummary.rmiName = RmiName_NotifyRegisterInfoComplete;
							afterRmiSummary.hostID = remote;
							afterRmiSummary.hostTag = hostTag;
							afterRmiSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - beginTime;
							AfterRmiInvocation(afterRmiSummary);
						}
						#endif
					}
					return true;
				case Common.RmiID_NotifyMegaphone:
					if (true)
					{
						RmiContext rmiContext = new RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						
						List<string> names; Proud.Marshaler.Read(message, out names);
						List<string> msgs; Proud.Marshaler.Read(message, out msgs);
						core.PostCheckReadMessage(message, RmiName_NotifyMegaphone);
						#if !DISABLE_NOTIFY_CALL_FROM_STUB
						if (enableNotifyCallFromStub)
						{
							string notifyCallString = string.Empty;
							notifyCallString += names.ToString() + ",";
							notifyCallString += msgs.ToString() + ",";
							NotifyCallFromStub(Common.RmiID_NotifyMegaphone, RmiName_NotifyMegaphone, notifyCallString);
						}
						#endif
						#if !DISABLE_STUB_PROFILING
						if (enableStubProfiling)
						{
							BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
							beforeRmiSummary.rmiID = Common.RmiID_NotifyMegaphone;
							beforeRmiSummary.rmiName = RmiName_NotifyMegaphone;
							beforeRmiSummary.hostID = remote;
							beforeRmiSummary.hostTag = hostTag;
							BeforeRmiInvocation(beforeRmiSummary);
						}
						#endif
						long beginTime = PreciseCurrentTime.GetTimeMs();
						bool __rmiReturnValue = NotifyMegaphone(remote,rmiContext , names , msgs );
						if (!__rmiReturnValue)
						{
							core.ShowNotImplementedRmiWarning(RmiName_NotifyMegaphone);
						}
						#if !DISABLE_STUB_PROFILING
						if (enableStubProfiling)
						{
							AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
							afterRmiSummary.rmiID = Common.RmiID_NotifyMegaphone;
							afterRmiSummary.rmiName = RmiName_NotifyMegaphone;
							afterRmiSummary.hostID = remote;
							afterRmiSummary.hostTag = hostTag;
							afterRmiSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - beginTime;
							AfterRmiInvocation(afterRmiSummary);
						}
						#endif
					}
					return true;
				case Common.RmiID_NotifyJackpot:
					if (true)
					{
						RmiContext rmiContext = new RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						
						List<string> names; Proud.Marshaler.Read(message, out names);
						List<string> places; Proud.Marshaler.Read(message, out places);
						List<int> counts; Proud.Marshaler.Read(message, out counts);
						List<int> types; Proud.Marshaler.Read(message, out types);
						core.PostCheckReadMessage(message, RmiName_NotifyJackpot);
						#if !DISABLE_NOTIFY_CALL_FROM_STUB
						if (enableNotifyCallFromStub)
						{
							string notifyCallString = string.Empty;
							notifyCallString += names.ToString() + ",";
							notifyCallString += places.ToString() + ",";
							notifyCallString += counts.ToString() + ",";
							notifyCallString += types.ToString() + ",";
							NotifyCallFromStub(Common.RmiID_NotifyJackpot, RmiName_NotifyJackpot, notifyCallString);
						}
						#endif
						#if !DISABLE_STUB_PROFILING
						if (enableStubProfiling)
						{
							BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
							beforeRmiSummary.rmiID = Common.RmiID_NotifyJackpot;
							beforeRmiSummary.rmiName = RmiName_NotifyJackpot;
							beforeRmiSummary.hostID = remote;
							beforeRmiSummary.hostTag = hostTag;
							BeforeRmiInvocation(beforeRmiSummary);
						}
						#endif
						long beginTime = PreciseCurrentTime.GetTimeMs();
						bool __rmiReturnValue = NotifyJackpot(remote,rmiContext , names , places , counts , types );
						if (!__rmiReturnValue)
						{
							core.ShowNotImplementedRmiWarning(RmiName_NotifyJackpot);
						}
						#if !DISABLE_STUB_PROFILING
						if (enableStubProfiling)
						{
							AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
							afterRmiSummary.rmiID = Common.RmiID_NotifyJackpot;
							afterRmiSummary.rmiName = RmiName_NotifyJackpot;
							afterRmiSummary.hostID = remote;
							afterRmiSummary.hostTag = hostTag;
							afterRmiSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - beginTime;
							AfterRmiInvocation(afterRmiSummary);
						}
						#endif
					}
					return true;
				case Common.RmiID_NotifyGetItem:
					if (true)
					{
						RmiContext rmiContext = new RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						
						List<string> names; Proud.Marshaler.Read(message, out names);
						List<string> itemDatas; Proud.Marshaler.Read(message, out itemDatas);
						List<string> places; Proud.Marshaler.Read(message, out places);
						core.PostCheckReadMessage(message, RmiName_NotifyGetItem);
						#if !DISABLE_NOTIFY_CALL_FROM_STUB
						if (enableNotifyCallFromStub)
						{
							string notifyCallString = string.Empty;
							notifyCallString += names.ToString() + ",";
							notifyCallString += itemDatas.ToString() + ",";
							notifyCallString += places.ToString() + ",";
							NotifyCallFromStub(Common.RmiID_NotifyGetItem, RmiName_NotifyGetItem, notifyCallString);
						}
						#endif
						#if !DISABLE_STUB_PROFILING
						if (enableStubProfiling)
						{
							BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
							beforeRmiSummary.rmiID = Common.RmiID_NotifyGetItem;
							beforeRmiSummary.rmiName = RmiName_NotifyGetItem;
							beforeRmiSummary.hostID = remote;
							beforeRmiSummary.hostTag = hostTag;
							BeforeRmiInvocation(beforeRmiSummary);
						}
						#endif
						long beginTime = PreciseCurrentTime.GetTimeMs();
						bool __rmiReturnValue = NotifyGetItem(remote,rmiContext , names , itemDatas , places );
						if (!__rmiReturnValue)
						{
							core.ShowNotImplementedRmiWarning(RmiName_NotifyGetItem);
						}
						#if !DISABLE_STUB_PROFILING
						if (enableStubProfiling)
						{
							AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
							afterRmiSummary.rmiID = Common.RmiID_NotifyGetItem;
							afterRmiSummary.rmiName = RmiName_NotifyGetItem;
							afterRmiSummary.hostID = remote;
							afterRmiSummary.hostTag = hostTag;
							afterRmiSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - beginTime;
							AfterRmiInvocation(afterRmiSummary);
						}
						#endif
					}
					return true;
				case Common.RmiID_NotifyIntensify:
					if (true)
					{
						RmiContext rmiContext = new RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						
						List<string> names; Proud.Marshaler.Read(message, out names);
						List<string> itemDatas; Proud.Marshaler.Read(message, out itemDatas);
						core.PostCheckReadMessage(message, RmiName_NotifyIntensify);
						#if !DISABLE_NOTIFY_CALL_FROM_STUB
						if (enableNotifyCallFromStub)
						{
							string notifyCallString = string.Empty;
							notifyCallString += names.ToString() + ",";
							notifyCallString += itemDatas.ToString() + ",";
							NotifyCallFromStub(Common.RmiID_NotifyIntensify, RmiName_NotifyIntensify, notifyCallString);
						}
						#endif
						#if !DISABLE_STUB_PROFILING
						if (enableStubProfiling)
						{
							BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
							beforeRmiSummary.rmiID = Common.RmiID_NotifyIntensify;
							beforeRmiSummary.rmiName = RmiName_NotifyIntensify;
							beforeRmiSummary.hostID = remote;
							beforeRmiSummary.hostTag = hostTag;
							BeforeRmiInvocation(beforeRmiSummary);
						}
						#endif
						long beginTime = PreciseCurrentTime.GetTimeMs();
						bool __rmiReturnValue = NotifyIntensify(remote,rmiContext , names , itemDatas );
						if (!__rmiReturnValue)
						{
							core.ShowNotImplementedRmiWarning(RmiName_NotifyIntensify);
						}
						#if !DISABLE_STUB_PROFILING
						if (enableStubProfiling)
						{
							AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
							afterRmiSummary.rmiID = Common.RmiID_NotifyIntensify;
							afterRmiSummary.rmiName = RmiName_NotifyIntensify;
							afterRmiSummary.hostID = remote;
							afterRmiSummary.hostTag = hostTag;
							afterRmiSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - beginTime;
							AfterRmiInvocation(afterRmiSummary);
						}
						#endif
					}
					return true;
				case Common.RmiID_NotifyGMMessage:
					if (true)
					{
						RmiContext rmiContext = new RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						
						string msg; Nettention.Proud.Marshaler.Read(message, out msg);
						core.PostCheckReadMessage(message, RmiName_NotifyGMMessage);
						#if !DISABLE_NOTIFY_CALL_FROM_STUB
						if (enableNotifyCallFromStub)
						{
							string notifyCallString = string.Empty;
							notifyCallString += msg.ToString() + ",";
							NotifyCallFromStub(Common.RmiID_NotifyGMMessage, RmiName_NotifyGMMessage, notifyCallString);
						}
						#endif
						#if !DISABLE_STUB_PROFILING
						if (enableStubProfiling)
						{
							BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
							beforeRmiSummary.rmiID = Common.RmiID_NotifyGMMessage;
							beforeRmiSummary.rmiName = RmiName_NotifyGMMessage;
							beforeRmiSummary.hostID = remote;
							beforeRmiSummary.hostTag = hostTag;
							BeforeRmiInvocation(beforeRmiSummary);
						}
						#endif
						long beginTime = PreciseCurrentTime.GetTimeMs();
						bool __rmiReturnValue = NotifyGMMessage(remote,rmiContext , msg );
						if (!__rmiReturnValue)
						{
							core.ShowNotImplementedRmiWarning(RmiName_NotifyGMMessage);
						}
						#if !DISABLE_STUB_PROFILING
						if (enableStubProfiling)
						{
							AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
							afterRmiSummary.rmiID = Common.RmiID_NotifyGMMessage;
							afterRmiSummary.rmiName = RmiName_NotifyGMMessage;
							afterRmiSummary.hostID = remote;
							afterRmiSummary.hostTag = hostTag;
							afterRmiSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - beginTime;
							AfterRmiInvocation(afterRmiSummary);
						}
						#endif
					}
					return true;
				case Common.RmiID_NotifyJoinChannel:
					if (true)
					{
						RmiContext rmiContext = new RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						
						int channelFromChatServer; Nettention.Proud.Marshaler.Read(message, out channelFromChatServer);
						HostID groupID; Nettention.Proud.Marshaler.Read(message, out groupID);
						int error; Nettention.Proud.Marshaler.Read(message, out error);
						core.PostCheckReadMessage(message, RmiName_NotifyJoinChannel);
						#if !DISABLE_NOTIFY_CALL_FROM_STUB
						if (enableNotifyCallFromStub)
						{
							string notifyCallString = string.Empty;
							notifyCallString += channelFromChatServer.ToString() + ",";
							notifyCallString += groupID.ToString() + ",";
							notifyCallString += error.ToString() + ",";
							NotifyCallFromStub(Common.RmiID_NotifyJoinChannel, RmiName_NotifyJoinChannel, notifyCallString);
						}
						#endif
						#if !DISABLE_STUB_PROFILING
						if (enableStubProfiling)
						{
							BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
							beforeRmiSummary.rmiID = Common.RmiID_NotifyJoinChannel;
							beforeRmiSummary.rmiName = RmiName_NotifyJoinChannel;
							beforeRmiSummary.hostID = remote;
							beforeRmiSummary.hostTag = hostTag;
							BeforeRmiInvocation(beforeRmiSummary);
						}
						#endif
						long beginTime = PreciseCurrentTime.GetTimeMs();
						bool __rmiReturnValue = NotifyJoinChannel(remote,rmiContext , channelFromChatServer , groupID , error );
						if (!__rmiReturnValue)
						{
							core.ShowNotImplementedRmiWarning(RmiName_NotifyJoinChannel);
						}
						#if !DISABLE_STUB_PROFILING
						if (enableStubProfiling)
						{
							AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
							afterRmiSummary.rmiID = Common.RmiID_NotifyJoinChannel;
							afterRmiSummary.rmiName = RmiName_NotifyJoinChannel;
							afterRmiSummary.hostID = remote;
							afterRmiSummary.hostTag = hostTag;
							afterRmiSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - beginTime;
							AfterRmiInvocation(afterRmiSummary);
						}
						#endif
					}
					return true;
				case Common.RmiID_NotifyChangeChannel:
					if (true)
					{
						RmiContext rmiContext = new RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						
						List<int> channelsFromChannelServer; Proud.Marshaler.Read(message, out channelsFromChannelServer);
						HostID groupID; Nettention.Proud.Marshaler.Read(message, out groupID);
						int error; Nettention.Proud.Marshaler.Read(message, out error);
						core.PostCheckReadMessage(message, RmiName_NotifyChangeChannel);
						#if !DISABLE_NOTIFY_CALL_FROM_STUB
						if (enableNotifyCallFromStub)
						{
							string notifyCallString = string.Empty;
							notifyCallString += channelsFromChannelServer.ToString() + ",";
							notifyCallString += groupID.ToString() + ",";
							notifyCallString += error.ToString() + ",";
							NotifyCallFromStub(Common.RmiID_NotifyChangeChannel, RmiName_NotifyChangeChannel, notifyCallString);
						}
						#endif
						#if !DISABLE_STUB_PROFILING
						if (enableStubProfiling)
						{
							BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
							beforeRmiSummary.rmiID = Common.RmiID_NotifyChangeChannel;
							beforeRmiSummary.rmiName = RmiName_NotifyChangeChannel;
							beforeRmiSummary.hostID = remote;
							beforeRmiSummary.hostTag = hostTag;
							BeforeRmiInvocation(beforeRmiSummary);
						}
						#endif
						long beginTime = PreciseCurrentTime.GetTimeMs();
						bool __rmiReturnValue = NotifyChangeChannel(remote,rmiContext , channelsFromChannelServer , groupID , error );
						if (!__rmiReturnValue)
						{
							core.ShowNotImplementedRmiWarning(RmiName_NotifyChangeChannel);
						}
						#if !DISABLE_STUB_PROFILING
						if (enableStubProfiling)
						{
							AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
							afterRmiSummary.rmiID = Common.RmiID_NotifyChangeChannel;
							afterRmiSummary.rmiName = RmiName_NotifyChangeChannel;
							afterRmiSummary.hostID = remote;
							afterRmiSummary.hostTag = hostTag;
							afterRmiSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - beginTime;
							AfterRmiInvocation(afterRmiSummary);
						}
						#endif
					}
					return true;
				}
			message.ReadOffset = __msg_offset;
			return false;
		}
		
		public override RmiID[] GetRmiIDList { get { return Common.RmiIDList; } }
	}
}
