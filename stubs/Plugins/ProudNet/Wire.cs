// Stands in for the ProudNet wire protocol with this stand-in's own, simple format. A client
// (NetClient) and a stand-in server both use this file, so they speak the same frames.
//
// HostIDs: 1 is the server; the server gives each client its own number from 2 up, and numbers
// each P2P group with a number no client has.
//
// One TCP connection per client. Every frame, either direction:
//     int32 LE  length of what follows (kind byte + body), at most MaxFrameLength
//     byte      FrameKind
//     body      fields in the order below, encoded as Message encodes them
//               (int32/int64 little-endian, HostID and ErrorType as int32, counts as scalars,
//                strings as a scalar byte count + UTF-8; see Message.cs)
//
//   Hello       C->S  protocol Guid (16 bytes)               first frame after the TCP connect
//   JoinReply   S->C  ErrorType, your HostID, server time ms (int64), reply bytes (scalar count + bytes)
//                     Ok: the client is in and fires JoinServerComplete(Ok); else it closes and
//                     fires JoinServerComplete with that error (e.g. ProtocolVersionMismatch).
//   Rmi         both  sender HostID, scalar n, n x target HostID, EncryptMode (byte),
//                     CompressMode (byte), then to the end: the RMI (int32 RmiID + arguments).
//                     Client -> server: targets are the server, clients and/or P2P groups; the
//                     server handles what is for HostID_Server and relays a copy to each other
//                     target (a group: to each member but the sender) with the sender unchanged.
//                     Server -> client: the targets are just the receiving client.
//   MemberJoin  S->C  member HostID, group HostID, member count (int32), custom bytes (count + bytes)
//   MemberLeave S->C  member HostID, group HostID, member count (int32)
//                     The server sends these to every member of the group (the joiner included,
//                     once per existing member and once for itself), as P2PMemberJoin/Leave.
//   Error       S->C  ErrorType, comment string             fires the client's ErrorHandler
//   Leave       both  ErrorType                              the sender closes the connection next
using System.Buffers.Binary;
using System.IO;

namespace Nettention.Proud
{
    public enum FrameKind : byte
    {
        Hello = 1,
        JoinReply = 2,
        Rmi = 3,
        MemberJoin = 4,
        MemberLeave = 5,
        Error = 6,
        Leave = 7,
    }

    public static class Wire
    {
        public const int MaxFrameLength = 1 << 24;

        /// <summary>Writes one frame in a single Write call (callers lock the stream if several
        /// threads send).</summary>
        public static void WriteFrame(Stream stream, FrameKind kind, Message body)
        {
            int n = 1 + body.Length;
            if (n > MaxFrameLength) throw new InvalidDataException("frame too long: " + n);
            Message frame = new Message();
            frame.Write(n);
            frame.Write((byte)kind);
            byte[] data = body.ToArray();
            frame.WriteRaw(data, 0, data.Length);
            stream.Write(frame.ToArray(), 0, frame.Length);
            stream.Flush();
        }

        /// <summary>Blocks for the next frame. False when the stream ended cleanly between frames;
        /// throws on a broken or oversized frame.</summary>
        public static bool ReadFrame(Stream stream, out FrameKind kind, out Message body)
        {
            kind = 0;
            body = null;
            byte[] head = new byte[4];
            if (!Fill(stream, head, true)) return false;
            int n = BinaryPrimitives.ReadInt32LittleEndian(head);
            if (n < 1 || n > MaxFrameLength) throw new InvalidDataException("bad frame length " + n);
            byte[] data = new byte[n];
            Fill(stream, data, false);
            kind = (FrameKind)data[0];
            body = new Message(data, 1, n - 1);
            return true;
        }

        static bool Fill(Stream stream, byte[] data, bool endAllowed)
        {
            int got = 0;
            while (got < data.Length)
            {
                int r = stream.Read(data, got, data.Length - got);
                if (r <= 0)
                {
                    if (got == 0 && endAllowed) return false;
                    throw new EndOfStreamException("connection closed inside a frame");
                }
                got += r;
            }
            return true;
        }

        static InvalidDataException Bad(FrameKind kind) { return new InvalidDataException("malformed " + kind + " frame"); }

        public static Message Hello(Guid protocolVersion)
        {
            Message m = new Message();
            byte[] g = protocolVersion.value.ToByteArray();
            m.WriteRaw(g, 0, g.Length);
            return m;
        }

        public static System.Guid ReadHello(Message body)
        {
            byte[] g;
            if (!body.ReadRaw(16, out g)) throw Bad(FrameKind.Hello);
            return new System.Guid(g);
        }

        public static Message JoinReply(ErrorType result, HostID yourHostID, long serverTimeMs, byte[] reply)
        {
            Message m = new Message();
            m.Write((int)result);
            m.Write(yourHostID);
            m.Write(serverTimeMs);
            m.Write(reply ?? new byte[0]);
            return m;
        }

        public static void ReadJoinReply(Message body, out ErrorType result, out HostID yourHostID, out long serverTimeMs, out byte[] reply)
        {
            int r;
            if (!body.Read(out r) | !body.Read(out yourHostID) | !body.Read(out serverTimeMs) | !body.Read(out reply))
                throw Bad(FrameKind.JoinReply);
            result = (ErrorType)r;
        }

        public static Message Rmi(HostID from, HostID[] to, EncryptMode encryptMode, CompressMode compressMode, Message rmi)
        {
            Message m = new Message();
            m.Write(from);
            m.WriteScalar(to.Length);
            foreach (HostID h in to) m.Write(h);
            m.Write((byte)encryptMode);
            m.Write((byte)compressMode);
            byte[] data = rmi.ToArray();
            m.WriteRaw(data, 0, data.Length);
            return m;
        }

        public static void ReadRmi(Message body, out HostID from, out HostID[] to, out EncryptMode encryptMode, out CompressMode compressMode, out Message rmi)
        {
            int n = 0;
            byte e, c;
            if (!body.Read(out from) || !body.ReadScalar(ref n) || n < 0 || n > body.RemainingLength / 4)
                throw Bad(FrameKind.Rmi);
            to = new HostID[n];
            for (int i = 0; i < n; i++) body.Read(out to[i]);
            if (!body.Read(out e) || !body.Read(out c)) throw Bad(FrameKind.Rmi);
            encryptMode = (EncryptMode)e;
            compressMode = (CompressMode)c;
            byte[] rest;
            body.ReadRaw(body.RemainingLength, out rest);
            rmi = new Message(rest);
        }

        public static Message MemberJoin(HostID member, HostID group, int memberCount, byte[] custom)
        {
            Message m = MemberLeave(member, group, memberCount);
            m.Write(custom ?? new byte[0]);
            return m;
        }

        public static void ReadMemberJoin(Message body, out HostID member, out HostID group, out int memberCount, out byte[] custom)
        {
            ReadMemberLeave(body, out member, out group, out memberCount);
            if (!body.Read(out custom)) throw Bad(FrameKind.MemberJoin);
        }

        public static Message MemberLeave(HostID member, HostID group, int memberCount)
        {
            Message m = new Message();
            m.Write(member);
            m.Write(group);
            m.Write(memberCount);
            return m;
        }

        public static void ReadMemberLeave(Message body, out HostID member, out HostID group, out int memberCount)
        {
            if (!body.Read(out member) | !body.Read(out group) | !body.Read(out memberCount))
                throw Bad(FrameKind.MemberLeave);
        }

        public static Message Error(ErrorType type, string comment)
        {
            Message m = Leave(type);
            Marshaler.Write(m, comment);
            return m;
        }

        public static void ReadError(Message body, out ErrorType type, out string comment)
        {
            type = ReadLeave(body);
            Marshaler.Read(body, out comment);
        }

        public static Message Leave(ErrorType reason)
        {
            Message m = new Message();
            m.Write((int)reason);
            return m;
        }

        public static ErrorType ReadLeave(Message body)
        {
            int r;
            if (!body.Read(out r)) throw Bad(FrameKind.Leave);
            return (ErrorType)r;
        }
    }
}
