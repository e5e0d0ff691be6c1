// Stand-in for MsgPack-Cli's MsgPack.Serialization.MessagePackSerializer (the plug-in is absent):
// packs the values MessagePackObject.FromObject takes (a MessagePackObjectDictionary, an array, a scalar).
namespace MsgPack.Serialization
{
    public static class MessagePackSerializer
    {
        public static MessagePackSerializer<T> Get<T>() => new MessagePackSerializer<T>();
    }

    public class MessagePackSerializer<T>
    {
        public byte[] PackSingleObject(T objectTree) => MessagePackObject.FromObject(objectTree).PackToBytes();
    }
}
