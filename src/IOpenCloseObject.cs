/// <summary>
/// Marks a stage object that opens and closes (treasure box, recovery pond).
/// </summary>
public interface IOpenCloseObject
{
}
