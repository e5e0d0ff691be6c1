/*
 * Packs a single party request into a message and sends it to one host or to several. Common holds
 * the numeric ID 2001 for that request and the list of IDs that the proxy reports through
 * GetRmiIDList. Proxy writes that ID first and then each argument in a fixed order, and the
 * receiver must read them back in the same order.
 */
namespace HSPartyC2S
{
	internal class Common
	{
        /// <summary>
        /// The receiving stub's switch matches on this value, so the sending and receiving sides
        /// must use the same number.
        /// </summary>
        public const Nettention.Proud.RmiID RequestRegisterInfo  = (Nettention.Proud.RmiID)2001;
		public static Nettention.Proud.RmiID[] RmiIDList  = new Nettention.Proud.RmiID[] 
		{
            RequestRegisterInfo,
		};
	}

    internal class Proxy : Nettention.Proud.RmiProxy
    {
        
        private const string RmiName_RequestRegisterInfo = "RequestRegisterInfo";
		private const string RmiName_First = RmiName_RequestRegisterInfo;

		/// <summary>
		/// This overload sends to one host. It wraps the host in a one-element array and otherwise
		/// builds the same payload as the array overload, returning whatever RmiSend reports.
		/// </summary>
		public bool RequestRegisterInfo(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , System.Int32 charSeq , System.Int32 heroScore , System.Int32 level , System.Int32 classCode , System.Int32 stageCode , System.Int32 maxNormalStageCode , System.Int32 maxHardStageCode , System.Int32 targetCharSeq , string mac_address) 
		{

			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			// The packet mode is read from the core on every call, so a change to it applies to
			// the next message built.
			__msg.SimplePacketMode =core.IsSimplePacketMode();
		
			Nettention.Proud.RmiID __rmiID = Common.RequestRegisterInfo ;
			// The ID goes first so the receiver can pick the handler before it reads any argument.
			// The nine values after it must keep this order and these types.
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);
			Nettention.Proud.Marshaler.Write(__msg,heroScore);
			Nettention.Proud.Marshaler.Write(__msg,level);
			Nettention.Proud.Marshaler.Write(__msg,classCode);
			Nettention.Proud.Marshaler.Write(__msg,stageCode);
			Nettention.Proud.Marshaler.Write(__msg,maxNormalStageCode);
			Nettention.Proud.Marshaler.Write(__msg,maxHardStageCode);
			Nettention.Proud.Marshaler.Write(__msg,targetCharSeq);
			Nettention.Proud.Marshaler.Write(__msg,mac_address);

			Nettention.Proud.HostID[] __remoteArr = { remote } ;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_RequestRegisterInfo, Common.RequestRegisterInfo); 
		}

		/// <summary>
		/// This overload sends one identical message to every host in remotes through a single
		/// RmiSend call.
		/// </summary>
		public bool RequestRegisterInfo(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , System.Int32 charSeq , System.Int32 heroScore , System.Int32 level , System.Int32 classCode , System.Int32 stageCode , System.Int32 maxNormalStageCode , System.Int32 maxHardStageCode , System.Int32 targetCharSeq , string mac_address) 
		{

			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode =core.IsSimplePacketMode();
		
			Nettention.Proud.RmiID __rmiID = Common.RequestRegisterInfo ;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);
			Nettention.Proud.Marshaler.Write(__msg,heroScore);
			Nettention.Proud.Marshaler.Write(__msg,level);
			Nettention.Proud.Marshaler.Write(__msg,classCode);
			Nettention.Proud.Marshaler.Write(__msg,stageCode);
			Nettention.Proud.Marshaler.Write(__msg,maxNormalStageCode);
			Nettention.Proud.Marshaler.Write(__msg,maxHardStageCode);
			Nettention.Proud.Marshaler.Write(__msg,targetCharSeq);
			Nettention.Proud.Marshaler.Write(__msg,mac_address);

			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestRegisterInfo, Common.RequestRegisterInfo); 
		}

		
		/// <summary>
		/// Returns the shared Common.RmiIDList, which holds only RequestRegisterInfo.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList()
		{
			return Common.RmiIDList;
		}		
    
    }
}
