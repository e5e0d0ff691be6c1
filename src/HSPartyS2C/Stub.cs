/*
 * Receives the reply to a party registration and routes it to a handler that the user assigns.
 * ProcessReceivedMessage reads the RmiID, and only for NotifyRegisterInfoComplete does it rebuild
 * the call context and read the five arguments in the proxy's order. It can then log and profile
 * the call before calling the delegate. Any other ID, or one it cannot read, rewinds the read
 * position and returns false.
 */
namespace HSPartyS2C
{
    internal class Stub : Nettention.Proud.RmiStub
    {
        private const string RmiName_NotifyRegisterInfoComplete = "NotifyRegisterInfoComplete";
		private const string RmiName_First = RmiName_NotifyRegisterInfoComplete;

        public delegate bool NotifyRegisterInfoCompleteDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , Nettention.Proud.HostID p2pGroupID , System.Int32 uid , string serverVersion , System.Int32 stageCode , System.Int32 errType);
		/// <summary>
		/// Returns false until it is replaced, which makes every received reply raise a
		/// not-implemented warning.
		/// </summary>
		public NotifyRegisterInfoCompleteDelegate  NotifyRegisterInfoComplete = new NotifyRegisterInfoCompleteDelegate((remote, rmiContext , p2pGroupID , uid , serverVersion , stageCode , errType) => {
			return false;
         });

		/// <summary>
		/// These profiling hooks are empty by default and are invoked only when enableStubProfiling
		/// is set.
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
					// An unknown sender produces a warning only, and processing continues.
					if (__remote == Nettention.Proud.HostID.HostID_None)
					{
						ShowUnknownHostIDWarning(__remote);
					}

					Nettention.Proud.Message __msg = __pa.ReadOnlyMessage;
					// The offset is restored on both failure paths, so a message this stub cannot
					// handle is left unread.
					int offsetSave=__msg.ReadOffset;

					Nettention.Proud.RmiID rmiID = Nettention.Proud.RmiID.RmiID_None;
					if(!__msg.Read(out rmiID))
					{
						__msg.ReadOffset = offsetSave;
						return false;
					}

					switch (rmiID)
					{
					case Common.NotifyRegisterInfoComplete:
						{
							// The context records how the message arrived: the sender, relay flag,
							// host tag and encryption and compression modes.
							Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
							__rmiContext.sentFrom = __pa.RemoteHostID;
							__rmiContext.relayed = __pa.IsRelayed;
							__rmiContext.hostTag = hostTag;
							__rmiContext.encryptMode = __pa.EncryptMode;
							__rmiContext.compressMode = __pa.CompressMode;
							// p2pGroupID is read as a HostID and the rest in the proxy's write
							// order. A mismatch shifts every later field.
							Nettention.Proud.HostID p2pGroupID;Nettention.Proud.Marshaler.Read(__msg,out p2pGroupID);
							System.Int32 uid;Nettention.Proud.Marshaler.Read(__msg,out uid);
							string serverVersion;Nettention.Proud.Marshaler.Read(__msg,out serverVersion);
							System.Int32 stageCode;Nettention.Proud.Marshaler.Read(__msg,out stageCode);
							System.Int32 errType;Nettention.Proud.Marshaler.Read(__msg,out errType);
							core.PostCheckReadMessage(__msg,RmiName_NotifyRegisterInfoComplete);

							if (enableNotifyCallFromStub)
							{
								// Builds a comma-joined dump of the arguments that ends in a
								// trailing comma. For example, if errType is 0, the string ends
								// with "0,".
								string strDbgTemp=string.Empty; 
								strDbgTemp+=p2pGroupID.ToString()+",";
								strDbgTemp+=uid.ToString()+",";
								strDbgTemp+=serverVersion.ToString()+",";
								strDbgTemp+=stageCode.ToString()+",";
								strDbgTemp+=errType.ToString()+",";
								NotifyCallFromStub(Common.NotifyRegisterInfoComplete,RmiName_NotifyRegisterInfoComplete,strDbgTemp);
							}

							if (enableStubProfiling)
							{
								Nettention.Proud.BeforeRmiSummary __before = new Nettention.Proud.BeforeRmiSummary();
								__before.rmiID = Common.NotifyRegisterInfoComplete;
								__before.rmiName = RmiName_NotifyRegisterInfoComplete;
								__before.hostID = __remote;
								__before.hostTag = hostTag;
								BeforeRmiInvocation(__before);
							}
									// This is the start time for the after-summary, which stores
									// end minus start. For example, 2050 minus 2040 gives 10 ms.
									long __elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						bool __ret = NotifyRegisterInfoComplete(__remote,__rmiContext, p2pGroupID , uid , serverVersion , stageCode , errType);
							// The handler's result only decides whether to warn. Once the ID
							// matched, the method returns true either way.
							if (__ret == false)
							{
								core.ShowNotImplementedRmiWarning(RmiName_NotifyRegisterInfoComplete);
							}

							if (enableStubProfiling)
							{
								Nettention.Proud.AfterRmiSummary __after = new Nettention.Proud.AfterRmiSummary();
								__after.rmiID = Common.NotifyRegisterInfoComplete;
								__after.rmiName = RmiName_NotifyRegisterInfoComplete;
								__after.hostID = __remote;
								__after.hostTag = hostTag;
								__after.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __elapsedTime;
								AfterRmiInvocation(__after);
							}
						}break;

					default:
							// Puts the read position back to where it was before the ID was read.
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
