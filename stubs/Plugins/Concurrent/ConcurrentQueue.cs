// Stand-in for the thread-safe queue of the game's era (Unity's .NET 3.5 profile had none): the queue
// is the BCL's, given the Dequeue that ChannelNetClient calls, which, as Queue's does, takes the first
// item and throws when the queue is empty.
namespace System.Collections.Concurrent
{
    public static class ConcurrentQueueDequeue
    {
        public static T Dequeue<T>(this ConcurrentQueue<T> queue)
        {
            if (!queue.TryDequeue(out T item))
                throw new InvalidOperationException("Queue empty.");
            return item;
        }
    }
}
