/// <summary>
/// Buff area shape: Circle, the zero default, or Rectangle.
/// </summary>
public enum BuffAreaType : int
{
    Circle = 0,
    Rectangle = 1,
}
