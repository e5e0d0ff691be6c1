/// <summary>
/// Implemented by objects that can trigger a linked skill through ActiveLinkedSkill.
/// </summary>
public interface IHasLinkedSkill
{
	void ActiveLinkedSkill();
}
