/*
 * Defines the server-to-client PVP message IDs and a ProudNet proxy that serializes the two
 * notifications, NotifyRegisterInfoComplete and NotifyJudgement. Each send writes the RmiID first
 * and then the arguments in a fixed order, and passes the message to RmiSend for one or many
 * hosts.
 */
namespace HSPVPS2C
{
    internal class Common
    {
        /// <summary>
        /// The array reported by GetRmiIDList; it contains both IDs declared below.
        /// </summary>
        public static Nettention.Proud.RmiID[] RmiIDList = new Nettention.Proud.RmiID[] { NotifyRegisterInfoComplete, NotifyJudgement };
        /// <summary>
        /// Consecutive IDs 0xbb9 and 0xbba (decimal 3001 and 3002), in a range apart from the
        /// client-to-server IDs.
        /// </summary>
        public const Nettention.Proud.RmiID NotifyRegisterInfoComplete = (Nettention.Proud.RmiID) 0xbb9;
        public const Nettention.Proud.RmiID NotifyJudgement = (Nettention.Proud.RmiID) 0xbba;
    }

    internal class Proxy : Nettention.Proud.RmiProxy
    {
        private const string RmiName_NotifyRegisterInfoComplete = "NotifyRegisterInfoComplete";
        private const string RmiName_NotifyJudgement = "NotifyJudgement";
        private const string RmiName_First = "NotifyRegisterInfoComplete";

        /// <summary>
        /// Wire layout is RmiID, endType, winnerCharSeq. A receiver must read the two ints in this
        /// order.
        /// </summary>
        public bool NotifyJudgement(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int endType, int winnerCharSeq)
        {
            Nettention.Proud.Message msg = new Nettention.Proud.Message {
                SimplePacketMode = base.core.IsSimplePacketMode()
            };
            Nettention.Proud.RmiID rmiID = Common.NotifyJudgement;
            msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(msg, endType);
            Nettention.Proud.Marshaler.Write(msg, winnerCharSeq);
            return base.RmiSend(new Nettention.Proud.HostID[] { remote }, rmiContext, msg, "NotifyJudgement", Common.NotifyJudgement);
        }

        /// <summary>
        /// Multi-host form of NotifyJudgement with the same payload for every target.
        /// </summary>
        public bool NotifyJudgement(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int endType, int winnerCharSeq)
        {
            Nettention.Proud.Message msg = new Nettention.Proud.Message {
                SimplePacketMode = base.core.IsSimplePacketMode()
            };
            Nettention.Proud.RmiID rmiID = Common.NotifyJudgement;
            msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(msg, endType);
            Nettention.Proud.Marshaler.Write(msg, winnerCharSeq);
            return base.RmiSend(remotes, rmiContext, msg, "NotifyJudgement", Common.NotifyJudgement);
        }

        /// <summary>
        /// Wire layout is RmiID, p2pGroupID (a HostID), uid, serverVersion (a string), errType.
        /// Mixed types make the order essential, since reading a string where an int was written
        /// breaks every later field.
        /// </summary>
        public bool NotifyRegisterInfoComplete(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, Nettention.Proud.HostID p2pGroupID, int uid, string serverVersion, int errType)
        {
            Nettention.Proud.Message msg = new Nettention.Proud.Message {
                SimplePacketMode = base.core.IsSimplePacketMode()
            };
            Nettention.Proud.RmiID rmiID = Common.NotifyRegisterInfoComplete;
            msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(msg, p2pGroupID);
            Nettention.Proud.Marshaler.Write(msg, uid);
            Nettention.Proud.Marshaler.Write(msg, serverVersion);
            Nettention.Proud.Marshaler.Write(msg, errType);
            return base.RmiSend(new Nettention.Proud.HostID[] { remote }, rmiContext, msg, "NotifyRegisterInfoComplete", Common.NotifyRegisterInfoComplete);
        }

        /// <summary>
        /// Multi-host form of NotifyRegisterInfoComplete; the field order must match the
        /// single-host overload.
        /// </summary>
        public bool NotifyRegisterInfoComplete(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, Nettention.Proud.HostID p2pGroupID, int uid, string serverVersion, int errType)
        {
            Nettention.Proud.Message msg = new Nettention.Proud.Message {
                SimplePacketMode = base.core.IsSimplePacketMode()
            };
            Nettention.Proud.RmiID rmiID = Common.NotifyRegisterInfoComplete;
            msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(msg, p2pGroupID);
            Nettention.Proud.Marshaler.Write(msg, uid);
            Nettention.Proud.Marshaler.Write(msg, serverVersion);
            Nettention.Proud.Marshaler.Write(msg, errType);
            return base.RmiSend(remotes, rmiContext, msg, "NotifyRegisterInfoComplete", Common.NotifyRegisterInfoComplete);
        }

        /// <summary>
        /// Reports this proxy's two IDs to the base class.
        /// </summary>
        public override Nettention.Proud.RmiID[] GetRmiIDList()
        {
            return Common.RmiIDList;
        }
    }
}
