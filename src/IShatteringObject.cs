/// <summary>
/// Marks a stage object that breaks when hit (pots, barrels, boxes...): attack states and skills
/// test their targets for it to treat them apart from monsters.
/// </summary>
public interface IShatteringObject
{
}
