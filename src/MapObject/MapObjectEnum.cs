/*
 * Enums for a map object controller's state and for when and how its resources load.
 */
namespace MapObject
{
    public enum MapObjectControllerState
    {
        Ready = 0,
        Load,
        Destroy,
        End,
    }

    public enum LoadingTimeType
    {
        Already = 0,
        Dynamic = 1,
    }

    public enum LoadingResourceType
    {
        Split = 0,
        Once = 1,
    }
}
