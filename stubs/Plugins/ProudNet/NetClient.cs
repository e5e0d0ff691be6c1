// Stands in for the ProudNet client library (Nettention.Proud): NetClient, one client connection
// to a server over TCP in the frame format of Wire.cs. P2P messages are not sent peer to peer: they
// go to the server, which relays them. Network work happens on a background thread; handlers and
// stubs run only inside FrameMove, on the caller's thread, as in the real library.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Nettention.Proud
{
    public class NetClient : RmiHost, IDisposable
    {
        public delegate void JoinServerCompleteDelegate(ErrorInfo info, ByteArray replyFromServer);
        public delegate void LeaveServerDelegate(ErrorInfo errorInfo);
        public delegate void ErrorInfoDelegate(ErrorInfo errorInfo);
        public delegate void ExceptionDelegate(HostID remote, Exception e);
        public delegate void P2PMemberJoinDelegate(HostID memberHostID, HostID groupHostID, int memberCount, ByteArray customField);
        public delegate void P2PMemberLeaveDelegate(HostID memberHostID, HostID groupHostID, int memberCount);
        public delegate void ChangeP2PRelayStateDelegate(HostID remoteHostID, ErrorType reason);

        public JoinServerCompleteDelegate JoinServerCompleteHandler;
        public LeaveServerDelegate LeaveServerHandler;
        public ErrorInfoDelegate ErrorHandler;
        public ErrorInfoDelegate WarningHandler;
        public ErrorInfoDelegate InformationHandler;
        public ExceptionDelegate ExceptionHandler;
        public P2PMemberJoinDelegate P2PMemberJoinHandler;
        public P2PMemberLeaveDelegate P2PMemberLeaveHandler;
        /// <summary>Kept for the game; every P2P message is relayed by the server here, so the
        /// relay state never changes and this never fires.</summary>
        public ChangeP2PRelayStateDelegate ChangeP2PRelayStateHandler;

        /// <summary>The core of proxies and stubs not attached to any client.</summary>
        internal static readonly NetClient Detached = new NetClient();

        const int ConnectTimeoutMs = 10000;

        /// <summary>One TCP connection; a new one for each Connect, so nothing left over from an
        /// old connection reaches the new one.</summary>
        sealed class Link
        {
            public TcpClient tcp;
            public Stream stream;
            public bool closed;
            public long helloSentMs;
            /// <summary>Frames in order of arrival; a null body means the link went down (note
            /// says why).</summary>
            public readonly ConcurrentQueue<(FrameKind kind, Message body, string note)> inbox = new();

            public bool Send(FrameKind kind, Message body)
            {
                try
                {
                    lock (this)
                    {
                        if (closed || stream == null) return false;
                        Wire.WriteFrame(stream, kind, body);
                    }
                    return true;
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException)
                {
                    inbox.Enqueue((0, null, e.Message));
                    return false;
                }
            }

            public void Close()
            {
                lock (this)
                {
                    closed = true;
                    tcp?.Close();
                }
            }
        }

        Link link;
        bool joined;
        long serverTimeAtJoin, localTimeAtJoin;
        int pingMs = -1;
        readonly HashSet<HostID> groups = new HashSet<HostID>();
        readonly List<RmiStub> stubs = new List<RmiStub>();

        public HostID LocalHostID { get; private set; }

        public bool Connect(NetConnectionParam param)
        {
            return Connect(param, new ErrorInfo());
        }

        /// <summary>Starts connecting and returns at once; true means the attempt started. The
        /// result comes later from FrameMove as JoinServerComplete. On false, errorInfo says why.</summary>
        public bool Connect(NetConnectionParam param, ErrorInfo errorInfo)
        {
            if (link != null)
            {
                errorInfo.errorType = ErrorType.AlreadyConnected;
                errorInfo.comment = "already connected or connecting";
                return false;
            }
            if (param == null || string.IsNullOrEmpty(param.serverIP) || param.serverPort == 0 || param.protocolVersion == null)
            {
                errorInfo.errorType = ErrorType.ConnectFailed;
                errorInfo.comment = "server address, port or protocol version missing";
                return false;
            }
            Link l = link = new Link();
            string host = param.serverIP;
            int port = param.serverPort;
            Guid version = param.protocolVersion;
            Thread reader = new Thread(() => Run(l, host, port, version));
            reader.IsBackground = true;
            reader.Name = "NetClient " + host + ":" + port;
            reader.Start();
            return true;
        }

        static void Run(Link l, string host, int port, Guid version)
        {
            try
            {
                TcpClient tcp = new TcpClient();
                tcp.NoDelay = true;
                if (!tcp.ConnectAsync(host, port).Wait(ConnectTimeoutMs))
                {
                    tcp.Close();
                    throw new TimeoutException("no answer from " + host + ":" + port);
                }
                lock (l)
                {
                    l.tcp = tcp;
                    if (l.closed)
                    {
                        tcp.Close();
                        return;
                    }
                    l.stream = tcp.GetStream();
                }
                l.helloSentMs = PreciseCurrentTime.GetTimeMs();
                if (!l.Send(FrameKind.Hello, Wire.Hello(version))) return;
                FrameKind kind;
                Message body;
                while (Wire.ReadFrame(l.stream, out kind, out body)) l.inbox.Enqueue((kind, body, null));
                l.inbox.Enqueue((0, null, "the server closed the connection"));
            }
            catch (Exception e)
            {
                l.inbox.Enqueue((0, null, e.GetBaseException().Message));
            }
        }

        /// <summary>Closes the connection at once. Fires no LeaveServer: the caller chose to leave.</summary>
        public void Disconnect()
        {
            Link l = link;
            if (l == null) return;
            if (joined) l.Send(FrameKind.Leave, Wire.Leave(ErrorType.DisconnectFromLocal));
            Drop();
        }

        public void Dispose()
        {
            Disconnect();
        }

        void Drop()
        {
            link?.Close();
            link = null;
            joined = false;
            LocalHostID = HostID.HostID_None;
            pingMs = -1;
            groups.Clear();
        }

        public bool HasServerConnection()
        {
            return link != null && joined;
        }

        public long GetServerTimeMs()
        {
            if (!HasServerConnection()) return -1;
            return serverTimeAtJoin + PreciseCurrentTime.GetTimeMs() - localTimeAtJoin;
        }

        /// <summary>The round trip measured when joining: every message, a peer's too, goes
        /// through the server. -1 when not connected.</summary>
        public int GetRecentReliablePingMs(HostID remote)
        {
            return HasServerConnection() ? pingMs : -1;
        }

        public void AttachProxy(RmiProxy proxy)
        {
            proxy.core = this;
        }

        public void AttachStub(RmiStub stub)
        {
            stub.core = this;
            stubs.Add(stub);
        }

        /// <summary>Handles what arrived since the last call: join result, RMIs (to the attached
        /// stub whose id list holds the id), P2P membership, errors and the server leaving.</summary>
        public void FrameMove()
        {
            Link l = link;
            if (l == null) return;
            // A handler may disconnect or reconnect; what is left of this link is then dropped.
            while (link == l && l.inbox.TryDequeue(out var ev))
            {
                try
                {
                    Handle(ev.kind, ev.body, ev.note);
                }
                catch (InvalidDataException e)
                {
                    RaiseError(new ErrorInfo(ErrorType.InvalidPacketFormat, e.Message));
                }
                catch (Exception e) when (ExceptionHandler != null)
                {
                    // An exception of the game's own handlers goes to its exception handler, as for an RMI.
                    ExceptionHandler(HostID.HostID_Server, e);
                }
            }
        }

        void Handle(FrameKind kind, Message body, string note)
        {
            ErrorType type;
            HostID member, group;
            int count;
            byte[] bytes;
            if (body == null)
            {
                bool wasJoined = joined;
                Drop();
                if (wasJoined)
                    LeaveServerHandler?.Invoke(new ErrorInfo(ErrorType.DisconnectFromRemote, note, HostID.HostID_Server));
                else
                    JoinServerCompleteHandler?.Invoke(new ErrorInfo(ErrorType.ConnectFailed, note, HostID.HostID_Server), null);
                return;
            }
            switch (kind)
            {
                case FrameKind.JoinReply:
                    HostID me;
                    long serverTime;
                    Wire.ReadJoinReply(body, out type, out me, out serverTime, out bytes);
                    if (type == ErrorType.Ok)
                    {
                        joined = true;
                        LocalHostID = me;
                        localTimeAtJoin = PreciseCurrentTime.GetTimeMs();
                        serverTimeAtJoin = serverTime;
                        pingMs = (int)(localTimeAtJoin - link.helloSentMs);
                    }
                    else
                    {
                        Drop();
                    }
                    JoinServerCompleteHandler?.Invoke(new ErrorInfo(type, type == ErrorType.Ok ? null : "refused by the server", HostID.HostID_Server), new ByteArray(bytes));
                    break;
                case FrameKind.Rmi:
                    HostID from;
                    HostID[] to;
                    EncryptMode encryptMode;
                    CompressMode compressMode;
                    Message rmi;
                    Wire.ReadRmi(body, out from, out to, out encryptMode, out compressMode, out rmi);
                    Dispatch(from, encryptMode, compressMode, rmi);
                    break;
                case FrameKind.MemberJoin:
                    Wire.ReadMemberJoin(body, out member, out group, out count, out bytes);
                    if (member == LocalHostID) groups.Add(group);
                    P2PMemberJoinHandler?.Invoke(member, group, count, new ByteArray(bytes));
                    break;
                case FrameKind.MemberLeave:
                    Wire.ReadMemberLeave(body, out member, out group, out count);
                    if (member == LocalHostID) groups.Remove(group);
                    P2PMemberLeaveHandler?.Invoke(member, group, count);
                    break;
                case FrameKind.Error:
                    string comment;
                    Wire.ReadError(body, out type, out comment);
                    RaiseError(new ErrorInfo(type, comment, HostID.HostID_Server));
                    break;
                case FrameKind.Leave:
                    type = Wire.ReadLeave(body);
                    bool wasJoined = joined;
                    Drop();
                    if (wasJoined)
                        LeaveServerHandler?.Invoke(new ErrorInfo(type, "the server closed the connection", HostID.HostID_Server));
                    else
                        JoinServerCompleteHandler?.Invoke(new ErrorInfo(type, "the server closed the connection", HostID.HostID_Server), null);
                    break;
                default:
                    RaiseError(new ErrorInfo(ErrorType.InvalidPacketFormat, "unknown frame kind " + (int)kind, HostID.HostID_Server));
                    break;
            }
        }

        void Dispatch(HostID from, EncryptMode encryptMode, CompressMode compressMode, Message rmi)
        {
            RmiID id;
            if (!rmi.Read(out id))
            {
                RaiseError(new ErrorInfo(ErrorType.InvalidPacketFormat, "RMI without an id", from));
                return;
            }
            rmi.ReadOffset = 0;
            RmiStub stub = stubs.Find(s => Array.IndexOf(s.GetRmiIDList, id) >= 0);
            if (stub == null)
            {
                RaiseWarning(new ErrorInfo(ErrorType.RmiNotImplemented, "no attached stub takes RMI " + (int)id, from));
                return;
            }
            ReceivedMessage received = new ReceivedMessage();
            received.RemoteHostID = from;
            received.IsRelayed = from != HostID.HostID_Server && from != LocalHostID;
            received.EncryptMode = encryptMode;
            received.CompressMode = compressMode;
            received.ReadOnlyMessage = rmi;
            try
            {
                stub.ProcessReceivedMessage(received, null);
            }
            catch (Exception e)
            {
                if (ExceptionHandler == null) throw;
                ExceptionHandler(from, e);
            }
        }

        /// <summary>What RmiProxy.RmiSend does: one Rmi frame to the server for all remote
        /// targets, and a local copy when the message is for this host itself, or for a group of
        /// its with loopback on. False when not connected.</summary>
        public override bool Send(HostID[] remotes, RmiContext rmiContext, Message msg)
        {
            Link l = link;
            if (l == null || !joined || remotes == null) return false;
            List<HostID> targets = new List<HostID>(remotes.Length);
            bool loopback = false;
            foreach (HostID r in remotes)
            {
                if (r == LocalHostID)
                {
                    loopback = true;
                    continue;
                }
                if (rmiContext.enableLoopback && groups.Contains(r)) loopback = true;
                targets.Add(r);
            }
            if (targets.Count > 0 && !l.Send(FrameKind.Rmi, Wire.Rmi(LocalHostID, targets.ToArray(), rmiContext.encryptMode, rmiContext.compressMode, msg)))
                return false;
            if (loopback)
                l.inbox.Enqueue((FrameKind.Rmi, Wire.Rmi(LocalHostID, new[] { LocalHostID }, rmiContext.encryptMode, rmiContext.compressMode, msg), null));
            return true;
        }

        public override void RaiseWarning(ErrorInfo info)
        {
            WarningHandler?.Invoke(info);
        }

        void RaiseError(ErrorInfo info)
        {
            ErrorHandler?.Invoke(info);
        }
    }
}
