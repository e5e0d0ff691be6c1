/*
 * Decodes incoming party requests and hands them to a handler that the user assigns.
 * ProcessReceivedMessage reads the leading RmiID, and for the one ID it knows it rebuilds the call
 * context and reads the arguments in the order the proxy wrote them. It can then log and profile
 * the call before invoking the RequestRegisterInfo delegate. For any other ID, or one it cannot
 * read, it rewinds the message's read position and returns false, leaving the message as it found
 * it.
 */
namespace HSPartyC2S
{
    internal class Stub : Nettention.Proud.RmiStub
    {
        private const string RmiName_RequestRegisterInfo = "RequestRegisterInfo";
		private const string RmiName_First = RmiName_RequestRegisterInfo;

        public delegate bool RequestRegisterInfoDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , System.Int32 charSeq , System.Int32 heroScore , System.Int32 level , System.Int32 classCode , System.Int32 stageCode , System.Int32 maxNormalStageCode , System.Int32 maxHardStageCode , System.Int32 targetCharSeq , string mac_address);
		/// <summary>
		/// By default this returns false, which makes ProcessReceivedMessage report the call as not
		/// implemented. Assign a handler that returns true once it has dealt with the request.
		/// </summary>
		public RequestRegisterInfoDelegate  RequestRegisterInfo = new RequestRegisterInfoDelegate((remote, rmiContext , charSeq , heroScore , level , classCode , stageCode , maxNormalStageCode , maxHardStageCode , targetCharSeq , mac_address) => {
			return false;
         });

		/// <summary>
		/// Both profiling hooks do nothing by default, and they are called only while
		/// enableStubProfiling is set.
		/// </summary>
		public AfterRmiInvocationDelegate AfterRmiInvocation = new AfterRmiInvocationDelegate((summary) => {
			return;
		});

		public BeforeRmiInvocationDelegate BeforeRmiInvocation = new BeforeRmiInvocationDelegate((summary) => {
			return;
		});
		public override bool ProcessReceivedMessage(Nettention.Proud.ReceivedMessage __pa, object hostTag)
		{
					Nettention.Proud.HostID __remote = __pa.RemoteHostID;
					// An unknown sender only triggers a warning, and decoding carries on.
					if (__remote == Nettention.Proud.HostID.HostID_None)
					{
						ShowUnknownHostIDWarning(__remote);
					}

					Nettention.Proud.Message __msg = __pa.ReadOnlyMessage;
					// The offset is saved so that a failed or unrecognised ID can be undone,
					// putting the read position back where it started.
					int offsetSave=__msg.ReadOffset;

					Nettention.Proud.RmiID rmiID = Nettention.Proud.RmiID.RmiID_None;
					if(!__msg.Read(out rmiID))
					{
						__msg.ReadOffset = offsetSave;
						return false;
					}

					switch (rmiID)
					{
					case Common.RequestRegisterInfo:
						{
							// The context copies the sender, relay flag, host tag and encryption
							// and compression modes from the received message, so the handler can
							// see how the call arrived.
							Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
							__rmiContext.sentFrom = __pa.RemoteHostID;
							__rmiContext.relayed = __pa.IsRelayed;
							__rmiContext.hostTag = hostTag;
							__rmiContext.encryptMode = __pa.EncryptMode;
							__rmiContext.compressMode = __pa.CompressMode;
							// Arguments are read in exactly the order the proxy wrote them.
							// Reordering either side shifts every later value.
							System.Int32 charSeq;Nettention.Proud.Marshaler.Read(__msg,out charSeq);
							System.Int32 heroScore;Nettention.Proud.Marshaler.Read(__msg,out heroScore);
							System.Int32 level;Nettention.Proud.Marshaler.Read(__msg,out level);
							System.Int32 classCode;Nettention.Proud.Marshaler.Read(__msg,out classCode);
							System.Int32 stageCode;Nettention.Proud.Marshaler.Read(__msg,out stageCode);
							System.Int32 maxNormalStageCode;Nettention.Proud.Marshaler.Read(__msg,out maxNormalStageCode);
							System.Int32 maxHardStageCode;Nettention.Proud.Marshaler.Read(__msg,out maxHardStageCode);
							System.Int32 targetCharSeq;Nettention.Proud.Marshaler.Read(__msg,out targetCharSeq);
							string mac_address;Nettention.Proud.Marshaler.Read(__msg,out mac_address);
							core.PostCheckReadMessage(__msg,RmiName_RequestRegisterInfo);

							if (enableNotifyCallFromStub)
							{
								// Builds a comma-joined dump of the arguments that ends in a
								// trailing comma. For example, charSeq 7 and heroScore 300 start
								// it as "7,300,".
								string strDbgTemp=string.Empty; 
								strDbgTemp+=charSeq.ToString()+",";
								strDbgTemp+=heroScore.ToString()+",";
								strDbgTemp+=level.ToString()+",";
								strDbgTemp+=classCode.ToString()+",";
								strDbgTemp+=stageCode.ToString()+",";
								strDbgTemp+=maxNormalStageCode.ToString()+",";
								strDbgTemp+=maxHardStageCode.ToString()+",";
								strDbgTemp+=targetCharSeq.ToString()+",";
								strDbgTemp+=mac_address.ToString()+",";
								NotifyCallFromStub(Common.RequestRegisterInfo,RmiName_RequestRegisterInfo,strDbgTemp);
							}

							if (enableStubProfiling)
							{
								Nettention.Proud.BeforeRmiSummary __before = new Nettention.Proud.BeforeRmiSummary();
								__before.rmiID = Common.RequestRegisterInfo;
								__before.rmiName = RmiName_RequestRegisterInfo;
								__before.hostID = __remote;
								__before.hostTag = hostTag;
								BeforeRmiInvocation(__before);
							}
									// The start time is taken whether or not profiling is on, and
									// only the after-summary uses it. For example, a start of 1000
									// ms and an end of 1012 ms give an elapsedTime of 12.
									long __elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						bool __ret = RequestRegisterInfo(__remote,__rmiContext, charSeq , heroScore , level , classCode , stageCode , maxNormalStageCode , maxHardStageCode , targetCharSeq , mac_address);
							// A false result from the handler only raises a warning. The method
							// still returns true, because the ID matched and the arguments were
							// consumed.
							if (__ret == false)
							{
								core.ShowNotImplementedRmiWarning(RmiName_RequestRegisterInfo);
							}

							if (enableStubProfiling)
							{
								Nettention.Proud.AfterRmiSummary __after = new Nettention.Proud.AfterRmiSummary();
								__after.rmiID = Common.RequestRegisterInfo;
								__after.rmiName = RmiName_RequestRegisterInfo;
								__after.hostID = __remote;
								__after.hostTag = hostTag;
								__after.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __elapsedTime;
								AfterRmiInvocation(__after);
							}
						}break;

					// Restores the read position saved before the ID was read, so the message goes
					// back unconsumed along with false.
					default:
							__msg.ReadOffset = offsetSave;
							return false;
					}

				return true;
		}

		
		public override Nettention.Proud.RmiID[] GetRmiIDList
		{
			get	{ return Common.RmiIDList; }
		}		
    }
}
