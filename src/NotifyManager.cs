/// <summary>
/// Singleton game object; AddNotify takes no arguments and has an empty body.
/// </summary>
public class NotifyManager : SingletonGameObjectBase<NotifyManager>
{
    public void AddNotify()
    {
    }
}
