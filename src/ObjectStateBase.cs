/// <summary>
/// Common base of the states of the game's objects (the monster states derive from it), so an
/// owner can hold any of them in one variable.
/// </summary>
public class ObjectStateBase : State<object>
{
}
