// Stands in for the ProudNet client library (Nettention.Proud): the bases of the generated RMI
// proxies (senders) and stubs (receivers), and RmiHost, the core they send through and report to.
namespace Nettention.Proud
{
    /// <summary>The core of proxies and stubs: a NetClient, or a server's own host, so that a
    /// stand-in server can reuse the generated server-to-client proxies and client-to-server stubs.</summary>
    public abstract class RmiHost
    {
        /// <summary>Sends an RMI that a proxy wrote; false when it cannot be sent.</summary>
        public abstract bool Send(HostID[] remotes, RmiContext rmiContext, Message msg);

        /// <summary>Where warnings about received RMIs go.</summary>
        public abstract void RaiseWarning(ErrorInfo info);

        /// <summary>Kept for the generated code: every message is framed the same way here.</summary>
        public bool IsSimplePacketMode()
        {
            return false;
        }

        /// <summary>Called by a stub after it read an RMI's arguments: bytes left over mean the
        /// two ends disagree on the RMI's arguments.</summary>
        public void PostCheckReadMessage(Message msg, string rmiName)
        {
            if (msg.RemainingLength != 0)
                RaiseWarning(new ErrorInfo(ErrorType.InvalidPacketFormat, rmiName + ": " + msg.RemainingLength + " bytes left unread"));
        }

        public void ShowNotImplementedRmiWarning(string rmiName)
        {
            RaiseWarning(new ErrorInfo(ErrorType.RmiNotImplemented, rmiName + " has no handler"));
        }
    }

    public abstract class RmiProxy
    {
        /// <summary>What this proxy sends through; until AttachProxy, a client that is never
        /// connected, so a send just returns false.</summary>
        public RmiHost core = NetClient.Detached;
        public bool enableNotifySendByProxy;

        public abstract RmiID[] GetRmiIDList();

        protected bool RmiSend(HostID[] remotes, RmiContext rmiContext, Message msg, string rmiName, RmiID rmiID)
        {
            if (enableNotifySendByProxy)
            {
                MessageSummary summary = new MessageSummary();
                summary.rmiID = rmiID;
                summary.rmiName = rmiName;
                NotifySendByProxy(remotes, summary, rmiContext, msg);
            }
            return core.Send(remotes, rmiContext ?? RmiContext.ReliableSend, msg);
        }

        public virtual void NotifySendByProxy(HostID[] remotes, MessageSummary summary, RmiContext rmiContext, Message msg)
        {
        }
    }

    public abstract class RmiStub
    {
        public delegate void BeforeRmiInvocationDelegate(BeforeRmiSummary summary);
        public delegate void AfterRmiInvocationDelegate(AfterRmiSummary summary);

        public RmiHost core = NetClient.Detached;
        public bool enableNotifyCallFromStub;
        public bool enableStubProfiling;

        public abstract RmiID[] GetRmiIDList { get; }

        /// <summary>Reads the RMI id and arguments and calls the handler; false (offset restored)
        /// when the id is not this stub's.</summary>
        public abstract bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag);

        /// <summary>Called with the arguments as text when enableNotifyCallFromStub is set.</summary>
        public virtual void NotifyCallFromStub(RmiID rmiID, string methodName, string parameters)
        {
        }

        public void ShowUnknownHostIDWarning(HostID remote)
        {
            core.RaiseWarning(new ErrorInfo(ErrorType.UnknownHostID, GetType().FullName + ": message from an unknown host", remote));
        }
    }
}
