/*
 * Serializes the client-to-server PVP requests and dispatches them on the receiving side, using
 * ProudNet RMI. Common holds the five message IDs, and both sides share them. Proxy turns a call
 * into a Message: first the ID, then each argument in a fixed order, and hands it to RmiSend for
 * one or many hosts. Stub.ProcessReceivedMessage reads the ID, reads the arguments back in that
 * same order, and invokes the matching public delegate field, which the owning code replaces with
 * its handler. The optional notify and profiling hooks run around that call.
 */
namespace HSPVPC2S
{
    /// <summary>
    /// Message IDs shared by Proxy and Stub; the sender writes one of these first and the receiver
    /// switches on it.
    /// </summary>
    internal class Common
    {
        /// <summary>
        /// Returned by both GetRmiIDList members. Referencing the constants declared below is fine
        /// because const values are fixed at compile time, so the array never sees zeros.
        /// </summary>
        public static Nettention.Proud.RmiID[] RmiIDList = new Nettention.Proud.RmiID[] { RequestRegisterInfo, RequestDecreaseHP, RequestDecreaseLife, RequestJudgement, RequestFinishMatch };
        /// <summary>
        /// The five IDs are consecutive (0x7d1 through 0x7d5, decimal 2001 to 2005). Changing one
        /// here changes it for both Proxy and Stub, but a peer built with the old value will no
        /// longer match it.
        /// </summary>
        public const Nettention.Proud.RmiID RequestRegisterInfo = (Nettention.Proud.RmiID) 0x7d1;
        public const Nettention.Proud.RmiID RequestDecreaseHP = (Nettention.Proud.RmiID) 0x7d2;
        public const Nettention.Proud.RmiID RequestDecreaseLife = (Nettention.Proud.RmiID) 0x7d3;
        public const Nettention.Proud.RmiID RequestJudgement = (Nettention.Proud.RmiID) 0x7d4;
        public const Nettention.Proud.RmiID RequestFinishMatch = (Nettention.Proud.RmiID) 0x7d5;
    }

    /// <summary>
    /// Sending side. Each request has two overloads, one for a single remote and one for an array,
    /// and both produce the same bytes. The bool result is whatever RmiSend returns.
    /// </summary>
    internal class Proxy : Nettention.Proud.RmiProxy
    {
        private const string RmiName_RequestRegisterInfo = "RequestRegisterInfo";
        private const string RmiName_RequestDecreaseHP = "RequestDecreaseHP";
        private const string RmiName_RequestDecreaseLife = "RequestDecreaseLife";
        private const string RmiName_RequestJudgement = "RequestJudgement";
        private const string RmiName_RequestFinishMatch = "RequestFinishMatch";
        private const string RmiName_First = "RequestRegisterInfo";

        /// <summary>
        /// Wire layout is RmiID, uid, deltaHP, each an int. Stub's RequestDecreaseHP case reads
        /// them in this order, so any reorder or new field must be made on both sides.
        /// </summary>
        public bool RequestDecreaseHP(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int uid, int deltaHP)
        {
            // A new Message per call, with the packet mode taken from the core this proxy is
            // attached to, so sender and core agree on framing.
            Nettention.Proud.Message msg = new Nettention.Proud.Message {
                SimplePacketMode = base.core.IsSimplePacketMode()
            };
            Nettention.Proud.RmiID rmiID = Common.RequestDecreaseHP;
            // The ID must come before the arguments; Stub reads it first to pick the case.
            msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(msg, uid);
            Nettention.Proud.Marshaler.Write(msg, deltaHP);
            // The single-host overload wraps the remote in a one-element array so the send path is
            // the same as the multi-host overload.
            return base.RmiSend(new Nettention.Proud.HostID[] { remote }, rmiContext, msg, "RequestDecreaseHP", Common.RequestDecreaseHP);
        }

        /// <summary>
        /// Same payload as the single-host overload; the whole remotes array is passed to RmiSend
        /// with one message.
        /// </summary>
        public bool RequestDecreaseHP(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int uid, int deltaHP)
        {
            Nettention.Proud.Message msg = new Nettention.Proud.Message {
                SimplePacketMode = base.core.IsSimplePacketMode()
            };
            Nettention.Proud.RmiID rmiID = Common.RequestDecreaseHP;
            msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(msg, uid);
            Nettention.Proud.Marshaler.Write(msg, deltaHP);
            return base.RmiSend(remotes, rmiContext, msg, "RequestDecreaseHP", Common.RequestDecreaseHP);
        }

        /// <summary>
        /// Wire layout is RmiID then uid only; Stub's RequestDecreaseLife case reads exactly one
        /// int after the ID.
        /// </summary>
        public bool RequestDecreaseLife(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int uid)
        {
            Nettention.Proud.Message msg = new Nettention.Proud.Message {
                SimplePacketMode = base.core.IsSimplePacketMode()
            };
            Nettention.Proud.RmiID rmiID = Common.RequestDecreaseLife;
            msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(msg, uid);
            return base.RmiSend(new Nettention.Proud.HostID[] { remote }, rmiContext, msg, "RequestDecreaseLife", Common.RequestDecreaseLife);
        }

        /// <summary>
        /// Multi-host form of RequestDecreaseLife with an identical payload.
        /// </summary>
        public bool RequestDecreaseLife(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int uid)
        {
            Nettention.Proud.Message msg = new Nettention.Proud.Message {
                SimplePacketMode = base.core.IsSimplePacketMode()
            };
            Nettention.Proud.RmiID rmiID = Common.RequestDecreaseLife;
            msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(msg, uid);
            return base.RmiSend(remotes, rmiContext, msg, "RequestDecreaseLife", Common.RequestDecreaseLife);
        }

        /// <summary>
        /// Wire layout is RmiID then uid, the same shape as RequestDecreaseLife; only the ID tells
        /// the two apart on receipt.
        /// </summary>
        public bool RequestFinishMatch(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int uid)
        {
            Nettention.Proud.Message msg = new Nettention.Proud.Message {
                SimplePacketMode = base.core.IsSimplePacketMode()
            };
            Nettention.Proud.RmiID rmiID = Common.RequestFinishMatch;
            msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(msg, uid);
            return base.RmiSend(new Nettention.Proud.HostID[] { remote }, rmiContext, msg, "RequestFinishMatch", Common.RequestFinishMatch);
        }

        /// <summary>
        /// Multi-host form of RequestFinishMatch with an identical payload.
        /// </summary>
        public bool RequestFinishMatch(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int uid)
        {
            Nettention.Proud.Message msg = new Nettention.Proud.Message {
                SimplePacketMode = base.core.IsSimplePacketMode()
            };
            Nettention.Proud.RmiID rmiID = Common.RequestFinishMatch;
            msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(msg, uid);
            return base.RmiSend(remotes, rmiContext, msg, "RequestFinishMatch", Common.RequestFinishMatch);
        }

        /// <summary>
        /// Wire layout is RmiID, uid, endType. The receiver reads them in that order, so swapping
        /// the two ints here would silently exchange their meaning on the other side.
        /// </summary>
        public bool RequestJudgement(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int uid, int endType)
        {
            Nettention.Proud.Message msg = new Nettention.Proud.Message {
                SimplePacketMode = base.core.IsSimplePacketMode()
            };
            Nettention.Proud.RmiID rmiID = Common.RequestJudgement;
            msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(msg, uid);
            Nettention.Proud.Marshaler.Write(msg, endType);
            return base.RmiSend(new Nettention.Proud.HostID[] { remote }, rmiContext, msg, "RequestJudgement", Common.RequestJudgement);
        }

        /// <summary>
        /// Multi-host form of RequestJudgement with an identical payload.
        /// </summary>
        public bool RequestJudgement(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int uid, int endType)
        {
            Nettention.Proud.Message msg = new Nettention.Proud.Message {
                SimplePacketMode = base.core.IsSimplePacketMode()
            };
            Nettention.Proud.RmiID rmiID = Common.RequestJudgement;
            msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(msg, uid);
            Nettention.Proud.Marshaler.Write(msg, endType);
            return base.RmiSend(remotes, rmiContext, msg, "RequestJudgement", Common.RequestJudgement);
        }

        /// <summary>
        /// Largest payload: five ints and three strings, interleaved as charSeq, targetCharSeq,
        /// maxHP, gameServerIP, neteaseID, userSeq, matchingValue, mac_address. The reader in Stub
        /// mirrors this exact sequence, and a mismatch would shift every later field.
        /// </summary>
        public bool RequestRegisterInfo(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int charSeq, int targetCharSeq, int maxHP, string gameServerIP, string neteaseID, int userSeq, int matchingValue, string mac_address)
        {
            Nettention.Proud.Message msg = new Nettention.Proud.Message {
                SimplePacketMode = base.core.IsSimplePacketMode()
            };
            Nettention.Proud.RmiID rmiID = Common.RequestRegisterInfo;
            msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(msg, charSeq);
            Nettention.Proud.Marshaler.Write(msg, targetCharSeq);
            Nettention.Proud.Marshaler.Write(msg, maxHP);
            Nettention.Proud.Marshaler.Write(msg, gameServerIP);
            Nettention.Proud.Marshaler.Write(msg, neteaseID);
            Nettention.Proud.Marshaler.Write(msg, userSeq);
            Nettention.Proud.Marshaler.Write(msg, matchingValue);
            Nettention.Proud.Marshaler.Write(msg, mac_address);
            return base.RmiSend(new Nettention.Proud.HostID[] { remote }, rmiContext, msg, "RequestRegisterInfo", Common.RequestRegisterInfo);
        }

        /// <summary>
        /// Multi-host form of RequestRegisterInfo; the field order must stay identical to the
        /// single-host overload.
        /// </summary>
        public bool RequestRegisterInfo(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int charSeq, int targetCharSeq, int maxHP, string gameServerIP, string neteaseID, int userSeq, int matchingValue, string mac_address)
        {
            Nettention.Proud.Message msg = new Nettention.Proud.Message {
                SimplePacketMode = base.core.IsSimplePacketMode()
            };
            Nettention.Proud.RmiID rmiID = Common.RequestRegisterInfo;
            msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(msg, charSeq);
            Nettention.Proud.Marshaler.Write(msg, targetCharSeq);
            Nettention.Proud.Marshaler.Write(msg, maxHP);
            Nettention.Proud.Marshaler.Write(msg, gameServerIP);
            Nettention.Proud.Marshaler.Write(msg, neteaseID);
            Nettention.Proud.Marshaler.Write(msg, userSeq);
            Nettention.Proud.Marshaler.Write(msg, matchingValue);
            Nettention.Proud.Marshaler.Write(msg, mac_address);
            return base.RmiSend(remotes, rmiContext, msg, "RequestRegisterInfo", Common.RequestRegisterInfo);
        }

        /// <summary>
        /// Tells the base proxy which IDs this class sends; it is the same shared array Stub
        /// reports.
        /// </summary>
        public override Nettention.Proud.RmiID[] GetRmiIDList()
        {
            return Common.RmiIDList;
        }
    }

    /// <summary>
    /// Receiving side. Handlers are public delegate fields instead of virtual methods, so owning
    /// code assigns lambdas to them. ProcessReceivedMessage is the only place that reads the
    /// payload.
    /// </summary>
    internal class Stub : Nettention.Proud.RmiStub
    {
        private const string RmiName_RequestRegisterInfo = "RequestRegisterInfo";
        private const string RmiName_RequestDecreaseHP = "RequestDecreaseHP";
        private const string RmiName_RequestDecreaseLife = "RequestDecreaseLife";
        private const string RmiName_RequestJudgement = "RequestJudgement";
        private const string RmiName_RequestFinishMatch = "RequestFinishMatch";
        private const string RmiName_First = "RequestRegisterInfo";
        /// <summary>
        /// No-op defaults let the profiling branches call these without a null check; owning code
        /// may replace them.
        /// </summary>
        public Nettention.Proud.RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = delegate (Nettention.Proud.AfterRmiSummary summary) {
        };
        public Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate (Nettention.Proud.BeforeRmiSummary summary) {
        };
        /// <summary>
        /// Each default handler returns false. The dispatcher treats false as "not implemented" and
        /// logs a warning, yet still reports the message as handled.
        /// </summary>
        public RequestDecreaseHPDelegate RequestDecreaseHP = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int uid, int deltaHP) {
            return false;
        };
        public RequestDecreaseLifeDelegate RequestDecreaseLife = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int uid) {
            return false;
        };
        public RequestFinishMatchDelegate RequestFinishMatch = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int uid) {
            return false;
        };
        public RequestJudgementDelegate RequestJudgement = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int uid, int endType) {
            return false;
        };
        public RequestRegisterInfoDelegate RequestRegisterInfo = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int charSeq, int targetCharSeq, int maxHP, string gameServerIP, string neteaseID, int userSeq, int matchingValue, string mac_address) {
            return false;
        };

        /// <summary>
        /// Saves the read offset, reads the RmiID, and for a known ID reads the arguments, runs the
        /// hooks and the handler, and returns true. An unreadable ID or any ID outside the five
        /// cases restores the offset and returns false, leaving the message as it was for whatever
        /// else processes it.
        /// </summary>
        public override bool ProcessReceivedMessage(Nettention.Proud.ReceivedMessage pa, object hostTag)
        {
            Nettention.Proud.HostID remote = pa.RemoteHostID;
            // A message with no sender ID only triggers a warning; processing continues with that
            // remote value.
            if (remote == Nettention.Proud.HostID.HostID_None)
            {
                base.ShowUnknownHostIDWarning(remote);
            }
            Nettention.Proud.Message data = pa.ReadOnlyMessage;
            // Kept so the ID bytes can be given back when this stub does not recognise the
            // message.
            int readOffset = data.ReadOffset;
            Nettention.Proud.RmiID rmiID = Nettention.Proud.RmiID.RmiID_None;
            // The ID is the first field the proxy writes, so it is read before anything else.
            if (data.Read(out rmiID))
            {
                switch (rmiID)
                {
                    case Common.RequestRegisterInfo:
                    {
                        // Per-call context copied from the received message (sender, relay flag,
                        // host tag, encryption and compression), passed to the handler alongside
                        // remote.
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext {
                            sentFrom = pa.RemoteHostID,
                            relayed = pa.IsRelayed,
                            hostTag = hostTag,
                            encryptMode = pa.EncryptMode,
                            compressMode = pa.CompressMode
                        };
                        // Arguments are read in the proxy's write order. Each local is set to a
                        // default first so it is definitely assigned for the out parameter; the
                        // read results are not checked here.
                        int charSeq = 0;
                        Nettention.Proud.Marshaler.Read(data, out charSeq);
                        int targetCharSeq = 0;
                        Nettention.Proud.Marshaler.Read(data, out targetCharSeq);
                        int maxHP = 0;
                        Nettention.Proud.Marshaler.Read(data, out maxHP);
                        string gameServerIP = null;
                        Nettention.Proud.Marshaler.Read(data, out gameServerIP);
                        string neteaseID = null;
                        Nettention.Proud.Marshaler.Read(data, out neteaseID);
                        int userSeq = 0;
                        Nettention.Proud.Marshaler.Read(data, out userSeq);
                        int matchingValue = 0;
                        Nettention.Proud.Marshaler.Read(data, out matchingValue);
                        string macAddress = null;
                        Nettention.Proud.Marshaler.Read(data, out macAddress);
                        // Runs after every field has been read and before any hook or handler,
                        // with the RMI name for identification.
                        base.core.PostCheckReadMessage(data, "RequestRegisterInfo");
                        // Builds a trace string of the arguments, each followed by a comma. For
                        // example charSeq 5, targetCharSeq 9 and so on gives "5,9,…," with a
                        // trailing comma.
                        if (base.enableNotifyCallFromStub)
                        {
                            string parameterString = string.Empty;
                            parameterString = parameterString + charSeq.ToString() + ",";
                            parameterString = parameterString + targetCharSeq.ToString() + ",";
                            parameterString = parameterString + maxHP.ToString() + ",";
                            parameterString = parameterString + gameServerIP.ToString() + ",";
                            parameterString = parameterString + neteaseID.ToString() + ",";
                            parameterString = parameterString + userSeq.ToString() + ",";
                            parameterString = parameterString + matchingValue.ToString() + ",";
                            parameterString = parameterString + macAddress.ToString() + ",";
                            base.NotifyCallFromStub(Common.RequestRegisterInfo, "RequestRegisterInfo", parameterString);
                        }
                        // The before-summary carries ID, name, sender and host tag, but no time;
                        // timing starts only after this hook returns.
                        if (base.enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary {
                                rmiID = Common.RequestRegisterInfo,
                                rmiName = "RequestRegisterInfo",
                                hostID = remote,
                                hostTag = hostTag
                            };
                            this.BeforeRmiInvocation(beforeSummary);
                        }
                        // The timestamp is taken just before the handler, so elapsedTime covers
                        // the handler and the not-implemented warning but not the before-hook.
                        long nowTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        bool ret = this.RequestRegisterInfo(remote, rmiContext, charSeq, targetCharSeq, maxHP, gameServerIP, neteaseID, userSeq, matchingValue, macAddress);
                        // A false return, as from the default delegate, only logs a warning; the
                        // case still returns true.
                        if (!ret)
                        {
                            base.core.ShowNotImplementedRmiWarning("RequestRegisterInfo");
                        }
                        // elapsedTime is end minus start in milliseconds. For example, start 1000
                        // and end 1012 give 12.
                        if (base.enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary {
                                rmiID = Common.RequestRegisterInfo,
                                rmiName = "RequestRegisterInfo",
                                hostID = remote,
                                hostTag = hostTag,
                                elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - nowTime
                            };
                            this.AfterRmiInvocation(afterSummary);
                        }
                        // true means this stub consumed the message, whatever the handler
                        // returned.
                        return true;
                    }
                    // Reads uid then deltaHP, matching RequestDecreaseHP in Proxy.
                    case Common.RequestDecreaseHP:
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext {
                            sentFrom = pa.RemoteHostID,
                            relayed = pa.IsRelayed,
                            hostTag = hostTag,
                            encryptMode = pa.EncryptMode,
                            compressMode = pa.CompressMode
                        };
                        int uid = 0;
                        Nettention.Proud.Marshaler.Read(data, out uid);
                        int deltaHP = 0;
                        Nettention.Proud.Marshaler.Read(data, out deltaHP);
                        base.core.PostCheckReadMessage(data, "RequestDecreaseHP");
                        if (base.enableNotifyCallFromStub)
                        {
                            string parameterString = string.Empty;
                            // Two ints produce a string like "7,-3," for uid 7 and deltaHP -3.
                            parameterString = parameterString + uid.ToString() + ",";
                            parameterString = parameterString + deltaHP.ToString() + ",";
                            base.NotifyCallFromStub(Common.RequestDecreaseHP, "RequestDecreaseHP", parameterString);
                        }
                        if (base.enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary {
                                rmiID = Common.RequestDecreaseHP,
                                rmiName = "RequestDecreaseHP",
                                hostID = remote,
                                hostTag = hostTag
                            };
                            this.BeforeRmiInvocation(beforeSummary);
                        }
                        long nowTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        bool ret = this.RequestDecreaseHP(remote, rmiContext, uid, deltaHP);
                        if (!ret)
                        {
                            base.core.ShowNotImplementedRmiWarning("RequestDecreaseHP");
                        }
                        if (base.enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary {
                                rmiID = Common.RequestDecreaseHP,
                                rmiName = "RequestDecreaseHP",
                                hostID = remote,
                                hostTag = hostTag,
                                elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - nowTime
                            };
                            this.AfterRmiInvocation(afterSummary);
                        }
                        return true;
                    }
                    // Reads a single uid, matching RequestDecreaseLife in Proxy.
                    case Common.RequestDecreaseLife:
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext {
                            sentFrom = pa.RemoteHostID,
                            relayed = pa.IsRelayed,
                            hostTag = hostTag,
                            encryptMode = pa.EncryptMode,
                            compressMode = pa.CompressMode
                        };
                        int uid = 0;
                        Nettention.Proud.Marshaler.Read(data, out uid);
                        base.core.PostCheckReadMessage(data, "RequestDecreaseLife");
                        if (base.enableNotifyCallFromStub)
                        {
                            string parameterString = string.Empty;
                            parameterString = parameterString + uid.ToString() + ",";
                            base.NotifyCallFromStub(Common.RequestDecreaseLife, "RequestDecreaseLife", parameterString);
                        }
                        if (base.enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary {
                                rmiID = Common.RequestDecreaseLife,
                                rmiName = "RequestDecreaseLife",
                                hostID = remote,
                                hostTag = hostTag
                            };
                            this.BeforeRmiInvocation(beforeSummary);
                        }
                        long nowTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        bool ret = this.RequestDecreaseLife(remote, rmiContext, uid);
                        if (!ret)
                        {
                            base.core.ShowNotImplementedRmiWarning("RequestDecreaseLife");
                        }
                        if (base.enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary {
                                rmiID = Common.RequestDecreaseLife,
                                rmiName = "RequestDecreaseLife",
                                hostID = remote,
                                hostTag = hostTag,
                                elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - nowTime
                            };
                            this.AfterRmiInvocation(afterSummary);
                        }
                        return true;
                    }
                    // Reads uid then endType, matching RequestJudgement in Proxy.
                    case Common.RequestJudgement:
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext {
                            sentFrom = pa.RemoteHostID,
                            relayed = pa.IsRelayed,
                            hostTag = hostTag,
                            encryptMode = pa.EncryptMode,
                            compressMode = pa.CompressMode
                        };
                        int uid = 0;
                        Nettention.Proud.Marshaler.Read(data, out uid);
                        int endType = 0;
                        Nettention.Proud.Marshaler.Read(data, out endType);
                        base.core.PostCheckReadMessage(data, "RequestJudgement");
                        if (base.enableNotifyCallFromStub)
                        {
                            string parameterString = string.Empty;
                            parameterString = parameterString + uid.ToString() + ",";
                            parameterString = parameterString + endType.ToString() + ",";
                            base.NotifyCallFromStub(Common.RequestJudgement, "RequestJudgement", parameterString);
                        }
                        if (base.enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary {
                                rmiID = Common.RequestJudgement,
                                rmiName = "RequestJudgement",
                                hostID = remote,
                                hostTag = hostTag
                            };
                            this.BeforeRmiInvocation(beforeSummary);
                        }
                        long nowTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        bool ret = this.RequestJudgement(remote, rmiContext, uid, endType);
                        if (!ret)
                        {
                            base.core.ShowNotImplementedRmiWarning("RequestJudgement");
                        }
                        if (base.enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary {
                                rmiID = Common.RequestJudgement,
                                rmiName = "RequestJudgement",
                                hostID = remote,
                                hostTag = hostTag,
                                elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - nowTime
                            };
                            this.AfterRmiInvocation(afterSummary);
                        }
                        return true;
                    }
                    // Reads a single uid, matching RequestFinishMatch in Proxy; the payload shape
                    // equals RequestDecreaseLife, and only the case ID routes it here.
                    case Common.RequestFinishMatch:
                    {
                        Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext {
                            sentFrom = pa.RemoteHostID,
                            relayed = pa.IsRelayed,
                            hostTag = hostTag,
                            encryptMode = pa.EncryptMode,
                            compressMode = pa.CompressMode
                        };
                        int uid = 0;
                        Nettention.Proud.Marshaler.Read(data, out uid);
                        base.core.PostCheckReadMessage(data, "RequestFinishMatch");
                        if (base.enableNotifyCallFromStub)
                        {
                            string parameterString = string.Empty;
                            parameterString = parameterString + uid.ToString() + ",";
                            base.NotifyCallFromStub(Common.RequestFinishMatch, "RequestFinishMatch", parameterString);
                        }
                        if (base.enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary {
                                rmiID = Common.RequestFinishMatch,
                                rmiName = "RequestFinishMatch",
                                hostID = remote,
                                hostTag = hostTag
                            };
                            this.BeforeRmiInvocation(beforeSummary);
                        }
                        long nowTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        bool ret = this.RequestFinishMatch(remote, rmiContext, uid);
                        if (!ret)
                        {
                            base.core.ShowNotImplementedRmiWarning("RequestFinishMatch");
                        }
                        if (base.enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary {
                                rmiID = Common.RequestFinishMatch,
                                rmiName = "RequestFinishMatch",
                                hostID = remote,
                                hostTag = hostTag,
                                elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - nowTime
                            };
                            this.AfterRmiInvocation(afterSummary);
                        }
                        return true;
                    }
                }
            }
            // Reached when the ID cannot be read or matches none of the cases; the offset is reset
            // so no bytes appear consumed.
            data.ReadOffset = readOffset;
            return false;
        }

        /// <summary>
        /// Same shared ID array as Proxy, exposed here as a property.
        /// </summary>
        public override Nettention.Proud.RmiID[] GetRmiIDList
        {
            get
            {
                return Common.RmiIDList;
            }
        }

        /// <summary>
        /// Handler signatures, each with remote and context first and then the payload fields in
        /// wire order.
        /// </summary>
        public delegate bool RequestDecreaseHPDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int uid, int deltaHP);

        public delegate bool RequestDecreaseLifeDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int uid);

        public delegate bool RequestFinishMatchDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int uid);

        public delegate bool RequestJudgementDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int uid, int endType);

        public delegate bool RequestRegisterInfoDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int charSeq, int targetCharSeq, int maxHP, string gameServerIP, string neteaseID, int userSeq, int matchingValue, string mac_address);
    }
}
