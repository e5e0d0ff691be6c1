// Stands in for the ProudNet client library (Nettention.Proud): its enums and small value types.
// The numbers are this stand-in's own; both ends of a connection use these same definitions.
using System.Diagnostics;

namespace Nettention.Proud
{
    /// <summary>A host on the network: None, the server, a client (2 and up, given by the
    /// server) or a P2P group (also numbered by the server).</summary>
    public enum HostID
    {
        HostID_None = 0,
        HostID_Server = 1,
    }

    /// <summary>The number of a remote method; each generated service uses its own range.</summary>
    public enum RmiID
    {
        RmiID_None = 0,
    }

    public enum ErrorType
    {
        Ok = 0,
        AlreadyConnected,
        ConnectFailed,
        ProtocolVersionMismatch,
        DisconnectFromLocal,
        DisconnectFromRemote,
        SocketError,
        InvalidPacketFormat,
        TooLongMessage,
        TooLongFrieghtMessage,
        SendBufferOverflow,
        SendRateOverflow,
        TooSmallMTU,
        OperationCancelled,
        FallbackMethodError,
        RmiException,
        RmiNotImplemented,
        UnknownHostID,
        HackSuspect_DirectP2PConnectionWithoutConnectionRequest,
    }

    /// <summary>The game spells "no encryption" three ways; all mean the same here, and nothing is
    /// encrypted.</summary>
    public enum EncryptMode : byte
    {
        None = 0,
        none = None,
        NoEncryption = None,
    }

    /// <summary>Carried with each message; nothing is compressed.</summary>
    public enum CompressMode : byte
    {
        None = 0,
    }

    /// <summary>A protocol version, written as "{0x3ab463e2,0xbf3,0x4d2f,{0xba,...}}" in the game.
    /// The server accepts a client only when both give the same one.</summary>
    public class Guid
    {
        public readonly System.Guid value;

        public Guid(string text) { value = System.Guid.Parse(text); }

        public Guid(System.Guid value) { this.value = value; }
    }

    /// <summary>Bytes that come with a join or a P2P member notice (the custom field).</summary>
    public class ByteArray
    {
        public readonly byte[] data;

        public ByteArray(byte[] data) { this.data = data ?? new byte[0]; }
    }

    public class ErrorInfo
    {
        public ErrorType errorType = ErrorType.Ok;
        public HostID remote = HostID.HostID_None;
        public string comment = string.Empty;

        public ErrorInfo() { }

        public ErrorInfo(ErrorType type, string comment = null, HostID remote = HostID.HostID_None)
        {
            errorType = type;
            this.comment = comment ?? string.Empty;
            this.remote = remote;
        }

        public override string ToString()
        {
            string text = errorType.ToString();
            if (remote != HostID.HostID_None) text += " (remote " + (int)remote + ")";
            return comment.Length == 0 ? text : text + ": " + comment;
        }
    }

    public class NetConnectionParam
    {
        public Guid protocolVersion;
        public string serverIP;
        public ushort serverPort;
    }

    /// <summary>How one RMI is sent. Over this stand-in's TCP link every send is reliable, so
    /// ReliableSend and UnreliableSend differ only in name.</summary>
    public class RmiContext
    {
        public static readonly RmiContext ReliableSend = new RmiContext();
        public static readonly RmiContext UnreliableSend = new RmiContext();

        /// <summary>When true, a message sent to a P2P group this host belongs to (or to the host
        /// itself) is also delivered to this host's own stubs.</summary>
        public bool enableLoopback = true;
        public EncryptMode encryptMode = EncryptMode.None;
        public CompressMode compressMode = CompressMode.None;
        // Filled in on the receiving side.
        public HostID sentFrom = HostID.HostID_None;
        public bool relayed;
        public object hostTag;

        public RmiContext Clone() { return (RmiContext)MemberwiseClone(); }
    }

    /// <summary>What a proxy tells NotifySendByProxy about a message it sends.</summary>
    public class MessageSummary
    {
        public RmiID rmiID;
        public string rmiName;
    }

    public class BeforeRmiSummary
    {
        public RmiID rmiID;
        public string rmiName;
        public HostID hostID;
        public object hostTag;
    }

    public class AfterRmiSummary
    {
        public RmiID rmiID;
        public string rmiName;
        public HostID hostID;
        public object hostTag;
        public long elapsedTime;
    }

    public static class PreciseCurrentTime
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();

        /// <summary>Milliseconds on a monotonic clock.</summary>
        public static long GetTimeMs() { return clock.ElapsedMilliseconds; }
    }
}
