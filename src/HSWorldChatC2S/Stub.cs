/*
 * Dispatches incoming chat requests to handlers. ProcessReceivedMessage reads an RmiID from the
 * front of a received message and picks the matching case. It reads that case's parameters in a
 * fixed order and calls the public delegate field with the same request name. Each delegate field
 * starts as a handler that returns false, which makes the dispatcher warn that the call is not
 * implemented, so the application must assign its own handlers. The base class flags
 * enableNotifyCallFromStub and enableStubProfiling turn on logging and timing around each call. A
 * missing or unknown ID leaves the message's read position unchanged and returns false.
 */
using Nettention.Proud;

namespace HSWorldChatC2S
{
/// <summary>
/// Handles request IDs 2001 through 2009. Each Request* delegate field is the hook for one of these
/// IDs, and replacing the field is how the application handles that request.
/// </summary>
internal class Stub : RmiStub
{
	/// <summary>
	/// These names are used in log text, profiling summaries and the not-implemented warning, and
	/// each one matches its delegate field name.
	/// </summary>
	const string RmiName_RequestRegisterInfo = "RequestRegisterInfo";
	const string RmiName_RequestMegaphone = "RequestMegaphone";
	const string RmiName_RequestJackpot = "RequestJackpot";
	const string RmiName_RequestGetItem = "RequestGetItem";
	const string RmiName_RequestIntensify = "RequestIntensify";
	const string RmiName_RequestGMMessage = "RequestGMMessage";
	const string RmiName_RequestJoinChannel = "RequestJoinChannel";
	const string RmiName_RequestLeaveChannel = "RequestLeaveChannel";
	const string RmiName_RequestChangeChannel = "RequestChangeChannel";
	/// <summary>
	/// Same string as RmiName_RequestRegisterInfo, the request with the lowest ID here, 2001.
	/// </summary>
	const string RmiName_First = "RequestRegisterInfo";

    /// <summary>
    /// The profiling hooks are called only when enableStubProfiling is set. The empty default
    /// delegates let ProcessReceivedMessage call them without checking for null.
    /// </summary>
    public RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = delegate(AfterRmiSummary summary){};
    public RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate (BeforeRmiSummary summary){};
	/// <summary>
	/// Every handler takes the sender's HostID and an RmiContext built from the received message
	/// first. The remaining parameters match the fields read from the message, in the order they
	/// are read.
	/// </summary>
	public delegate bool RequestChangeChannelDelegate(HostID remote,RmiContext rmiContext,int channelFromChatServer);
	/// <summary>
	/// The default returns false, so until a handler is assigned, each RequestChangeChannel message
	/// produces core.ShowNotImplementedRmiWarning.
	/// </summary>
	public RequestChangeChannelDelegate RequestChangeChannel = delegate(HostID remote,RmiContext rmiContext,int channelFromChatServer) 
	{ return false; };
	public delegate bool RequestGMMessageDelegate(HostID remote,RmiContext rmiContext,string msg);
	public RequestGMMessageDelegate RequestGMMessage = delegate(HostID remote,RmiContext rmiContext,string msg) 
	{ return false; };
	/// <summary>
	/// The handlers for 2002 to 2005 all take the channel as the first argument after the context,
	/// followed by the name.
	/// </summary>
	public delegate bool RequestGetItemDelegate(HostID remote,RmiContext rmiContext,int channel,string name,string itemData,string place);
	public RequestGetItemDelegate RequestGetItem = delegate(HostID remote,RmiContext rmiContext,int channel,string name,string itemData,string place) 
	{ return false; };
	public delegate bool RequestIntensifyDelegate(HostID remote,RmiContext rmiContext,int channel,string name,string itemData);
	public RequestIntensifyDelegate RequestIntensify = delegate(HostID remote,RmiContext rmiContext,int channel,string name,string itemData) 
	{ return false; };
	public delegate bool RequestJackpotDelegate(HostID remote,RmiContext rmiContext,int channel,string name,string place,int count,int type);
	public RequestJackpotDelegate RequestJackpot = delegate(HostID remote,RmiContext rmiContext,int channel,string name,string place,int count,int type) 
	{ return false; };
	public delegate bool RequestJoinChannelDelegate(HostID remote,RmiContext rmiContext,int channelFromChannelServer);
	public RequestJoinChannelDelegate RequestJoinChannel = delegate(HostID remote,RmiContext rmiContext,int channelFromChannelServer) 
	{ return false; };
	public delegate bool RequestLeaveChannelDelegate(HostID remote,RmiContext rmiContext);
	public RequestLeaveChannelDelegate RequestLeaveChannel = delegate(HostID remote,RmiContext rmiContext) 
	{ return false; };
	public delegate bool RequestMegaphoneDelegate(HostID remote,RmiContext rmiContext,int channel,string name,string msg);
	public RequestMegaphoneDelegate RequestMegaphone = delegate(HostID remote,RmiContext rmiContext,int channel,string name,string msg) 
	{ return false; };
	public delegate bool RequestRegisterInfoDelegate(HostID remote,RmiContext rmiContext,string mac_address);
	/// <summary>
	/// The default returns false like the others, so registration messages only produce a warning
	/// until the application assigns a handler.
	/// </summary>
	public RequestRegisterInfoDelegate RequestRegisterInfo = delegate(HostID remote,RmiContext rmiContext,string mac_address) 
	{ return false; };

	/// <summary>
	/// Returns true when the ID is one of this stub's cases and its handler ran, even if the
	/// handler returned false. Returns false, with ReadOffset restored, when the ID cannot be read
	/// or is outside 2001 to 2009. hostTag is passed unchanged into the context and both profiling
	/// summaries.
	/// </summary>
	public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
	{
		global::Nettention.Proud.HostID remote = pa.RemoteHostID;
		// HostID_None means the sender is unknown. The warning is shown, but dispatch still goes
		// on with that ID as the remote.
		if((long)(remote)==(long)(HostID.HostID_None))
			ShowUnknownHostIDWarning(remote);
			
		// Every later Read takes its value from this message and moves ReadOffset forward past it.
		Message __msg = pa.ReadOnlyMessage;
		// Saved so the read position can be rolled back when the ID cannot be read or matches no
		// case.
		int readOffsetOld = __msg.ReadOffset;
		
		RmiID messageID = (RmiID)0;
		// The RmiID is the first field of every message. A message too short to hold it is
		// rejected before any case runs.
		if(!__msg.Read(out messageID))
		{
			__msg.ReadOffset = readOffsetOld;
			return false;
		}
		switch(messageID)
		{
		// RequestRegisterInfo, ID 2001, carries one string. Every case follows the same steps:
		// build the context, read the parameters, post-check, optional log, before-hook, timed
		// handler call, after-hook.
		case (RmiID)2001:
			{
				// read parameters.
				global::Nettention.Proud.RmiContext rmiContext = new global::Nettention.Proud.RmiContext();
				// The context copies the delivery details of the received message, so handlers can
				// see the sender, whether the message was relayed, and its encryption and
				// compression modes.
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				string mac_address;
				// Parameters must be read with the same types and in the same order as the sender
				// wrote them. Otherwise every later field is read from the wrong position.
				Marshaler.Read(__msg, out mac_address);
				// Runs once the last parameter has been read and before any handler or hook,
				// passing the request name along with the message.
				core.PostCheckReadMessage(__msg, RmiName_RequestRegisterInfo);
				if(enableNotifyCallFromStub)
				{
					// For this request, the log text is the address string followed by one
					// trailing comma.
					string rmiLogText = string.Empty;
					rmiLogText += mac_address.ToString()+",";
					NotifyCallFromStub((RmiID)2001, RmiName_RequestRegisterInfo,rmiLogText);
				}
				
				if(enableStubProfiling)
				{
					BeforeRmiSummary before_summary = new BeforeRmiSummary();
					before_summary.rmiID = (RmiID)2001;
					before_summary.rmiName = RmiName_RequestRegisterInfo;
					before_summary.hostID = remote;
					before_summary.hostTag = hostTag;
					BeforeRmiInvocation(before_summary);
				}

				// The start time is taken whether or not profiling is on. The clock gives
				// milliseconds, so a start at 1000 and an end at 1004 gives an elapsedTime of 4.
				long beginTime = PreciseCurrentTime.GetTimeMs();
				bool __ret = RequestRegisterInfo( remote,rmiContext , mac_address );
				// A false result only produces a warning. The case still returns true because the
				// ID was recognised and its parameters were consumed.
				if(__ret==false)
					core.ShowNotImplementedRmiWarning(RmiName_RequestRegisterInfo);

				// The after-hook is built after the warning, so elapsedTime covers both the
				// handler and the warning.
				if(enableStubProfiling)
				{
					AfterRmiSummary after_summary = new AfterRmiSummary();
					after_summary.rmiID = (RmiID)2001;
					after_summary.rmiName = RmiName_RequestRegisterInfo;
					after_summary.hostID = remote;
					after_summary.hostTag = hostTag;
					after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - beginTime;
					AfterRmiInvocation(after_summary);
				}
			}
			// Returning true tells the caller this stub has dealt with the message.
			return true;
		// RequestMegaphone, ID 2002: an int channel, then the name and msg strings, read in that
		// order.
		case (RmiID)2002:
			{
				// read parameters.
				global::Nettention.Proud.RmiContext rmiContext = new global::Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				int channel;
				Marshaler.Read(__msg, out channel);
				string name;
				Marshaler.Read(__msg, out name);
				string msg;
				Marshaler.Read(__msg, out msg);
				core.PostCheckReadMessage(__msg, RmiName_RequestMegaphone);
				if(enableNotifyCallFromStub)
				{
					string rmiLogText = string.Empty;
					rmiLogText += channel.ToString()+",";
					rmiLogText += name.ToString()+",";
					rmiLogText += msg.ToString()+",";
					NotifyCallFromStub((RmiID)2002, RmiName_RequestMegaphone,rmiLogText);
				}
				
				if(enableStubProfiling)
				{
					BeforeRmiSummary before_summary = new BeforeRmiSummary();
					before_summary.rmiID = (RmiID)2002;
					before_summary.rmiName = RmiName_RequestMegaphone;
					before_summary.hostID = remote;
					before_summary.hostTag = hostTag;
					BeforeRmiInvocation(before_summary);
				}

				long beginTime = PreciseCurrentTime.GetTimeMs();
				bool __ret = RequestMegaphone( remote,rmiContext, channel , name , msg );
				if(__ret==false)
					core.ShowNotImplementedRmiWarning(RmiName_RequestMegaphone);

				if(enableStubProfiling)
				{
					AfterRmiSummary after_summary = new AfterRmiSummary();
					after_summary.rmiID = (RmiID)2002;
					after_summary.rmiName = RmiName_RequestMegaphone;
					after_summary.hostID = remote;
					after_summary.hostTag = hostTag;
					after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - beginTime;
					AfterRmiInvocation(after_summary);
				}
			}
			return true;
		// RequestJackpot, ID 2003: five fields, namely channel, name, place, count and type, with
		// the two ints last.
		case (RmiID)2003:
			{
				// read parameters.
				global::Nettention.Proud.RmiContext rmiContext = new global::Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				int channel;
				Marshaler.Read(__msg, out channel);
				string name;
				Marshaler.Read(__msg, out name);
				string place;
				Marshaler.Read(__msg, out place);
				int count;
				Marshaler.Read(__msg, out count);
				int type;
				Marshaler.Read(__msg, out type);
				core.PostCheckReadMessage(__msg, RmiName_RequestJackpot);
				if(enableNotifyCallFromStub)
				{
					// Each parameter is written with ToString and a trailing comma. For channel 3,
					// name "a", place "b", count 5 and type 1, the text is "3,a,b,5,1,".
					string rmiLogText = string.Empty;
					rmiLogText += channel.ToString()+",";
					rmiLogText += name.ToString()+",";
					rmiLogText += place.ToString()+",";
					rmiLogText += count.ToString()+",";
					rmiLogText += type.ToString()+",";
					NotifyCallFromStub((RmiID)2003, RmiName_RequestJackpot,rmiLogText);
				}
				
				if(enableStubProfiling)
				{
					BeforeRmiSummary before_summary = new BeforeRmiSummary();
					before_summary.rmiID = (RmiID)2003;
					before_summary.rmiName = RmiName_RequestJackpot;
					before_summary.hostID = remote;
					before_summary.hostTag = hostTag;
					BeforeRmiInvocation(before_summary);
				}

				long beginTime = PreciseCurrentTime.GetTimeMs();
				bool __ret = RequestJackpot( remote,rmiContext, channel , name , place , count , type );
				if(__ret==false)
					core.ShowNotImplementedRmiWarning(RmiName_RequestJackpot);

				if(enableStubProfiling)
				{
					AfterRmiSummary after_summary = new AfterRmiSummary();
					after_summary.rmiID = (RmiID)2003;
					after_summary.rmiName = RmiName_RequestJackpot;
					after_summary.hostID = remote;
					after_summary.hostTag = hostTag;
					after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - beginTime;
					AfterRmiInvocation(after_summary);
				}
			}
			return true;
		// RequestGetItem, ID 2004: the same leading channel and name as 2002 and 2003, then
		// itemData and place.
		case (RmiID)2004:
			{
				// read parameters.
				global::Nettention.Proud.RmiContext rmiContext = new global::Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				int channel;
				Marshaler.Read(__msg, out channel);
				string name;
				Marshaler.Read(__msg, out name);
				string itemData;
				Marshaler.Read(__msg, out itemData);
				string place;
				Marshaler.Read(__msg, out place);
				core.PostCheckReadMessage(__msg, RmiName_RequestGetItem);
				if(enableNotifyCallFromStub)
				{
					string rmiLogText = string.Empty;
					rmiLogText += channel.ToString()+",";
					rmiLogText += name.ToString()+",";
					rmiLogText += itemData.ToString()+",";
					rmiLogText += place.ToString()+",";
					NotifyCallFromStub((RmiID)2004, RmiName_RequestGetItem,rmiLogText);
				}
				
				if(enableStubProfiling)
				{
					BeforeRmiSummary before_summary = new BeforeRmiSummary();
					before_summary.rmiID = (RmiID)2004;
					before_summary.rmiName = RmiName_RequestGetItem;
					before_summary.hostID = remote;
					before_summary.hostTag = hostTag;
					BeforeRmiInvocation(before_summary);
				}

				long beginTime = PreciseCurrentTime.GetTimeMs();
				bool __ret = RequestGetItem( remote,rmiContext, channel , name , itemData , place );
				if(__ret==false)
					core.ShowNotImplementedRmiWarning(RmiName_RequestGetItem);

				if(enableStubProfiling)
				{
					AfterRmiSummary after_summary = new AfterRmiSummary();
					after_summary.rmiID = (RmiID)2004;
					after_summary.rmiName = RmiName_RequestGetItem;
					after_summary.hostID = remote;
					after_summary.hostTag = hostTag;
					after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - beginTime;
					AfterRmiInvocation(after_summary);
				}
			}
			return true;
		// RequestIntensify, ID 2005: channel, name and itemData, the same as 2004 without place.
		case (RmiID)2005:
			{
				// read parameters.
				global::Nettention.Proud.RmiContext rmiContext = new global::Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				int channel;
				Marshaler.Read(__msg, out channel);
				string name;
				Marshaler.Read(__msg, out name);
				string itemData;
				Marshaler.Read(__msg, out itemData);
				core.PostCheckReadMessage(__msg, RmiName_RequestIntensify);
				if(enableNotifyCallFromStub)
				{
					string rmiLogText = string.Empty;
					rmiLogText += channel.ToString()+",";
					rmiLogText += name.ToString()+",";
					rmiLogText += itemData.ToString()+",";
					NotifyCallFromStub((RmiID)2005, RmiName_RequestIntensify,rmiLogText);
				}
				
				if(enableStubProfiling)
				{
					BeforeRmiSummary before_summary = new BeforeRmiSummary();
					before_summary.rmiID = (RmiID)2005;
					before_summary.rmiName = RmiName_RequestIntensify;
					before_summary.hostID = remote;
					before_summary.hostTag = hostTag;
					BeforeRmiInvocation(before_summary);
				}

				long beginTime = PreciseCurrentTime.GetTimeMs();
				bool __ret = RequestIntensify( remote,rmiContext, channel , name , itemData );
				if(__ret==false)
					core.ShowNotImplementedRmiWarning(RmiName_RequestIntensify);

				if(enableStubProfiling)
				{
					AfterRmiSummary after_summary = new AfterRmiSummary();
					after_summary.rmiID = (RmiID)2005;
					after_summary.rmiName = RmiName_RequestIntensify;
					after_summary.hostID = remote;
					after_summary.hostTag = hostTag;
					after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - beginTime;
					AfterRmiInvocation(after_summary);
				}
			}
			return true;
		// RequestGMMessage, ID 2006: a single msg string with no channel or name.
		case (RmiID)2006:
			{
				// read parameters.
				global::Nettention.Proud.RmiContext rmiContext = new global::Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				string msg;
				Marshaler.Read(__msg, out msg);
				core.PostCheckReadMessage(__msg, RmiName_RequestGMMessage);
				if(enableNotifyCallFromStub)
				{
					string rmiLogText = string.Empty;
					rmiLogText += msg.ToString()+",";
					NotifyCallFromStub((RmiID)2006, RmiName_RequestGMMessage,rmiLogText);
				}
				
				if(enableStubProfiling)
				{
					BeforeRmiSummary before_summary = new BeforeRmiSummary();
					before_summary.rmiID = (RmiID)2006;
					before_summary.rmiName = RmiName_RequestGMMessage;
					before_summary.hostID = remote;
					before_summary.hostTag = hostTag;
					BeforeRmiInvocation(before_summary);
				}

				long beginTime = PreciseCurrentTime.GetTimeMs();
				bool __ret = RequestGMMessage( remote,rmiContext , msg );
				if(__ret==false)
					core.ShowNotImplementedRmiWarning(RmiName_RequestGMMessage);

				if(enableStubProfiling)
				{
					AfterRmiSummary after_summary = new AfterRmiSummary();
					after_summary.rmiID = (RmiID)2006;
					after_summary.rmiName = RmiName_RequestGMMessage;
					after_summary.hostID = remote;
					after_summary.hostTag = hostTag;
					after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - beginTime;
					AfterRmiInvocation(after_summary);
				}
			}
			return true;
		// RequestJoinChannel, ID 2007: a single int, passed to the handler as
		// channelFromChannelServer.
		case (RmiID)2007:
			{
				// read parameters.
				global::Nettention.Proud.RmiContext rmiContext = new global::Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				int channelFromChannelServer;
				Marshaler.Read(__msg, out channelFromChannelServer);
				core.PostCheckReadMessage(__msg, RmiName_RequestJoinChannel);
				if(enableNotifyCallFromStub)
				{
					string rmiLogText = string.Empty;
					rmiLogText += channelFromChannelServer.ToString()+",";
					NotifyCallFromStub((RmiID)2007, RmiName_RequestJoinChannel,rmiLogText);
				}
				
				if(enableStubProfiling)
				{
					BeforeRmiSummary before_summary = new BeforeRmiSummary();
					before_summary.rmiID = (RmiID)2007;
					before_summary.rmiName = RmiName_RequestJoinChannel;
					before_summary.hostID = remote;
					before_summary.hostTag = hostTag;
					BeforeRmiInvocation(before_summary);
				}

				long beginTime = PreciseCurrentTime.GetTimeMs();
				bool __ret = RequestJoinChannel( remote,rmiContext, channelFromChannelServer );
				if(__ret==false)
					core.ShowNotImplementedRmiWarning(RmiName_RequestJoinChannel);

				if(enableStubProfiling)
				{
					AfterRmiSummary after_summary = new AfterRmiSummary();
					after_summary.rmiID = (RmiID)2007;
					after_summary.rmiName = RmiName_RequestJoinChannel;
					after_summary.hostID = remote;
					after_summary.hostTag = hostTag;
					after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - beginTime;
					AfterRmiInvocation(after_summary);
				}
			}
			return true;
		// RequestLeaveChannel, ID 2008, has no parameters. The post-check runs straight after the
		// ID is read, and the log text stays empty.
		case (RmiID)2008:
			{
				// read parameters.
				global::Nettention.Proud.RmiContext rmiContext = new global::Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				core.PostCheckReadMessage(__msg, RmiName_RequestLeaveChannel);
				if(enableNotifyCallFromStub)
				{
					string rmiLogText = string.Empty;
					NotifyCallFromStub((RmiID)2008, RmiName_RequestLeaveChannel,rmiLogText);
				}
				
				if(enableStubProfiling)
				{
					BeforeRmiSummary before_summary = new BeforeRmiSummary();
					before_summary.rmiID = (RmiID)2008;
					before_summary.rmiName = RmiName_RequestLeaveChannel;
					before_summary.hostID = remote;
					before_summary.hostTag = hostTag;
					BeforeRmiInvocation(before_summary);
				}

				long beginTime = PreciseCurrentTime.GetTimeMs();
				bool __ret = RequestLeaveChannel( remote,rmiContext  );
				if(__ret==false)
					core.ShowNotImplementedRmiWarning(RmiName_RequestLeaveChannel);

				if(enableStubProfiling)
				{
					AfterRmiSummary after_summary = new AfterRmiSummary();
					after_summary.rmiID = (RmiID)2008;
					after_summary.rmiName = RmiName_RequestLeaveChannel;
					after_summary.hostID = remote;
					after_summary.hostTag = hostTag;
					after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - beginTime;
					AfterRmiInvocation(after_summary);
				}
			}
			return true;
		// RequestChangeChannel, ID 2009: a single int, passed to the handler as
		// channelFromChatServer.
		case (RmiID)2009:
			{
				// read parameters.
				global::Nettention.Proud.RmiContext rmiContext = new global::Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				int channelFromChatServer;
				Marshaler.Read(__msg, out channelFromChatServer);
				core.PostCheckReadMessage(__msg, RmiName_RequestChangeChannel);
				if(enableNotifyCallFromStub)
				{
					string rmiLogText = string.Empty;
					rmiLogText += channelFromChatServer.ToString()+",";
					NotifyCallFromStub((RmiID)2009, RmiName_RequestChangeChannel,rmiLogText);
				}
				
				if(enableStubProfiling)
				{
					BeforeRmiSummary before_summary = new BeforeRmiSummary();
					before_summary.rmiID = (RmiID)2009;
					before_summary.rmiName = RmiName_RequestChangeChannel;
					before_summary.hostID = remote;
					before_summary.hostTag = hostTag;
					BeforeRmiInvocation(before_summary);
				}

				long beginTime = PreciseCurrentTime.GetTimeMs();
				bool __ret = RequestChangeChannel( remote,rmiContext, channelFromChatServer );
				if(__ret==false)
					core.ShowNotImplementedRmiWarning(RmiName_RequestChangeChannel);

				if(enableStubProfiling)
				{
					AfterRmiSummary after_summary = new AfterRmiSummary();
					after_summary.rmiID = (RmiID)2009;
					after_summary.rmiName = RmiName_RequestChangeChannel;
					after_summary.hostID = remote;
					after_summary.hostTag = hostTag;
					after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - beginTime;
					AfterRmiInvocation(after_summary);
				}
			}
			return true;

		// Any other ID, including the 3001 to 3008 range of HSWorldChatS2C, is not handled here
		// and is left for the caller.
		default:
			__msg.ReadOffset = readOffsetOld;
			return false;
		}
	}
	/// <summary>
	/// Common resolves inside the HSWorldChatC2S namespace here, so this list comes from a
	/// different class than HSWorldChatS2C.Common.
	/// </summary>
	public override RmiID[] GetRmiIDList{ get{ return Common.RmiIDList;} }
}
}
