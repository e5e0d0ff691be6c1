/// <summary>
/// Four stages of an asynchronous action, numbered 0 to 3 in listed order.
/// </summary>
public enum AsyncActionState : int
{
    Enter = 0,
    Wait = 1,
    Progress = 2,
    Complete = 3,
}
