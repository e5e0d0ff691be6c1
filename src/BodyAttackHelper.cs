/*
 * Deals body-contact damage on a fixed tick. ManualUpdate adds frame time and arms the attack once
 * 0.1 s has passed. AutoAttack then clones the buff list, collects targets around the owner and
 * along the line back to the last attack position, and hands the clones to those targets. _prevPos
 * is carried from one attack to the next, so a fast move between ticks still sweeps the gap it
 * crossed. With once set, each target's unique code is recorded so it is hit only once until
 * Reset.
 */
using System.Collections.Generic;
using UnityEngine;
using Ralrerix;

public class BodyAttackHelper
{
    protected List<BuffEvent> _buffEvents;
    protected Actor _owner;
    protected Vector3? _prevPos;
    protected float _radius;
    protected float _elapsedTime;
    protected bool _isAttack;
    protected float _atkTickTime = 0.1f;
    protected List<int> _attackedSeqs;
    protected bool _isOnce;

    public BodyAttackHelper(Actor owner, List<BuffEvent> buffEvents, bool once = false)
    {
        _owner = owner;
        _buffEvents = buffEvents;

        for (int i = 0, cnt = _buffEvents.Count; i < cnt; i++)
        {
            // The scope is 5% larger than the body radius and the angle is a full 360, so the
            // search covers a circle just outside the body.
            _buffEvents[i]._BuffScope = _owner._Radius * 1.05f;
            _buffEvents[i]._BuffAngle = 360;
        }

        _radius = _owner._Radius;
        _prevPos = _owner.transform.position;
        _isAttack = false;
        _isOnce = once;

        if (_isOnce && _attackedSeqs == null)
        {
            // The hit record exists only in once mode; SearchTargets skips filtering when it is
            // null.
            _attackedSeqs = new List<int>();
        }
    }

    public void SetRadiusRatio(float ratio)
    {
        for (int i = 0; i < _buffEvents.Count; i++)
        {
            // This replaces the 1.05 scope set in the constructor, but _radius, the sweep step,
            // keeps the unscaled body radius.
            _buffEvents[i]._BuffScope = _owner._Radius * ratio;
        }
    }

    public void Reset()
    {
        // With no stored position, the next AutoAttack starts from the current position, so no
        // sweep is made from a stale point.
        _prevPos = null;
        _isAttack = false;
        _elapsedTime = 0.0f;

        if (_attackedSeqs != null)
        {
            _attackedSeqs.Clear();
        }
    }

    public void ManualUpdate()
    {
        _elapsedTime += Time.deltaTime;

        if (_elapsedTime >= _atkTickTime)
        {
            _isAttack = true;
        }
    }

    public List<ObjectBase> AutoAttack()
    {
        if (_isAttack == false)
        {
            // Returns null, not an empty list, until ManualUpdate has armed the attack, so callers
            // must test for null.
            return null;
        }

        if (_prevPos == null)
        {
            _prevPos = _owner.transform.position;
        }

        _elapsedTime = 0.0f;
        _isAttack = false;

        // The clone, not the _buffEvents template, is what gets registered on the owner and
        // distributed to the targets.
        List<BuffEvent> newBuffs = GameUtil.CloneBuffList(_buffEvents);
        _owner.SetSendBuffEvents(newBuffs);
        List<ObjectBase> foundList = SearchTargets();

        SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvents(foundList, newBuffs);

        return foundList;
    }

    protected List<ObjectBase> SearchTargets()
    {
        List<ObjectBase> foundList = null;
        foundList = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(_buffEvents, _owner.transform.position, _owner.transform.forward);

        float dist = Vector3.Distance(_owner.transform.position, _prevPos.Value);

        if (dist > _radius)
        {
            // Extra circles are placed every _radius along the line from the current toward the
            // previous position. With radius 0.5 and dist 1.3, circles are placed at 0.5 and 1.0,
            // and the previous position itself at 1.3 is not searched. A move of at most one
            // radius gets no extra circles.
            for (float distSum = _radius; distSum <= dist; distSum += _radius)
            {
                List<ObjectBase> foundListSub = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(_buffEvents, _owner.transform.position + (_prevPos.Value - _owner.transform.position).normalized * distSum, _owner.transform.forward);

                for (int i = 0, cnt = foundListSub.Count; i < cnt; i++)
                {
                    // Targets found by several circles are added only once.
                    if (foundList.Contains(foundListSub[i]) == false)
                    {
                        foundList.Add(foundListSub[i]);
                    }
                }
            }
        }

        if (_isOnce == true && _attackedSeqs != null)
        {
            // The loop walks backwards so RemoveAt does not shift entries not yet visited; a first
            // hit records the code and keeps the target.
            for (int i = foundList.Count - 1; i >= 0; i--)
            {
                if (_attackedSeqs.Contains(foundList[i]._UniqueCode))
                {
                    foundList.RemoveAt(i);
                    continue;
                }

                _attackedSeqs.Add(foundList[i]._UniqueCode);
            }
        }

        // This position becomes the start of the next sweep.
        _prevPos = _owner.transform.position;

        return foundList;
    }
}
