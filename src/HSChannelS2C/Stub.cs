/*
 * Receives server-to-client remote calls for this channel protocol and hands each one to a handler
 * field that the owner can replace. ProcessReceivedMessage reads a leading RmiID from the incoming
 * message and picks the matching case. That case reads the call's parameters in a fixed order and
 * invokes the handler with the sender's HostID and a new RmiContext. Every handler field starts as
 * a lambda returning false, which the dispatcher reports through the core's not-implemented
 * warning, so the owner must assign real handlers before messages arrive. Optional call logging
 * and before/after profiling hooks wrap each handler, switched by enableNotifyCallFromStub and
 * enableStubProfiling from the RmiStub base.
 */
using Nettention.Proud;

namespace HSChannelS2C
{ // namespace HSChannelS2C
	/// <summary>
	/// Derives from RmiStub; the two overrides at the bottom, ProcessReceivedMessage and
	/// GetRmiIDList, are the entry points the base type defines. Being internal, only code in this
	/// assembly can create it and assign its handler and hook fields.
	/// </summary>
	internal class Stub : Nettention.Proud.RmiStub
	{ 
		/// <summary>
		/// Each handler delegate takes the sending host and the per-call context first, then the
		/// call's own parameters in exactly the order its case reads them from the message.
		/// Returning false tells the dispatcher the call was not handled.
		/// </summary>
		public delegate bool NotifyRegisterInfoDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, Nettention.Proud.HostID registerHostID, string serverVersion, int errType);
		public delegate bool NotifyJoinChannelDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int channel, Nettention.Proud.HostID groupID, int error);
		public delegate bool NotifyChangeChannelDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int channel, Nettention.Proud.HostID groupID, int error);
		public delegate bool NotifySecretResultDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, Nettention.Proud.HostID toHostID, string toName, int error);
		public delegate bool NotifySecretMessageDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, Nettention.Proud.HostID fromHostID, string fromName, string message);
		public delegate bool NotifyBossRaidStatusDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int RaidSeq, int RaidCode, int Status, int RaidStartTime);
		public delegate bool NotifyFishingJoinDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int charSeq, int rodCode, int posIndex);
		/// <summary>
		/// This call carries no payload, so its case reads nothing after the RmiID.
		/// </summary>
		public delegate bool NotifyFishingJoinFailedDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);
		public delegate bool NotifyFishingExitDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int charSeq);
		/// <summary>
		/// The only delegate with a collection parameter; its case reads the list with a different
		/// Marshaler overload from the other cases.
		/// </summary>
		public delegate bool NotifyAnglerListDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, System.Collections.Generic.List<Angler> angler);
		public delegate bool NotifyPartyFriendInviteDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string sendCharName, int sendCharSeq, int sendCharClassCode, int sendCharNormalLevel, int sendCharParagonLevel, int stageCode);
		public delegate bool NotifyPartyFriendInviteResponseDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int sendCharSeq, int response);
		
		/// <summary>
		/// These names are passed to the core's post-read check and not-implemented warning, the
		/// optional call log and the profiling summaries. Dispatch itself goes by the numeric IDs
		/// below, so renaming one of these changes only what gets reported.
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
		/// ProcessReceivedMessage compares the RmiID read from the front of each message against
		/// these twelve consecutive values, 3001 through 3012. A message carrying any other ID
		/// falls to the default case and is rejected with its read offset restored.
		/// </summary>
		const RmiID RmiID_NotifyRegisterInfo = (RmiID)3001;
		const RmiID RmiID_NotifyJoinChannel = (RmiID)3002;
		const RmiID RmiID_NotifyChangeChannel = (RmiID)3003;
		const RmiID RmiID_NotifySecretResult = (RmiID)3004;
		const RmiID RmiID_NotifySecretMessage = (RmiID)3005;
		const RmiID RmiID_NotifyBossRaidStatus = (RmiID)3006;
		const RmiID RmiID_NotifyFishingJoin = (RmiID)3007;
		const RmiID RmiID_NotifyFishingJoinFailed = (RmiID)3008;
		const RmiID RmiID_NotifyFishingExit = (RmiID)3009;
		const RmiID RmiID_NotifyAnglerList = (RmiID)3010;
		const RmiID RmiID_NotifyPartyFriendInvite = (RmiID)3011;
		const RmiID RmiID_NotifyPartyFriendInviteResponse = (RmiID)3012;
		/// <summary>
		/// Alias of the first call's name.
		/// </summary>
		const string RmiName_First = RmiName_NotifyRegisterInfo;
		/// <summary>
		/// Profiling hook run after a handler returns, only while enableStubProfiling is set. The
		/// default body does nothing, so profiling with no hook assigned costs only the summary
		/// allocation and the clock reads.
		/// </summary>
		public AfterRmiInvocationDelegate AfterRmiInvocation = (AfterRmiSummary summary) =>
		{
		};
		/// <summary>
		/// Profiling hook run just before a handler, only while enableStubProfiling is set. Its
		/// summary has ID, name, sender and hostTag but no timing, and it runs outside the measured
		/// interval.
		/// </summary>
		public BeforeRmiInvocationDelegate BeforeRmiInvocation = (BeforeRmiSummary summary) =>
		{
		};
		/// <summary>
		/// The default returns false, so until the owner assigns a real handler every received
		/// NotifyRegisterInfo triggers ShowNotImplementedRmiWarning. A replacement should return
		/// true once it has processed the call to suppress that warning.
		/// </summary>
		public NotifyRegisterInfoDelegate NotifyRegisterInfo = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, Nettention.Proud.HostID registerHostID, string serverVersion, int errType) =>
		{
			return false;
		};
		/// <summary>
		/// Same false-returning default as every other handler field; assigning null here would
		/// make the dispatcher's call throw instead of warn.
		/// </summary>
		public NotifyJoinChannelDelegate NotifyJoinChannel = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int channel, Nettention.Proud.HostID groupID, int error) =>
		{
			return false;
		};
		/// <summary>
		/// Shares its parameter list with NotifyJoinChannel, but it is a separate field, so each
		/// call needs its own handler assigned.
		/// </summary>
		public NotifyChangeChannelDelegate NotifyChangeChannel = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int channel, Nettention.Proud.HostID groupID, int error) =>
		{
			return false;
		};
		/// <summary>
		/// Default handler; a real one receives the target host, target name and error code read
		/// from the message.
		/// </summary>
		public NotifySecretResultDelegate NotifySecretResult = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, Nettention.Proud.HostID toHostID, string toName, int error) =>
		{
			return false;
		};
		/// <summary>
		/// Default handler; a real one receives the sender's host ID, the sender's name and the
		/// message text as read.
		/// </summary>
		public NotifySecretMessageDelegate NotifySecretMessage = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, Nettention.Proud.HostID fromHostID, string fromName, string message) =>
		{
			return false;
		};
		/// <summary>
		/// Default handler; the four ints reach a real handler unconverted, including
		/// RaidStartTime.
		/// </summary>
		public NotifyBossRaidStatusDelegate NotifyBossRaidStatus = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int RaidSeq, int RaidCode, int Status, int RaidStartTime) =>
		{
			return false;
		};
		public NotifyFishingJoinDelegate NotifyFishingJoin = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int charSeq, int rodCode, int posIndex) =>
		{
			return false;
		};
		/// <summary>
		/// Default for the only call with no payload parameters; a real handler sees just the
		/// sender and context.
		/// </summary>
		public NotifyFishingJoinFailedDelegate NotifyFishingJoinFailed = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext) =>
		{
			return false;
		};
		public NotifyFishingExitDelegate NotifyFishingExit = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int charSeq) =>
		{
			return false;
		};
		/// <summary>
		/// Default handler; the list passed to a real one is the object produced by the marshaler
		/// for this message.
		/// </summary>
		public NotifyAnglerListDelegate NotifyAnglerList = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, System.Collections.Generic.List<Angler> angler) =>
		{
			return false;
		};
		public NotifyPartyFriendInviteDelegate NotifyPartyFriendInvite = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string sendCharName, int sendCharSeq, int sendCharClassCode, int sendCharNormalLevel, int sendCharParagonLevel, int stageCode) =>
		{
			return false;
		};
		/// <summary>
		/// Default handler for the last of the twelve calls; like the others it returns false until
		/// replaced.
		/// </summary>
		public NotifyPartyFriendInviteResponseDelegate NotifyPartyFriendInviteResponse = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int sendCharSeq, int response) =>
		{
			return false;
		};
		/// <summary>
		/// Decodes one received message and dispatches it. It returns true when the leading RmiID
		/// matches one of the twelve known calls and false otherwise. A true result means only that
		/// the ID was recognised: it stays true even when the handler returns false. hostTag is not
		/// interpreted here, only copied into the context and the profiling summaries.
		/// </summary>
		public override bool ProcessReceivedMessage(Nettention.Proud.ReceivedMessage pa, object hostTag)
		{
			// This sender ID goes to the handler and to both profiling summaries; the context's
			// sentFrom is filled from the same property.
			Nettention.Proud.HostID eventSender = pa.RemoteHostID;
			// A sender of HostID_None only raises a warning; dispatch still continues with that
			// value as eventSender.
			if (eventSender == Nettention.Proud.HostID.HostID_None)
			{
				base.ShowUnknownHostIDWarning(eventSender);
			}
			// Every Marshaler.Read below advances this message's ReadOffset, which is why the
			// rewinds need the position saved on the next line.
			Nettention.Proud.Message msg = pa.ReadOnlyMessage;
			// Saved before the RmiID is consumed, so both rejection paths can put the message back
			// exactly where it started for whatever called this method.
			int readOffset = msg.ReadOffset;
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)0;
			// A message too short to hold an RmiID is rejected here, with the offset restored,
			// before any context, hook or handler is involved.
			if (msg.Read(out rmiID) == false)
			{
				msg.ReadOffset = readOffset;
				return false;
			}

            // Every case follows the same sequence: build the context, read the parameters, run
            // the post-read check, then the optional call log, the optional before-hook, the timed
            // handler call, the warning on false, and the optional after-hook. Reads must stay in
            // declaration order because the marshaler consumes the message sequentially.
            switch (rmiID)
			{
			case RmiID_NotifyRegisterInfo: // NotifyRegisterInfo
				{
					// A new context per call records the sender and how the message was carried:
					// relayed flag, encryption mode and compression mode. Handlers can then
					// inspect delivery details without the ReceivedMessage.
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
				
			
					// Read strictly in this order: host ID, then version string, then error code.
					// Reordering these reads would assign the wrong bytes to each variable.
					Nettention.Proud.HostID registerHostID;
					Nettention.Proud.Marshaler.Read(msg, out registerHostID);
					string serverVersion;
					Nettention.Proud.Marshaler.Read(msg, out serverVersion);
					int errType;
					Nettention.Proud.Marshaler.Read(msg, out errType);
				
					// Runs after the last parameter is read and before any log, hook or handler,
					// and passes the call's name so the core can report against this particular
					// RMI.
					base.core.PostCheckReadMessage(msg, RmiName_NotifyRegisterInfo);
				
					// The log text is each parameter's ToString followed by a comma, the last one
					// included. It is built only while the flag is set, so the concatenation costs
					// nothing otherwise.
					if(enableNotifyCallFromStub)
					{
						string strLog = string.Empty;
						
						strLog+= registerHostID.ToString()+",";
						strLog+= serverVersion.ToString()+",";
						strLog+= errType.ToString()+",";
						NotifyCallFromStub(RmiID_NotifyRegisterInfo, RmiName_NotifyRegisterInfo, strLog);
					}
				
					// Built and passed only while profiling is enabled; the before-hook cannot
					// affect the arguments already read.
					if (enableStubProfiling)
					{
						BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
						beforeRmiSummary.rmiID = RmiID_NotifyRegisterInfo;
						beforeRmiSummary.rmiName = RmiName_NotifyRegisterInfo;
						beforeRmiSummary.hostID = eventSender;
						beforeRmiSummary.hostTag= hostTag;
						BeforeRmiInvocation(beforeRmiSummary);
					}
				
				    // The start time is taken after the before-hook. elapsedTime therefore covers
				    // the handler, plus the not-implemented warning when it fires, but not the
				    // hook itself.
				    long __timeExecStarted = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyRegisterInfo(eventSender,rmiContext, registerHostID, serverVersion, errType );
					// A false return only produces a warning: the message still counts as
					// processed and the method returns true.
					if (__ret == false)
					{
						base.core.ShowNotImplementedRmiWarning(RmiName_NotifyRegisterInfo);
					}
					// The after-hook gets the same identifying fields as the before-hook plus the
					// elapsed time.
					if (enableStubProfiling)
					{
						AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
						afterRmiSummary.rmiID = RmiID_NotifyRegisterInfo;
						afterRmiSummary.rmiName = RmiName_NotifyRegisterInfo;
						afterRmiSummary.hostID = eventSender;
						afterRmiSummary.hostTag= hostTag;
						// In milliseconds: started at 1000 and finished at 1004 gives 4, and a
						// handler that completes within the same millisecond reports 0.
						afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __timeExecStarted ;
						AfterRmiInvocation(afterRmiSummary);
					}
				}
				break;
			case RmiID_NotifyJoinChannel: // NotifyJoinChannel
				{
					// Each case builds its own context because the variable is scoped to that
					// case's braces.
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
				
			
					// Channel number, group host ID and error code, read in that order.
					int channel;
					Nettention.Proud.Marshaler.Read(msg, out channel);
					Nettention.Proud.HostID groupID;
					Nettention.Proud.Marshaler.Read(msg, out groupID);
					int error;
					Nettention.Proud.Marshaler.Read(msg, out error);
				
					base.core.PostCheckReadMessage(msg, RmiName_NotifyJoinChannel);
				
					if(enableNotifyCallFromStub)
					{
						string strLog = string.Empty;
						
						strLog+= channel.ToString()+",";
						strLog+= groupID.ToString()+",";
						strLog+= error.ToString()+",";
						NotifyCallFromStub(RmiID_NotifyJoinChannel, RmiName_NotifyJoinChannel, strLog);
					}
				
					if (enableStubProfiling)
					{
						BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
						beforeRmiSummary.rmiID = RmiID_NotifyJoinChannel;
						beforeRmiSummary.rmiName = RmiName_NotifyJoinChannel;
						beforeRmiSummary.hostID = eventSender;
						beforeRmiSummary.hostTag= hostTag;
						BeforeRmiInvocation(beforeRmiSummary);
					}
				
				    long __timeExecStarted = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// The handler receives the three values exactly as read, in the same order.
					bool __ret = NotifyJoinChannel(eventSender,rmiContext, channel, groupID, error );
					if (__ret == false)
					{
						base.core.ShowNotImplementedRmiWarning(RmiName_NotifyJoinChannel);
					}
					if (enableStubProfiling)
					{
						AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
						afterRmiSummary.rmiID = RmiID_NotifyJoinChannel;
						afterRmiSummary.rmiName = RmiName_NotifyJoinChannel;
						afterRmiSummary.hostID = eventSender;
						afterRmiSummary.hostTag= hostTag;
						afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __timeExecStarted ;
						AfterRmiInvocation(afterRmiSummary);
					}
				}
				break;
			case RmiID_NotifyChangeChannel: // NotifyChangeChannel
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
				
			
					// Same wire layout as NotifyJoinChannel, three fields in the same order; only
					// the RmiID and the handler field tell the two calls apart.
					int channel;
					Nettention.Proud.Marshaler.Read(msg, out channel);
					Nettention.Proud.HostID groupID;
					Nettention.Proud.Marshaler.Read(msg, out groupID);
					int error;
					Nettention.Proud.Marshaler.Read(msg, out error);
				
					base.core.PostCheckReadMessage(msg, RmiName_NotifyChangeChannel);
				
					if(enableNotifyCallFromStub)
					{
						string strLog = string.Empty;
						
						strLog+= channel.ToString()+",";
						strLog+= groupID.ToString()+",";
						strLog+= error.ToString()+",";
						NotifyCallFromStub(RmiID_NotifyChangeChannel, RmiName_NotifyChangeChannel, strLog);
					}
				
					if (enableStubProfiling)
					{
						BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
						beforeRmiSummary.rmiID = RmiID_NotifyChangeChannel;
						beforeRmiSummary.rmiName = RmiName_NotifyChangeChannel;
						beforeRmiSummary.hostID = eventSender;
						beforeRmiSummary.hostTag= hostTag;
						BeforeRmiInvocation(beforeRmiSummary);
					}
				
				    long __timeExecStarted = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyChangeChannel(eventSender,rmiContext, channel, groupID, error );
					if (__ret == false)
					{
						base.core.ShowNotImplementedRmiWarning(RmiName_NotifyChangeChannel);
					}
					if (enableStubProfiling)
					{
						AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
						afterRmiSummary.rmiID = RmiID_NotifyChangeChannel;
						afterRmiSummary.rmiName = RmiName_NotifyChangeChannel;
						afterRmiSummary.hostID = eventSender;
						afterRmiSummary.hostTag= hostTag;
						afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __timeExecStarted ;
						AfterRmiInvocation(afterRmiSummary);
					}
				}
				break;
			case RmiID_NotifySecretResult: // NotifySecretResult
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
				
			
					// Target host ID, target name and error code, in that order.
					Nettention.Proud.HostID toHostID;
					Nettention.Proud.Marshaler.Read(msg, out toHostID);
					string toName;
					Nettention.Proud.Marshaler.Read(msg, out toName);
					int error;
					Nettention.Proud.Marshaler.Read(msg, out error);
				
					base.core.PostCheckReadMessage(msg, RmiName_NotifySecretResult);
				
					if(enableNotifyCallFromStub)
					{
						string strLog = string.Empty;
						
						strLog+= toHostID.ToString()+",";
						strLog+= toName.ToString()+",";
						strLog+= error.ToString()+",";
						NotifyCallFromStub(RmiID_NotifySecretResult, RmiName_NotifySecretResult, strLog);
					}
				
					if (enableStubProfiling)
					{
						BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
						beforeRmiSummary.rmiID = RmiID_NotifySecretResult;
						beforeRmiSummary.rmiName = RmiName_NotifySecretResult;
						beforeRmiSummary.hostID = eventSender;
						beforeRmiSummary.hostTag= hostTag;
						BeforeRmiInvocation(beforeRmiSummary);
					}
				
				    long __timeExecStarted = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifySecretResult(eventSender,rmiContext, toHostID, toName, error );
					if (__ret == false)
					{
						base.core.ShowNotImplementedRmiWarning(RmiName_NotifySecretResult);
					}
					if (enableStubProfiling)
					{
						AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
						afterRmiSummary.rmiID = RmiID_NotifySecretResult;
						afterRmiSummary.rmiName = RmiName_NotifySecretResult;
						afterRmiSummary.hostID = eventSender;
						afterRmiSummary.hostTag= hostTag;
						afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __timeExecStarted ;
						AfterRmiInvocation(afterRmiSummary);
					}
				}
				break;
			case RmiID_NotifySecretMessage: // NotifySecretMessage
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
				
			
					// Sender host ID, sender name and message text, in that order; the two strings
					// are read back to back.
					Nettention.Proud.HostID fromHostID;
					Nettention.Proud.Marshaler.Read(msg, out fromHostID);
					string fromName;
					Nettention.Proud.Marshaler.Read(msg, out fromName);
					string message;
					Nettention.Proud.Marshaler.Read(msg, out message);
				
					base.core.PostCheckReadMessage(msg, RmiName_NotifySecretMessage);
				
					if(enableNotifyCallFromStub)
					{
						string strLog = string.Empty;
						
						strLog+= fromHostID.ToString()+",";
						strLog+= fromName.ToString()+",";
						strLog+= message.ToString()+",";
						NotifyCallFromStub(RmiID_NotifySecretMessage, RmiName_NotifySecretMessage, strLog);
					}
				
					if (enableStubProfiling)
					{
						BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
						beforeRmiSummary.rmiID = RmiID_NotifySecretMessage;
						beforeRmiSummary.rmiName = RmiName_NotifySecretMessage;
						beforeRmiSummary.hostID = eventSender;
						beforeRmiSummary.hostTag= hostTag;
						BeforeRmiInvocation(beforeRmiSummary);
					}
				
				    long __timeExecStarted = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifySecretMessage(eventSender,rmiContext, fromHostID, fromName, message );
					if (__ret == false)
					{
						base.core.ShowNotImplementedRmiWarning(RmiName_NotifySecretMessage);
					}
					if (enableStubProfiling)
					{
						AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
						afterRmiSummary.rmiID = RmiID_NotifySecretMessage;
						afterRmiSummary.rmiName = RmiName_NotifySecretMessage;
						afterRmiSummary.hostID = eventSender;
						afterRmiSummary.hostTag= hostTag;
						afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __timeExecStarted ;
						AfterRmiInvocation(afterRmiSummary);
					}
				}
				break;
			case RmiID_NotifyBossRaidStatus: // NotifyBossRaidStatus
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
				
			
					// Four ints in order: sequence, code, status and start time. RaidStartTime is
					// passed on as the raw int the message holds, with no conversion here.
					int RaidSeq;
					Nettention.Proud.Marshaler.Read(msg, out RaidSeq);
					int RaidCode;
					Nettention.Proud.Marshaler.Read(msg, out RaidCode);
					int Status;
					Nettention.Proud.Marshaler.Read(msg, out Status);
					int RaidStartTime;
					Nettention.Proud.Marshaler.Read(msg, out RaidStartTime);
				
					base.core.PostCheckReadMessage(msg, RmiName_NotifyBossRaidStatus);
				
					if(enableNotifyCallFromStub)
					{
						string strLog = string.Empty;
						
						strLog+= RaidSeq.ToString()+",";
						strLog+= RaidCode.ToString()+",";
						strLog+= Status.ToString()+",";
						strLog+= RaidStartTime.ToString()+",";
						NotifyCallFromStub(RmiID_NotifyBossRaidStatus, RmiName_NotifyBossRaidStatus, strLog);
					}
				
					if (enableStubProfiling)
					{
						BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
						beforeRmiSummary.rmiID = RmiID_NotifyBossRaidStatus;
						beforeRmiSummary.rmiName = RmiName_NotifyBossRaidStatus;
						beforeRmiSummary.hostID = eventSender;
						beforeRmiSummary.hostTag= hostTag;
						BeforeRmiInvocation(beforeRmiSummary);
					}
				
				    long __timeExecStarted = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyBossRaidStatus(eventSender,rmiContext, RaidSeq, RaidCode, Status, RaidStartTime );
					if (__ret == false)
					{
						base.core.ShowNotImplementedRmiWarning(RmiName_NotifyBossRaidStatus);
					}
					if (enableStubProfiling)
					{
						AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
						afterRmiSummary.rmiID = RmiID_NotifyBossRaidStatus;
						afterRmiSummary.rmiName = RmiName_NotifyBossRaidStatus;
						afterRmiSummary.hostID = eventSender;
						afterRmiSummary.hostTag= hostTag;
						afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __timeExecStarted ;
						AfterRmiInvocation(afterRmiSummary);
					}
				}
				break;
			case RmiID_NotifyFishingJoin: // NotifyFishingJoin
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
				
			
					// Character sequence, rod code and position index, in that order.
					int charSeq;
					Nettention.Proud.Marshaler.Read(msg, out charSeq);
					int rodCode;
					Nettention.Proud.Marshaler.Read(msg, out rodCode);
					int posIndex;
					Nettention.Proud.Marshaler.Read(msg, out posIndex);
				
					base.core.PostCheckReadMessage(msg, RmiName_NotifyFishingJoin);
				
					if(enableNotifyCallFromStub)
					{
						string strLog = string.Empty;
						
						// For example, with charSeq 7, rodCode 3 and posIndex 1 the log text
						// becomes "7,3,1,".
						strLog+= charSeq.ToString()+",";
						strLog+= rodCode.ToString()+",";
						strLog+= posIndex.ToString()+",";
						NotifyCallFromStub(RmiID_NotifyFishingJoin, RmiName_NotifyFishingJoin, strLog);
					}
				
					if (enableStubProfiling)
					{
						BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
						beforeRmiSummary.rmiID = RmiID_NotifyFishingJoin;
						beforeRmiSummary.rmiName = RmiName_NotifyFishingJoin;
						beforeRmiSummary.hostID = eventSender;
						beforeRmiSummary.hostTag= hostTag;
						BeforeRmiInvocation(beforeRmiSummary);
					}
				
				    long __timeExecStarted = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyFishingJoin(eventSender,rmiContext, charSeq, rodCode, posIndex );
					if (__ret == false)
					{
						base.core.ShowNotImplementedRmiWarning(RmiName_NotifyFishingJoin);
					}
					if (enableStubProfiling)
					{
						AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
						afterRmiSummary.rmiID = RmiID_NotifyFishingJoin;
						afterRmiSummary.rmiName = RmiName_NotifyFishingJoin;
						afterRmiSummary.hostID = eventSender;
						afterRmiSummary.hostTag= hostTag;
						afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __timeExecStarted ;
						AfterRmiInvocation(afterRmiSummary);
					}
				}
				break;
			case RmiID_NotifyFishingJoinFailed: // NotifyFishingJoinFailed
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
				
			
				
					// With no parameters, the post-read check runs straight after the RmiID has
					// been consumed.
					base.core.PostCheckReadMessage(msg, RmiName_NotifyFishingJoinFailed);
				
					if(enableNotifyCallFromStub)
					{
						string strLog = string.Empty;
						// The log text stays empty because there are no parameters to append.
						NotifyCallFromStub(RmiID_NotifyFishingJoinFailed, RmiName_NotifyFishingJoinFailed, strLog);
					}
				
					if (enableStubProfiling)
					{
						BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
						beforeRmiSummary.rmiID = RmiID_NotifyFishingJoinFailed;
						beforeRmiSummary.rmiName = RmiName_NotifyFishingJoinFailed;
						beforeRmiSummary.hostID = eventSender;
						beforeRmiSummary.hostTag= hostTag;
						BeforeRmiInvocation(beforeRmiSummary);
					}
				
				    long __timeExecStarted = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// Only the sender and context are passed, matching the parameterless delegate.
					bool __ret = NotifyFishingJoinFailed(eventSender,rmiContext );
					if (__ret == false)
					{
						base.core.ShowNotImplementedRmiWarning(RmiName_NotifyFishingJoinFailed);
					}
					if (enableStubProfiling)
					{
						AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
						afterRmiSummary.rmiID = RmiID_NotifyFishingJoinFailed;
						afterRmiSummary.rmiName = RmiName_NotifyFishingJoinFailed;
						afterRmiSummary.hostID = eventSender;
						afterRmiSummary.hostTag= hostTag;
						afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __timeExecStarted ;
						AfterRmiInvocation(afterRmiSummary);
					}
				}
				break;
			case RmiID_NotifyFishingExit: // NotifyFishingExit
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
				
			
					int charSeq;
					// A single int is the whole payload.
					Nettention.Proud.Marshaler.Read(msg, out charSeq);
				
					base.core.PostCheckReadMessage(msg, RmiName_NotifyFishingExit);
				
					if(enableNotifyCallFromStub)
					{
						string strLog = string.Empty;
						
						strLog+= charSeq.ToString()+",";
						NotifyCallFromStub(RmiID_NotifyFishingExit, RmiName_NotifyFishingExit, strLog);
					}
				
					if (enableStubProfiling)
					{
						BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
						beforeRmiSummary.rmiID = RmiID_NotifyFishingExit;
						beforeRmiSummary.rmiName = RmiName_NotifyFishingExit;
						beforeRmiSummary.hostID = eventSender;
						beforeRmiSummary.hostTag= hostTag;
						BeforeRmiInvocation(beforeRmiSummary);
					}
				
				    long __timeExecStarted = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyFishingExit(eventSender,rmiContext, charSeq );
					if (__ret == false)
					{
						base.core.ShowNotImplementedRmiWarning(RmiName_NotifyFishingExit);
					}
					if (enableStubProfiling)
					{
						AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
						afterRmiSummary.rmiID = RmiID_NotifyFishingExit;
						afterRmiSummary.rmiName = RmiName_NotifyFishingExit;
						afterRmiSummary.hostID = eventSender;
						afterRmiSummary.hostTag= hostTag;
						afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __timeExecStarted ;
						AfterRmiInvocation(afterRmiSummary);
					}
				}
				break;
			case RmiID_NotifyAnglerList: // NotifyAnglerList
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
				
			
					System.Collections.Generic.List<Angler> angler;
					// Read through the Proud.Marshaler overload for List<Angler>, unlike the
					// Nettention.Proud.Marshaler reads in the other cases. The list is the whole
					// remaining payload, so the post-read check follows directly.
					Proud.Marshaler.Read(msg, out angler);
				
					base.core.PostCheckReadMessage(msg, RmiName_NotifyAnglerList);
				
					if(enableNotifyCallFromStub)
					{
						string strLog = string.Empty;
						
						// List<T>.ToString returns the type name, so this log entry shows that
						// rather than the individual anglers.
						strLog+= angler.ToString()+",";
						NotifyCallFromStub(RmiID_NotifyAnglerList, RmiName_NotifyAnglerList, strLog);
					}
				
					if (enableStubProfiling)
					{
						BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
						beforeRmiSummary.rmiID = RmiID_NotifyAnglerList;
						beforeRmiSummary.rmiName = RmiName_NotifyAnglerList;
						beforeRmiSummary.hostID = eventSender;
						beforeRmiSummary.hostTag= hostTag;
						BeforeRmiInvocation(beforeRmiSummary);
					}
				
				    long __timeExecStarted = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyAnglerList(eventSender,rmiContext, angler );
					if (__ret == false)
					{
						base.core.ShowNotImplementedRmiWarning(RmiName_NotifyAnglerList);
					}
					if (enableStubProfiling)
					{
						AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
						afterRmiSummary.rmiID = RmiID_NotifyAnglerList;
						afterRmiSummary.rmiName = RmiName_NotifyAnglerList;
						afterRmiSummary.hostID = eventSender;
						afterRmiSummary.hostTag= hostTag;
						afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __timeExecStarted ;
						AfterRmiInvocation(afterRmiSummary);
					}
				}
				break;
			case RmiID_NotifyPartyFriendInvite: // NotifyPartyFriendInvite
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
				
			
					// Six parameters, a string first and then five ints. The handler call below
					// passes them in this same order.
					string sendCharName;
					Nettention.Proud.Marshaler.Read(msg, out sendCharName);
					int sendCharSeq;
					Nettention.Proud.Marshaler.Read(msg, out sendCharSeq);
					int sendCharClassCode;
					Nettention.Proud.Marshaler.Read(msg, out sendCharClassCode);
					int sendCharNormalLevel;
					Nettention.Proud.Marshaler.Read(msg, out sendCharNormalLevel);
					int sendCharParagonLevel;
					Nettention.Proud.Marshaler.Read(msg, out sendCharParagonLevel);
					int stageCode;
					Nettention.Proud.Marshaler.Read(msg, out stageCode);
				
					base.core.PostCheckReadMessage(msg, RmiName_NotifyPartyFriendInvite);
				
					if(enableNotifyCallFromStub)
					{
						string strLog = string.Empty;
						
						strLog+= sendCharName.ToString()+",";
						strLog+= sendCharSeq.ToString()+",";
						strLog+= sendCharClassCode.ToString()+",";
						strLog+= sendCharNormalLevel.ToString()+",";
						strLog+= sendCharParagonLevel.ToString()+",";
						strLog+= stageCode.ToString()+",";
						NotifyCallFromStub(RmiID_NotifyPartyFriendInvite, RmiName_NotifyPartyFriendInvite, strLog);
					}
				
					if (enableStubProfiling)
					{
						BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
						beforeRmiSummary.rmiID = RmiID_NotifyPartyFriendInvite;
						beforeRmiSummary.rmiName = RmiName_NotifyPartyFriendInvite;
						beforeRmiSummary.hostID = eventSender;
						beforeRmiSummary.hostTag= hostTag;
						BeforeRmiInvocation(beforeRmiSummary);
					}
				
				    long __timeExecStarted = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// Arguments go to the handler in the order they were read.
					bool __ret = NotifyPartyFriendInvite(eventSender,rmiContext, sendCharName, sendCharSeq, sendCharClassCode, sendCharNormalLevel, sendCharParagonLevel, stageCode );
					if (__ret == false)
					{
						base.core.ShowNotImplementedRmiWarning(RmiName_NotifyPartyFriendInvite);
					}
					if (enableStubProfiling)
					{
						AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
						afterRmiSummary.rmiID = RmiID_NotifyPartyFriendInvite;
						afterRmiSummary.rmiName = RmiName_NotifyPartyFriendInvite;
						afterRmiSummary.hostID = eventSender;
						afterRmiSummary.hostTag= hostTag;
						afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __timeExecStarted ;
						AfterRmiInvocation(afterRmiSummary);
					}
				}
				break;
			case RmiID_NotifyPartyFriendInviteResponse: // NotifyPartyFriendInviteResponse
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
				
			
					// The inviting character's sequence, then the response code, which is passed
					// through uninterpreted.
					int sendCharSeq;
					Nettention.Proud.Marshaler.Read(msg, out sendCharSeq);
					int response;
					Nettention.Proud.Marshaler.Read(msg, out response);
				
					base.core.PostCheckReadMessage(msg, RmiName_NotifyPartyFriendInviteResponse);
				
					if(enableNotifyCallFromStub)
					{
						string strLog = string.Empty;
						
						strLog+= sendCharSeq.ToString()+",";
						strLog+= response.ToString()+",";
						NotifyCallFromStub(RmiID_NotifyPartyFriendInviteResponse, RmiName_NotifyPartyFriendInviteResponse, strLog);
					}
				
					if (enableStubProfiling)
					{
						BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
						beforeRmiSummary.rmiID = RmiID_NotifyPartyFriendInviteResponse;
						beforeRmiSummary.rmiName = RmiName_NotifyPartyFriendInviteResponse;
						beforeRmiSummary.hostID = eventSender;
						beforeRmiSummary.hostTag= hostTag;
						BeforeRmiInvocation(beforeRmiSummary);
					}
				
				    long __timeExecStarted = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyPartyFriendInviteResponse(eventSender,rmiContext, sendCharSeq, response );
					if (__ret == false)
					{
						base.core.ShowNotImplementedRmiWarning(RmiName_NotifyPartyFriendInviteResponse);
					}
					if (enableStubProfiling)
					{
						AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
						afterRmiSummary.rmiID = RmiID_NotifyPartyFriendInviteResponse;
						afterRmiSummary.rmiName = RmiName_NotifyPartyFriendInviteResponse;
						afterRmiSummary.hostID = eventSender;
						afterRmiSummary.hostTag= hostTag;
						afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __timeExecStarted ;
						AfterRmiInvocation(afterRmiSummary);
					}
				}
				break;
			// Unknown IDs rewind the read offset to before the RmiID and return false without
			// building a context, running hooks or warning. The caller sees the message exactly as
			// it was handed in.
			default:
				msg.ReadOffset = readOffset;
				return false;
			}
			// Reached after any of the twelve cases, whatever the handler returned.
			return true;
		}

		/// <summary>
		/// Returns the ID array held by Common instead of building one from the constants above.
		/// That array and this class's case labels are therefore kept in two separate places.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList
		{
			get
			{
				return Common.RmiIDList;
			}
		}
	}
} // namespace HSChannelS2C
