// Stands in for the ProudNet client library (Nettention.Proud): Marshaler, which writes RMI
// arguments into a Message and reads them back in the same form (see Message.cs for the encoding).
// Not static: the game's Proud.Marshaler derives from it to add its own types.
using System.IO;
using System.Text;

namespace Nettention.Proud
{
    public class Marshaler
    {
        static readonly UTF8Encoding Utf8 = new UTF8Encoding(false, true);

        /// <summary>Thrown by a Read when the message ends before the value does.</summary>
        static InvalidDataException Short(string what, Message msg)
        {
            return new InvalidDataException("message too short to read " + what + " at offset " + msg.ReadOffset);
        }

        public static void Write(Message msg, bool value) { msg.Write(value); }
        public static void Write(Message msg, ushort value) { msg.Write(value); }
        public static void Write(Message msg, int value) { msg.Write(value); }
        public static void Write(Message msg, long value) { msg.Write(value); }
        public static void Write(Message msg, float value) { msg.Write(value); }
        public static void Write(Message msg, HostID value) { msg.Write(value); }

        /// <summary>A scalar byte count, then UTF-8; null is written as "".</summary>
        public static void Write(Message msg, string value)
        {
            msg.Write(Utf8.GetBytes(value ?? string.Empty));
        }

        public static void Read(Message msg, out bool value) { if (!msg.Read(out value)) throw Short("bool", msg); }
        public static void Read(Message msg, out ushort value) { if (!msg.Read(out value)) throw Short("ushort", msg); }
        public static void Read(Message msg, out int value) { if (!msg.Read(out value)) throw Short("int", msg); }
        public static void Read(Message msg, out long value) { if (!msg.Read(out value)) throw Short("long", msg); }
        public static void Read(Message msg, out float value) { if (!msg.Read(out value)) throw Short("float", msg); }
        public static void Read(Message msg, out HostID value) { if (!msg.Read(out value)) throw Short("HostID", msg); }

        public static void Read(Message msg, out string value)
        {
            byte[] bytes;
            if (!msg.Read(out bytes)) throw Short("string", msg);
            value = Utf8.GetString(bytes);
        }
    }
}
