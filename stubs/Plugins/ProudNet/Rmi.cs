// Stands in for the ProudNet client library (Nettention.Proud): the bases of the generated RMI
// proxies (senders) and stubs (receivers). Both reach their NetClient through core once attached.
namespace Nettention.Proud
{
    public abstract class RmiProxy
    {
        /// <summary>The client this proxy sends through; until AttachProxy, a client that is never
        /// connected, so a send just returns false.</summary>
        public NetClient core = NetClient.Detached;
        public bool enableNotifySendByProxy;

        public abstract RmiID[] GetRmiIDList();

        protected bool RmiSend(HostID[] remotes, RmiContext rmiContext, Message msg, string rmiName, RmiID rmiID)
        {
            if (enableNotifySendByProxy)
            {
                MessageSummary summary = new MessageSummary();
                summary.rmiID = rmiID;
                summary.rmiName = rmiName;
                summary.payloadLength = msg.Length;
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

        public NetClient core = NetClient.Detached;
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
