// Stands in for the ProudNet client library (Nettention.Proud): Message, the byte buffer that an
// RMI is written into and read from, and ReceivedMessage, what a stub is handed.
// Encoding (this stand-in's own; Wire.cs frames it): fixed-size numbers little-endian (RmiID and
// HostID as int32, float as IEEE single), bool and byte as one byte, a "scalar" (counts, lengths)
// as a zigzag 7-bit varint, raw bytes as a scalar count then the bytes.
using System;
using System.Buffers.Binary;

namespace Nettention.Proud
{
    public class Message
    {
        byte[] buffer;
        int length;
        int readOffset;

        public Message() { buffer = new byte[64]; }

        /// <summary>A message to read that holds a copy of count bytes of data from offset.</summary>
        public Message(byte[] data, int offset, int count)
        {
            buffer = new byte[Math.Max(count, 16)];
            Buffer.BlockCopy(data, offset, buffer, 0, count);
            length = count;
        }

        public Message(byte[] data) : this(data, 0, data.Length) { }

        /// <summary>Kept for the generated code; the stand-in frames every message the same way.</summary>
        public bool SimplePacketMode { get; set; }

        public int Length { get { return length; } }

        public int ReadOffset
        {
            get { return readOffset; }
            set
            {
                if (value < 0 || value > length) throw new ArgumentOutOfRangeException(nameof(value));
                readOffset = value;
            }
        }

        /// <summary>The bytes not yet read.</summary>
        public int RemainingLength { get { return length - readOffset; } }

        public byte[] ToArray()
        {
            byte[] copy = new byte[length];
            Buffer.BlockCopy(buffer, 0, copy, 0, length);
            return copy;
        }

        Span<byte> Grow(int count)
        {
            if (length + count > buffer.Length)
                Array.Resize(ref buffer, Math.Max(buffer.Length * 2, length + count));
            Span<byte> span = buffer.AsSpan(length, count);
            length += count;
            return span;
        }

        bool Take(int count, out ReadOnlySpan<byte> span)
        {
            if (count < 0 || length - readOffset < count)
            {
                span = default;
                return false;
            }
            span = buffer.AsSpan(readOffset, count);
            readOffset += count;
            return true;
        }

        public void Write(byte value) { Grow(1)[0] = value; }
        public void Write(bool value) { Write(value ? (byte)1 : (byte)0); }
        public void Write(ushort value) { BinaryPrimitives.WriteUInt16LittleEndian(Grow(2), value); }
        public void Write(int value) { BinaryPrimitives.WriteInt32LittleEndian(Grow(4), value); }
        public void Write(long value) { BinaryPrimitives.WriteInt64LittleEndian(Grow(8), value); }
        public void Write(float value) { BinaryPrimitives.WriteSingleLittleEndian(Grow(4), value); }
        public void Write(RmiID value) { Write((int)value); }
        public void Write(HostID value) { Write((int)value); }

        /// <summary>Appends raw bytes, with no count in front.</summary>
        public void WriteRaw(byte[] data, int offset, int count) { data.AsSpan(offset, count).CopyTo(Grow(count)); }

        /// <summary>A count or length: small numbers take one byte.</summary>
        public void WriteScalar(long value)
        {
            ulong v = (ulong)((value << 1) ^ (value >> 63));
            while (v >= 0x80)
            {
                Write((byte)(v | 0x80));
                v >>= 7;
            }
            Write((byte)v);
        }

        public void WriteScalar(int value) { WriteScalar((long)value); }

        /// <summary>A scalar count, then the bytes.</summary>
        public void Write(byte[] data)
        {
            WriteScalar(data.Length);
            WriteRaw(data, 0, data.Length);
        }

        public bool Read(out byte value)
        {
            ReadOnlySpan<byte> s;
            bool ok = Take(1, out s);
            value = ok ? s[0] : (byte)0;
            return ok;
        }

        public bool Read(out bool value)
        {
            byte b;
            bool ok = Read(out b);
            value = b != 0;
            return ok;
        }

        public bool Read(out ushort value)
        {
            ReadOnlySpan<byte> s;
            bool ok = Take(2, out s);
            value = ok ? BinaryPrimitives.ReadUInt16LittleEndian(s) : (ushort)0;
            return ok;
        }

        public bool Read(out int value)
        {
            ReadOnlySpan<byte> s;
            bool ok = Take(4, out s);
            value = ok ? BinaryPrimitives.ReadInt32LittleEndian(s) : 0;
            return ok;
        }

        public bool Read(out long value)
        {
            ReadOnlySpan<byte> s;
            bool ok = Take(8, out s);
            value = ok ? BinaryPrimitives.ReadInt64LittleEndian(s) : 0;
            return ok;
        }

        public bool Read(out float value)
        {
            ReadOnlySpan<byte> s;
            bool ok = Take(4, out s);
            value = ok ? BinaryPrimitives.ReadSingleLittleEndian(s) : 0f;
            return ok;
        }

        public bool Read(out RmiID value)
        {
            int v;
            bool ok = Read(out v);
            value = (RmiID)v;
            return ok;
        }

        public bool Read(out HostID value)
        {
            int v;
            bool ok = Read(out v);
            value = (HostID)v;
            return ok;
        }

        /// <summary>Reads count raw bytes (a failed read moves nothing).</summary>
        public bool ReadRaw(int count, out byte[] data)
        {
            ReadOnlySpan<byte> s;
            bool ok = Take(count, out s);
            data = ok ? s.ToArray() : null;
            return ok;
        }

        public bool ReadScalar(ref long value)
        {
            int start = readOffset;
            ulong v = 0;
            for (int shift = 0; shift < 64; shift += 7)
            {
                byte b;
                if (!Read(out b)) break;
                v |= (ulong)(b & 0x7f) << shift;
                if (b < 0x80)
                {
                    value = (long)(v >> 1) ^ -(long)(v & 1);
                    return true;
                }
            }
            readOffset = start;
            return false;
        }

        public bool ReadScalar(ref int value)
        {
            long v = 0;
            if (!ReadScalar(ref v) || v < int.MinValue || v > int.MaxValue) return false;
            value = (int)v;
            return true;
        }

        /// <summary>Reads what Write(byte[]) wrote.</summary>
        public bool Read(out byte[] data)
        {
            int start = readOffset, count = 0;
            if (ReadScalar(ref count) && ReadRaw(count, out data)) return true;
            readOffset = start;
            data = null;
            return false;
        }
    }

    /// <summary>A message as it reached this host: the bytes and where they came from.</summary>
    public class ReceivedMessage
    {
        public HostID RemoteHostID;
        /// <summary>True when another client sent it and the server passed it on.</summary>
        public bool IsRelayed;
        public EncryptMode EncryptMode;
        public CompressMode CompressMode;
        public Message ReadOnlyMessage;
    }
}
