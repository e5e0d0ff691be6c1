/// <summary>
/// Base for Obdenia monster states; it holds the owning monster and looks up its target's sequence
/// number. The hero's sequence is used when the target's name matches the hero's actor root,
/// otherwise the sequence of the CharacterManager character with that name. It returns 0 when there
/// is no target or no match.
/// </summary>
public class ObdeniaBaseMonsterState : ObjectStateBase
{
	protected MonsterRootBase _owner;

	protected ObdeniaBaseMonsterState(MonsterRootBase owner)
	{
		_owner = owner;
	}

	protected int GetTargetActorSequence()
	{
		int result = 0;
		if (_owner._TargetObject == null)
		{
			return result;
		}
		if (_owner._TargetObject.name == SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.name)
		{
			result = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Sequence;
		}
		else
		{
			CharacterBase character = SingletonGameObjectBase<CharacterManager>.Instance.GetCharacter(_owner._TargetObject.name);
			if (character != null)
			{
				result = character._Info._Sequence;
			}
		}
		return result;
	}
}
