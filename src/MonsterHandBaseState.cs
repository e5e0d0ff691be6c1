/*
 * Gives MonsterHand states the owner cast to MonsterHand; the cast yields null for any other owner
 * type.
 */
using UnityEngine;
using OBTARIX;

public class MonsterHandBaseState : State<object>
{
    protected MonsterHand _owner;

    public MonsterHandBaseState(ObjectBase owner)
    {
        _owner = owner as MonsterHand;
    }
}
