/// <summary>
/// Marks a class as one of the game's singletons. Both singleton bases implement it, so a generic
/// base such as RealtimeNetManager can require its type argument to be a singleton.
/// </summary>
public interface ISingletonBase
{
}
