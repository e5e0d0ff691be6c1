/*
 * Monster state base that keeps its owner as a MonsterRootBase, or null when the owner is another
 * NpcRootBase.
 */
using Ralrerix;

public class BaseMonsterState : ObjectStateBase
{
    protected MonsterRootBase _owner;

    protected BaseMonsterState(NpcRootBase owner)
    {
        _owner = owner as MonsterRootBase;
    }
}
