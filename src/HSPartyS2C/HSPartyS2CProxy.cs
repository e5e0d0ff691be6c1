/*
 * Packs the server's reply to a party registration into a message and sends it to one host or to
 * several. Common fixes its ID at 3001. Each Proxy overload writes that ID and then p2pGroupID,
 * uid, serverVersion, stageCode and errType in that order, and the receiving stub reads them back
 * in the same order.
 */
namespace HSPartyS2C
{
	internal class Common
	{
        public const Nettention.Proud.RmiID NotifyRegisterInfoComplete  = (Nettention.Proud.RmiID)3001;
		public static Nettention.Proud.RmiID[] RmiIDList  = new Nettention.Proud.RmiID[] 
		{
            NotifyRegisterInfoComplete,
		};
	}

    internal class Proxy : Nettention.Proud.RmiProxy
    {
        
        private const string RmiName_NotifyRegisterInfoComplete = "NotifyRegisterInfoComplete";
		private const string RmiName_First = RmiName_NotifyRegisterInfoComplete;

		/// <summary>
		/// This form sends to one host. It puts the host in a one-element array, sends the same
		/// payload as the array overload and returns RmiSend's result.
		/// </summary>
		public bool NotifyRegisterInfoComplete(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , Nettention.Proud.HostID p2pGroupID , System.Int32 uid , string serverVersion , System.Int32 stageCode , System.Int32 errType) 
		{

			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode =core.IsSimplePacketMode();
		
			Nettention.Proud.RmiID __rmiID = Common.NotifyRegisterInfoComplete ;
			__msg.Write(__rmiID);
			// The group ID is written as a HostID rather than an Int32, so the reader must read it
			// back as a HostID as well.
			Nettention.Proud.Marshaler.Write(__msg,p2pGroupID);
			Nettention.Proud.Marshaler.Write(__msg,uid);
			Nettention.Proud.Marshaler.Write(__msg,serverVersion);
			Nettention.Proud.Marshaler.Write(__msg,stageCode);
			Nettention.Proud.Marshaler.Write(__msg,errType);

			Nettention.Proud.HostID[] __remoteArr = { remote } ;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_NotifyRegisterInfoComplete, Common.NotifyRegisterInfoComplete); 
		}

		/// <summary>
		/// This overload sends one identical message to every host in remotes through a single
		/// RmiSend call.
		/// </summary>
		public bool NotifyRegisterInfoComplete(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , Nettention.Proud.HostID p2pGroupID , System.Int32 uid , string serverVersion , System.Int32 stageCode , System.Int32 errType) 
		{

			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode =core.IsSimplePacketMode();
		
			Nettention.Proud.RmiID __rmiID = Common.NotifyRegisterInfoComplete ;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,p2pGroupID);
			Nettention.Proud.Marshaler.Write(__msg,uid);
			Nettention.Proud.Marshaler.Write(__msg,serverVersion);
			Nettention.Proud.Marshaler.Write(__msg,stageCode);
			Nettention.Proud.Marshaler.Write(__msg,errType);

			return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyRegisterInfoComplete, Common.NotifyRegisterInfoComplete); 
		}

		
		/// <summary>
		/// Returns Common.RmiIDList, which holds only NotifyRegisterInfoComplete.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList()
		{
			return Common.RmiIDList;
		}		
    
    }
}
