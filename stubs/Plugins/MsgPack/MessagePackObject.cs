// Stand-in for MsgPack-Cli's MsgPack.MessagePackObject, MessagePackObjectDictionary and Unpacking
// (the plug-in is absent). The bytes are read and written by the served MessagePack package.
using System;
using System.Buffers;
using System.Collections.Generic;
using MessagePack;

namespace MsgPack
{
    /// <summary>One MessagePack value: nil, bool, an integer, a float, a string, bytes, an array or a map.</summary>
    public readonly struct MessagePackObject : IEquatable<MessagePackObject>
    {
        public static readonly MessagePackObject Nil = default;

        private readonly object _value;

        private MessagePackObject(object value) { _value = value; }

        public bool IsNil => _value == null;
        public bool IsArray => _value is MessagePackObject[];
        public bool IsMap => _value is MessagePackObjectDictionary;

        /// <summary>The boxed value; an array gives MessagePackObject[], a map MessagePackObjectDictionary.</summary>
        public object ToObject() => _value;

        public MessagePackObjectDictionary AsDictionary() =>
            _value as MessagePackObjectDictionary ?? throw new InvalidOperationException("Not a map: " + this);

        public static MessagePackObject FromObject(object obj)
        {
            switch (obj)
            {
                case null: return Nil;
                case MessagePackObject m: return m;
                case bool _: case byte _: case sbyte _: case short _: case ushort _: case int _: case uint _:
                case long _: case ulong _: case float _: case double _: case string _: case byte[] _:
                case MessagePackObject[] _: case MessagePackObjectDictionary _:
                    return new MessagePackObject(obj);
                case char c: return new MessagePackObject((ushort)c);
                default: throw new ArgumentException("Cannot pack a value of type " + obj.GetType(), nameof(obj));
            }
        }

        /// <summary>
        /// Only string converts implicitly here, while MsgPack-Cli also converts implicitly from
        /// bool and the numeric types, so those values must go through FromObject.
        /// </summary>
        public static implicit operator MessagePackObject(string value) => new MessagePackObject(value);

        /// <summary>
        /// Equality compares the boxed values, so integers of different widths differ here: a byte
        /// 1 is not an int 1, including as a map key. MsgPack-Cli compares integers by value.
        /// </summary>
        public bool Equals(MessagePackObject other) => Equals(_value, other._value);
        public override bool Equals(object obj) => obj is MessagePackObject m && Equals(m);
        public override int GetHashCode() => _value?.GetHashCode() ?? 0;
        public override string ToString() => _value == null ? "null" : _value.ToString();

        internal void Pack(ref MessagePackWriter w)
        {
            switch (_value)
            {
                case null: w.WriteNil(); break;
                case bool b: w.Write(b); break;
                case float f: w.Write(f); break;
                case double d: w.Write(d); break;
                case ulong u: w.Write(u); break;
                case string s: w.Write(s); break;
                case byte[] bytes: w.Write(bytes); break;
                case MessagePackObject[] arr:
                    w.WriteArrayHeader(arr.Length);
                    foreach (var item in arr) item.Pack(ref w);
                    break;
                case MessagePackObjectDictionary map:
                    w.WriteMapHeader(map.Count);
                    foreach (var pair in map) { pair.Key.Pack(ref w); pair.Value.Pack(ref w); }
                    break;
                default: w.Write(Convert.ToInt64(_value)); break; // the writer picks the shortest form
            }
        }

        internal static MessagePackObject Unpack(ref MessagePackReader r)
        {
            byte code = r.NextCode;
            switch (r.NextMessagePackType)
            {
                case MessagePackType.Nil: r.ReadNil(); return Nil;
                case MessagePackType.Boolean: return new MessagePackObject(r.ReadBoolean());
                case MessagePackType.Float:
                    return code == MessagePackCode.Float32 ? new MessagePackObject(r.ReadSingle()) : new MessagePackObject(r.ReadDouble());
                case MessagePackType.String: return new MessagePackObject(r.ReadString());
                case MessagePackType.Binary: return new MessagePackObject(r.ReadBytes()?.ToArray());
                case MessagePackType.Integer:
                    // The integer keeps the width it was sent with, as the plug-in did.
                    if (code <= MessagePackCode.MaxFixInt || code == MessagePackCode.UInt8) return new MessagePackObject(r.ReadByte());
                    if (code >= MessagePackCode.MinNegativeFixInt || code == MessagePackCode.Int8) return new MessagePackObject(r.ReadSByte());
                    switch (code)
                    {
                        case MessagePackCode.UInt16: return new MessagePackObject(r.ReadUInt16());
                        case MessagePackCode.UInt32: return new MessagePackObject(r.ReadUInt32());
                        case MessagePackCode.UInt64: return new MessagePackObject(r.ReadUInt64());
                        case MessagePackCode.Int16: return new MessagePackObject(r.ReadInt16());
                        case MessagePackCode.Int32: return new MessagePackObject(r.ReadInt32());
                        default: return new MessagePackObject(r.ReadInt64());
                    }
                case MessagePackType.Array:
                    var arr = new MessagePackObject[r.ReadArrayHeader()];
                    for (int i = 0; i < arr.Length; i++) arr[i] = Unpack(ref r);
                    return new MessagePackObject(arr);
                case MessagePackType.Map:
                    int count = r.ReadMapHeader();
                    var map = new MessagePackObjectDictionary();
                    for (int i = 0; i < count; i++)
                    {
                        var key = Unpack(ref r);
                        map[key] = Unpack(ref r);
                    }
                    return new MessagePackObject(map);
                default: throw new InvalidOperationException("Unsupported MessagePack type code 0x" + code.ToString("x2"));
            }
        }

        internal byte[] PackToBytes()
        {
            var buffer = new ArrayBufferWriter<byte>();
            var writer = new MessagePackWriter(buffer);
            Pack(ref writer);
            writer.Flush();
            return buffer.WrittenSpan.ToArray();
        }
    }

    /// <summary>A MessagePack map; enumerates in the order the entries were added.</summary>
    public class MessagePackObjectDictionary : Dictionary<MessagePackObject, MessagePackObject>
    {
    }

    public struct UnpackingResult<T>
    {
        public T Value { get; }
        public int ReadCount { get; }
        public UnpackingResult(T value, int readCount) { Value = value; ReadCount = readCount; }
    }

    public static class Unpacking
    {
        /// <summary>Reads the first value of <paramref name="source"/>.</summary>
        public static UnpackingResult<MessagePackObject> UnpackObject(byte[] source)
        {
            var reader = new MessagePackReader(source);
            var value = MessagePackObject.Unpack(ref reader);
            return new UnpackingResult<MessagePackObject>(value, (int)reader.Consumed);
        }
    }
}
