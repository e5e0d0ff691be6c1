/// <summary>
/// Singleton that field play creates ahead of use (through DoNothing) and the intro releases.
/// </summary>
public class PickChecker : SingletonBase<PickChecker>
{
}
