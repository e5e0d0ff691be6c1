/*
 * Dispatches incoming messages for two remote calls, IDs 3001 and 3002, to handler delegates that
 * callers can assign. ProcessReceivedMessage reads an RmiID from the message. For a known ID it
 * builds an RmiContext from the received packet, unmarshals the arguments in a fixed order, and
 * can report them as a comma-joined string. It then calls the handler between the before and after
 * profiling callbacks. The handlers and hooks start as no-ops, and the default handlers return
 * false, so callers replace them before messages arrive.
 */
using Nettention.Proud;

namespace HSPVPS2C
{
	internal class Stub:RmiStub
	{
		private const string RmiName_NotifyRegisterInfoComplete = @"NotifyRegisterInfoComplete";
		private const string RmiName_NotifyJudgement = @"NotifyJudgement";
		public delegate bool NotifyRegisterInfoCompleteDelegate(HostID remote, RmiContext rmiContext , HostID p2pGroupID,int uid,string serverVersion,int errType );
		/// <summary>
		/// Replace this with a handler that returns true. The default returns false, which makes
		/// ProcessReceivedMessage raise the not-implemented warning for this RMI, though the
		/// message is still reported as handled.
		/// </summary>
		public NotifyRegisterInfoCompleteDelegate	NotifyRegisterInfoComplete = 
					new NotifyRegisterInfoCompleteDelegate( ( remote,rmiContext,p2pGroupID,uid,serverVersion,errType	) => false );

		public delegate bool NotifyJudgementDelegate(HostID remote, RmiContext rmiContext , int endType,int winnerCharSeq );
		public NotifyJudgementDelegate	NotifyJudgement = 
					new NotifyJudgementDelegate( ( remote,rmiContext,endType,winnerCharSeq	) => false );

		private const string RmiName_First = @"NotifyRegisterInfoComplete";
		/// <summary>
		/// Both profiling hooks are called only while enableStubProfiling is set, and they start as
		/// empty lambdas.
		/// </summary>
		public RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = new RmiStub.AfterRmiInvocationDelegate( (summary) => {} );
		public RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = new RmiStub.BeforeRmiInvocationDelegate( (summary) => {} );
		public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag )
		{
			HostID remote=pa.RemoteHostID;
			// A sender of HostID_None only produces a warning, and decoding carries on below.
			if(remote == HostID.HostID_None) 
			{ 
				ShowUnknownHostIDWarning(remote); 
			}
		
			Message message = pa.ReadOnlyMessage;
			// Saved so that a failed ID read or an unmatched ID can rewind the message, leaving it
			// unconsumed for the caller.
			int messageReadOffsetBackup = message.ReadOffset;

			RmiID rmiID=RmiID.RmiID_None;
			if( !message.Read( out rmiID ) )
			{
				message.ReadOffset = messageReadOffsetBackup;
				return false;
			}
			switch ( rmiID )
			{
			case (RmiID)3001: // NotifyRegisterInfoComplete
				HostID p2pGroupID;
				int uid;
				string serverVersion;
				int errType;

				RmiContext rmiContext5 = new RmiContext();
				rmiContext5.sentFrom = pa.RemoteHostID;
				rmiContext5.relayed = pa.IsRelayed;
				rmiContext5.hostTag = hostTag;
				rmiContext5.encryptMode = pa.EncryptMode;
				rmiContext5.compressMode =pa.CompressMode;

				// Arguments are read in this fixed order and type. The results of Marshaler.Read
				// are not checked here, and PostCheckReadMessage runs once all four are read.
				Marshaler.Read( message, out p2pGroupID);
				Marshaler.Read( message, out uid);
				Marshaler.Read( message, out serverVersion);
				Marshaler.Read( message, out errType);
				/// post-check
				core.PostCheckReadMessage(message,RmiName_NotifyRegisterInfoComplete);
				/// enable notify call
				if(enableNotifyCallFromStub)
				{
					// Builds the same comma-terminated argument string as the NotifyJudgement
					// case, with one entry per argument in read order.
					string stringbuf=string.Empty;
					stringbuf+=p2pGroupID.ToString()+",";
					stringbuf+=uid.ToString()+",";
					stringbuf+=serverVersion.ToString()+",";
					stringbuf+=errType.ToString()+",";
					NotifyCallFromStub((RmiID)3001,RmiName_NotifyRegisterInfoComplete,stringbuf);
				}
				/// invoke
				if(enableStubProfiling)
				{
					BeforeRmiSummary s=new BeforeRmiSummary();
					s.rmiID=(RmiID)3001; s.rmiName=RmiName_NotifyRegisterInfoComplete; s.hostID=remote; s.hostTag=hostTag;
					BeforeRmiInvocation((s));
				}
				// This timestamp is taken whether or not profiling is on. The elapsed time below,
				// in milliseconds, covers the handler and any not-implemented warning.
				long timeBeforeCallMs_NotifyRegisterInfoComplete = PreciseCurrentTime.GetTimeMs();

				bool ret_NotifyRegisterInfoComplete = NotifyRegisterInfoComplete( remote,rmiContext5,p2pGroupID,uid,serverVersion,errType );
				if(!ret_NotifyRegisterInfoComplete)
				{
					core.ShowNotImplementedRmiWarning(RmiName_NotifyRegisterInfoComplete);
				}
				if(enableStubProfiling)
				{
					AfterRmiSummary s=new AfterRmiSummary();
					s.rmiID=(RmiID)3001;
					s.rmiName=RmiName_NotifyRegisterInfoComplete;
					s.hostID=remote;
					s.hostTag=hostTag;
					s.elapsedTime=PreciseCurrentTime.GetTimeMs() - timeBeforeCallMs_NotifyRegisterInfoComplete;
					AfterRmiInvocation((s));
				}
				// Returns true once the ID has matched, whatever the handler returned.
				return true;



			case (RmiID)3002: // NotifyJudgement
				int endType;
				int winnerCharSeq;

				RmiContext rmiContext6 = new RmiContext();
				rmiContext6.sentFrom = pa.RemoteHostID;
				rmiContext6.relayed = pa.IsRelayed;
				rmiContext6.hostTag = hostTag;
				rmiContext6.encryptMode = pa.EncryptMode;
				rmiContext6.compressMode =pa.CompressMode;

				Marshaler.Read( message, out endType);
				Marshaler.Read( message, out winnerCharSeq);
				/// post-check
				core.PostCheckReadMessage(message,RmiName_NotifyJudgement);
				/// enable notify call
				if(enableNotifyCallFromStub)
				{
					// Each value is followed by a comma, so endType 1 and winnerCharSeq 5 give
					// "1,5,".
					string stringbuf=string.Empty;
					stringbuf+=endType.ToString()+",";
					stringbuf+=winnerCharSeq.ToString()+",";
					NotifyCallFromStub((RmiID)3002,RmiName_NotifyJudgement,stringbuf);
				}
				/// invoke
				if(enableStubProfiling)
				{
					BeforeRmiSummary s=new BeforeRmiSummary();
					s.rmiID=(RmiID)3002; s.rmiName=RmiName_NotifyJudgement; s.hostID=remote; s.hostTag=hostTag;
					BeforeRmiInvocation((s));
				}
				long timeBeforeCallMs_NotifyJudgement = PreciseCurrentTime.GetTimeMs();

				bool ret_NotifyJudgement = NotifyJudgement( remote,rmiContext6,endType,winnerCharSeq );
				if(!ret_NotifyJudgement)
				{
					core.ShowNotImplementedRmiWarning(RmiName_NotifyJudgement);
				}
				if(enableStubProfiling)
				{
					AfterRmiSummary s=new AfterRmiSummary();
					s.rmiID=(RmiID)3002;
					s.rmiName=RmiName_NotifyJudgement;
					s.hostID=remote;
					s.hostTag=hostTag;
					s.elapsedTime=PreciseCurrentTime.GetTimeMs() - timeBeforeCallMs_NotifyJudgement;
					AfterRmiInvocation((s));
				}
				return true;

			}
			// Reached for any ID other than 3001 or 3002. The offset is restored so the RmiID just
			// read is not consumed.
			message.ReadOffset = messageReadOffsetBackup;
			return false;
		}

		public override RmiID[] GetRmiIDList
		{
			// Reports the IDs held in Common.RmiIDList.
			get{return Common.RmiIDList;}
		}

	}
}
