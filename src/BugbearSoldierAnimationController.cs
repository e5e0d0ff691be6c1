/*
 * Drives a separate Animation component on the monster's mace alongside the body animation, so
 * every play, stop, speed change and time change is applied to both. Mace clips are named by
 * prefixing "mace_" to the body clip name and lowercasing the result. Initialize must run first,
 * since it finds the mace and sets the prefix.
 */
using UnityEngine;
using System;
using Constants;
// 버그베어솔져 애니메이션 컨트롤러
public class BugbearSoldierAnimationController: AnimationControllerBase
{
    protected string _trimClipName = null;
    protected GameObject _maceObj;
    protected Animation _maceAnimation;

    public string _CurrentMaceClipName { get; protected set; }
    public string _MaceClipNamePrefix { get; protected set; }

    public override void Initialize(ObjectBase owner, string clipNamePrefix , string pathPrefix)
    {
        base.Initialize(owner, clipNamePrefix , pathPrefix);
        _MaceClipNamePrefix = "mace_";
        // The mace is found by child name under the owner; if it is absent, _maceAnimation stays
        // null, and the mace methods then do nothing or return -1.
        Transform maceTr = GameUtil.FindTransformByName(_owner.transform , "Bugbear_minion_mace");
        if(null != maceTr)
        {
            _maceObj = maceTr.gameObject;
            _maceAnimation = _maceObj.GetComponent<Animation>();
            if(null == _maceAnimation)
                _maceAnimation = _maceObj.AddComponent<Animation>();
            // With automatic play off, a mace clip starts only through the play calls below.
            _maceAnimation.playAutomatically = false;
        }
    }


    public override float Play(string clipName, float aniSpeed, WrapMode mode, bool forced = false)
    {
        _trimClipName = clipName;
        // The body always plays unforced, and the forced flag affects only the mace; the returned
        // duration is the mace's.
        base.Play(clipName, aniSpeed, mode, false);
        return PlayByFullMaceName(GetMaceClipFullName(clipName) , aniSpeed , mode , forced);
    }

    public float PlayByFullMaceName(string clipFullName, float aniSpeed, WrapMode mode, bool forced = false)
    {
        if (string.IsNullOrEmpty(clipFullName))
            return -1.0f;

        if (null == _maceAnimation)
            return -1.0f;

        // A non-empty mace clip name that has no clip throws, rather than returning -1.
        if (null == _maceAnimation[clipFullName])
            throw new Exception("animation is nulll : " + clipFullName);

        _maceAnimation[clipFullName].speed = aniSpeed;
        _maceAnimation[clipFullName].wrapMode = mode;

        if (!forced)
        {
            if (WrapMode.Once == mode)
            {
                _maceAnimation.Play(clipFullName);
            }
            else
            {
                _maceAnimation.CrossFade(clipFullName);
            }
        }
        else
        {
            _maceAnimation.Play(clipFullName);
        }
        _CurrentMaceClipName = clipFullName;

        // Returns the clip's playing time scaled by speed: a 1.2-second clip at speed 2 returns
        // 0.6.
        return (_maceAnimation[clipFullName].speed == 1.0f) 
            ? _maceAnimation[clipFullName].length 
            : _maceAnimation[clipFullName].length / _maceAnimation[clipFullName].speed;
    }

    public string GetMaceClipFullName(string clipName)
    {
        // For example, "Idle" becomes "mace_idle"; null or empty gives an empty string, which
        // PlayByFullMaceName answers with -1.
        return string.IsNullOrEmpty(clipName) ? string.Empty : (_MaceClipNamePrefix + clipName).ToLower();            
    }

    public override void Stop()
    {
        base.Stop();
        if (null != _maceAnimation)
            _maceAnimation.Stop();
    }

    public override void SetCureentClipSpeed(float speed)
    {
        if(null != animation)
            animation[_currentClipName].speed = speed;
        if(null != _maceAnimation)
            _maceAnimation[_CurrentMaceClipName].speed = speed;
    }

    public override void SetCureentClipTime(float time)
    {
        if(null != animation)
            animation[_currentClipName].time = time;
        if(null != _maceAnimation)
            _maceAnimation[_CurrentMaceClipName].time = time;
    }

}
