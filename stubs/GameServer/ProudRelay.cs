// Stand-in for the game's ProudNet servers (channel, world chat, party, guild chat, PvP): a relay on 127.0.0.1 speaking the
// ProudNet stand-in's frames (stubs/Plugins/ProudNet/Wire.cs). It gives each client a HostID, puts every
// client in one P2P group (MemberJoin/MemberLeave to each member, the joiner included; or, where the service
// groups its clients itself, the group it names: JoinGroup, one a guild for the guild chat, one a party for the
// party), and relays each RMI frame to its targets once the client has registered (RequestRegisterInfo) with the session key
// (mac_address) a login handed out; a wrong key is answered with an error and the client is let go.
// Other RMIs addressed to the server itself are answered by the service's Answer (the channel's is
// ChannelServer, the world chat's WorldChatServer), or else logged and not answered; Send carries an
// answer to another client than the asker (a whisper's receiver).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Nettention.Proud;

namespace GameServer
{
    public sealed class ProudRelay : IDisposable
    {
        /// <summary> The protocol version the game's clients connect with. </summary>
        public static readonly System.Guid ProtocolVersion = System.Guid.Parse("{0x3ab463e2,0xbf3,0x4d2f,{0xba,0x1c,0xff,0xf9,0x77,0x66,0x4b,0xf8}}");
        /// <summary> The one group; client HostIDs count up from 2 and never reach it. </summary>
        public const HostID Group = (HostID)1000000;
        /// <summary> The registration each service's client sends first, and the server's answer to it. </summary>
        public const RmiID RequestRegisterInfo = (RmiID)2001, NotifyRegisterInfo = (RmiID)3001;

        /// <summary> How a service's registration reads: the session key out of its arguments, and its
        /// answer (NotifyRegisterInfo to the client's HostID; error 0 for a key a login handed out, else 1;
        /// none where the service answers later, as the party server does). </summary>
        public sealed class Registration
        {
            public Func<Message, string> ReadSessionKey;
            public Func<HostID, int, Message> Answer;
        }

        /// <summary> The channel server's: BraveNor.Proxy.RequestRegisterInfo(characterSeq, characterName,
        /// mac_address), answered by HSChannelS2C NotifyRegisterInfo(registerHostID, serverVersion, errType). </summary>
        public static Registration Channel(string serverVersion) => new Registration
        {
            ReadSessionKey = m => { Marshaler.Read(m, out int _); Marshaler.Read(m, out string _); Marshaler.Read(m, out string key); return key; },
            Answer = (host, error) => NotifyMessage(m => { Marshaler.Write(m, host); Marshaler.Write(m, serverVersion); Marshaler.Write(m, error); }),
        };

        /// <summary> The world chat server's: HSWorldChatC2S RequestRegisterInfo(mac_address), answered by
        /// HSWorldChatS2C NotifyRegisterInfoComplete(serverVersion, errType). </summary>
        public static Registration WorldChat(string serverVersion) => new Registration
        {
            ReadSessionKey = m => { Marshaler.Read(m, out string key); return key; },
            Answer = (host, error) => NotifyMessage(m => { Marshaler.Write(m, serverVersion); Marshaler.Write(m, error); }),
        };

        static Message NotifyMessage(Action<Message> write)
        {
            var message = new Message();
            message.Write(NotifyRegisterInfo);
            write(message);
            return message;
        }

        readonly TcpListener _listener;
        readonly TextWriter _log;
        readonly string _name;
        readonly Dictionary<HostID, Stream> _clients = new Dictionary<HostID, Stream>();
        readonly HashSet<HostID> _registered = new HashSet<HostID>();
        /// <summary> Each client's P2P group; a group's frames go to its members alone. </summary>
        readonly Dictionary<HostID, HostID> _groups = new Dictionary<HostID, HostID>();
        readonly Registration _registration;
        readonly Func<string, bool> _isSessionKey;
        readonly long _started = Environment.TickCount64;
        int _nextHostID = 2;

        /// <summary> The server's own answers to an RMI sent to it by a client (ChannelServer.Answer);
        /// without it such an RMI is logged and not answered. </summary>
        public Func<HostID, Message, IEnumerable<Message>> Answer;
        /// <summary> The server's answers to an RMI sent to it by a client not yet registered (the channel's
        /// join, answered "register again"); where it gives null, such an RMI is logged and not relayed. </summary>
        public Func<HostID, Message, IEnumerable<Message>> AnswerUnregistered;
        /// <summary> Told of each client registered with a good key (its registration's arguments, after the
        /// RmiID), and of each client that leaves; both run under the relay's lock, as Answer does. </summary>
        public Action<HostID, Message> Registered;
        public Action<HostID> Left;
        /// <summary> The relay's lock, for a service's own state touched from another thread. </summary>
        public object Lock => _clients;
        /// <summary> Every client joins the one group as it connects; a service that puts each client in a
        /// group of its own choosing (JoinGroup) sets it false. </summary>
        public bool OneGroup = true;

        public ProudRelay(string name, int port, Registration registration, Func<string, bool> isSessionKey, TextWriter log)
        {
            _name = name;
            _log = log;
            _registration = registration;
            _isSessionKey = isSessionKey;
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "proud relay" }.Start();
        }

        void Accept()
        {
            while (true)
            {
                TcpClient tcp;
                try { tcp = _listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => Serve(tcp)) { IsBackground = true, Name = "proud relay client" }.Start();
            }
        }

        void Serve(TcpClient tcp)
        {
            HostID me = HostID.HostID_None;
            Stream stream = tcp.GetStream();
            try
            {
                while (Wire.ReadFrame(stream, out FrameKind kind, out Message body))
                {
                    if (kind == FrameKind.Hello && me == HostID.HostID_None)
                    {
                        if (Wire.ReadHello(body) != ProtocolVersion)
                        {
                            Send(stream, FrameKind.JoinReply, Wire.JoinReply(ErrorType.ProtocolVersionMismatch, HostID.HostID_None, Now, new byte[0]));
                            break;
                        }
                        me = Join(stream);
                    }
                    else if (kind == FrameKind.Rmi && me != HostID.HostID_None)
                    {
                        if (!Relay(me, body)) break;
                    }
                    else if (kind == FrameKind.Leave)
                    {
                        break;
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is InvalidDataException || e is ObjectDisposedException)
            {
                _log.WriteLine("proud relay (" + _name + "): host " + (int)me + ": " + e.Message);
            }
            if (me != HostID.HostID_None) Leave(me);
            tcp.Dispose();
        }

        long Now => Environment.TickCount64 - _started;

        HostID Join(Stream stream)
        {
            lock (_clients)
            {
                HostID me = (HostID)_nextHostID++;
                Send(stream, FrameKind.JoinReply, Wire.JoinReply(ErrorType.Ok, me, Now, new byte[0]));
                _clients[me] = stream;
                int count = OneGroup ? JoinGroup(me, Group) : 0;
                _log.WriteLine("proud relay (" + _name + "): host " + (int)me + " joined" + (OneGroup ? " (" + count + " in the group)" : ""));
                return me;
            }
        }

        /// <summary> Puts a client in a P2P group (MemberJoin to each member, the joiner included, and to the
        /// joiner of each other member); the count of its members. </summary>
        public int JoinGroup(HostID me, HostID group)
        {
            lock (_clients)
            {
                _groups[me] = group;
                List<HostID> members = Members(group);
                // A member gone meanwhile (its own Serve lets it go) fails no one else's join.
                foreach (HostID member in members)
                {
                    TrySend(_clients[member], FrameKind.MemberJoin, Wire.MemberJoin(me, group, members.Count, null));
                    if (member != me) TrySend(_clients[me], FrameKind.MemberJoin, Wire.MemberJoin(member, group, members.Count, null));
                }
                return members.Count;
            }
        }

        List<HostID> Members(HostID group) => _groups.Where(g => g.Value == group).Select(g => g.Key).ToList();

        void Leave(HostID me)
        {
            lock (_clients)
            {
                _registered.Remove(me);
                if (!_clients.Remove(me)) return;
                Left?.Invoke(me);
                if (_groups.Remove(me, out HostID group))
                {
                    List<HostID> members = Members(group);
                    foreach (HostID member in members)
                        TrySend(_clients[member], FrameKind.MemberLeave, Wire.MemberLeave(me, group, members.Count));
                }
                _log.WriteLine("proud relay (" + _name + "): host " + (int)me + " left");
            }
        }

        /// <summary> Relays one RMI frame; false when the client is refused. </summary>
        bool Relay(HostID from, Message body)
        {
            Wire.ReadRmi(body, out _, out HostID[] to, out EncryptMode encrypt, out CompressMode compress, out Message rmi);
            lock (_clients)
            {
                if (to.Contains(HostID.HostID_Server) && RmiIDOf(rmi) == (int)RequestRegisterInfo)
                    return Register(from, rmi);
                if (!_registered.Contains(from))
                {
                    IEnumerable<Message> replies = to.Contains(HostID.HostID_Server) ? AnswerUnregistered?.Invoke(from, rmi) : null;
                    if (replies != null) AnswerTo(from, encrypt, compress, replies);
                    else _log.WriteLine("proud relay (" + _name + "): RMI " + RmiIDOf(rmi) + " from host " + (int)from + " before it registered: not relayed");
                    return true;
                }
                foreach (HostID target in to)
                {
                    if (target == HostID.HostID_Server && Answer != null)
                    {
                        AnswerTo(from, encrypt, compress, Answer(from, rmi));
                        continue;
                    }
                    if (target == HostID.HostID_Server)
                    {
                        _log.WriteLine("proud relay (" + _name + "): RMI " + RmiIDOf(rmi) + " from host " + (int)from + " to the server: not answered");
                        continue;
                    }
                    IEnumerable<HostID> receivers = _groups.TryGetValue(from, out HostID group) && target == group
                        ? Members(group).Where(k => k != from).ToList() : new List<HostID> { target };
                    foreach (HostID receiver in receivers)
                        if (_clients.TryGetValue(receiver, out Stream stream))
                            TrySend(stream, FrameKind.Rmi, Wire.Rmi(from, new[] { receiver }, encrypt, compress, rmi));
                }
            }
            return true;
        }

        void AnswerTo(HostID from, EncryptMode encrypt, CompressMode compress, IEnumerable<Message> replies)
        {
            foreach (Message reply in replies)
                TrySend(_clients[from], FrameKind.Rmi, Wire.Rmi(HostID.HostID_Server, new[] { from }, encrypt, compress, reply));
        }

        /// <summary> Checks a registration's session key against the keys the logins handed out and
        /// answers it; a wrong key is refused. </summary>
        bool Register(HostID from, Message rmi)
        {
            var args = new Message(rmi.ToArray());
            args.Read(out RmiID _);
            string key = _registration.ReadSessionKey(args);
            bool known = !string.IsNullOrEmpty(key) && _isSessionKey(key);
            Message answer = _registration.Answer(from, known ? 0 : 1);
            if (answer != null && _clients.TryGetValue(from, out Stream stream))
                TrySend(stream, FrameKind.Rmi, Wire.Rmi(HostID.HostID_Server, new[] { from }, EncryptMode.None, CompressMode.None, answer));
            if (known)
            {
                _registered.Add(from);
                args = new Message(rmi.ToArray());
                args.Read(out RmiID _);
                Registered?.Invoke(from, args);
            }
            _log.WriteLine("proud relay (" + _name + "): host " + (int)from + (known ? " registered with its login's session key" : " refused: session key '" + key + "' was not handed out by a login"));
            return known;
        }

        /// <summary> Sends an RMI from the server to one client (an answer that goes to another client
        /// than the asker); false when that client is not here. </summary>
        public bool Send(HostID to, Message rmi)
        {
            lock (_clients)
            {
                if (!_clients.TryGetValue(to, out Stream stream)) return false;
                TrySend(stream, FrameKind.Rmi, Wire.Rmi(HostID.HostID_Server, new[] { to }, EncryptMode.None, CompressMode.None, rmi));
                return true;
            }
        }

        public static int RmiIDOf(Message rmi)
        {
            return new Message(rmi.ToArray()).Read(out RmiID id) ? (int)id : 0;
        }

        static void Send(Stream stream, FrameKind kind, Message body)
        {
            lock (stream) Wire.WriteFrame(stream, kind, body);
        }

        static void TrySend(Stream stream, FrameKind kind, Message body)
        {
            try { Send(stream, kind, body); }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
