/// <summary>
/// Gives defense object states a typed owner reference, which is null when the owner is not a
/// DefenseObjectBase.
/// </summary>
public class DefenseObjectStateBase : StageObjectStateBase
{
    protected DefenseObjectBase _DefenseObject;

	public DefenseObjectStateBase(StageObjectBase owner) : base (owner)
    {
        _DefenseObject = owner as DefenseObjectBase;
    }
}
