/*
 * Wraps the legacy Unity Animation component on this GameObject. It turns short clip names into
 * prefixed full names, plays clips with a given speed, wrap mode and optional start time, and
 * returns the speed-scaled duration. Animation events in the clips call the public handler
 * methods. Most handlers wrap their data in an AnimationEvent and send it to the owner's
 * OnMessage; the rest drive the main camera (shake, move and rotate, field of view, look-at
 * distance) through HOTween, gated by owner kind, scene type and the QTE manager's critical flag.
 * Initialize must run before playback so the owner and clip prefix are set, and Reset undoes it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;
using System.IO;
using System.Globalization;

using TerrainEditor;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class AnimationControllerBase : MonoBehaviour 
{
    /// <summary>
    /// One-shot trigger: when true, the next Update plays the component's default clip and clears
    /// the flag.
    /// </summary>
    public bool _IsPlay = false;
    /// <summary>
    /// Counts ControlCamera calls whose revert timer has not finished yet. The camera is reverted
    /// only when this drops back to zero, so a later camera move is not undone by an earlier one's
    /// timer.
    /// </summary>
    public int _CameraControlIndex = 0;
    /// <summary>
    /// Cleared by ControlCriticalSoundOff; nothing in this class sets it to true.
    /// </summary>
    public bool _IsSoundControl = false;

    /// <summary>
    /// Bone transform found once by StartPlayerCriticalEvent and reused as the attach point for its
    /// second effect; stays null until a match is found.
    /// </summary>
    protected Transform objectModel = null;

    /// <summary>
    /// Full, prefixed name of the clip last started by a Play overload. Every event handler reports
    /// it, and the speed and time setters index the Animation component with it.
    /// </summary>
    protected string _currentClipName;

    /// <summary>
    /// Set by Initialize and cleared by Reset. While it is null, event handlers forward nothing and
    /// the owner-gated camera handlers return early.
    /// </summary>
    protected ObjectBase _owner = null;

    /// <summary>
    /// Original shader of each child renderer, keyed by the renderer's transform name. It exists
    /// only for NpcRootBase owners. Because the key is a name, renderers sharing a name keep only
    /// the first one's shader.
    /// </summary>
    protected Dictionary<string, Shader> _originShaders = null;

    /// <summary>
    /// The single active look-at distance tween. It is killed before a new one starts, so two
    /// tweens never drive _LookAtDistance at once.
    /// </summary>
    Tweener _curPlayTween = null;

    #region Properties

    public string _CurrentClipName
    {
        get
        {
            return _currentClipName;
        }
    }

    /// <summary>
    /// True while any clip on the component is playing, not only the current one; false when there
    /// is no Animation component.
    /// </summary>
    public bool _IsPlaying
    {
        get
        {
            if (animation != null)
            {
                return animation.isPlaying;
            }
            return false;
        }
    }

    public Animation _AniComponent
    {
        get
        {
            return animation;
        }
    }

    /// <summary>
    /// AnimationState of the current clip, or null when the component has no state by that name.
    /// </summary>
    public AnimationState _CurClip
    {
        get
        {
            if (animation[_currentClipName] != null)
            {
                return animation[_currentClipName];
            }
            return null;
        }
    }

    /// <summary>
    /// Stored by Initialize and cleared by Reset; this class does not read it otherwise.
    /// </summary>
    public string _PathPrefix { get; protected set; }
    /// <summary>
    /// Prepended by GetClipFullName to short clip names; empty or null means names pass through
    /// unchanged.
    /// </summary>
    public string _ClipNamePrefix { get; protected set; }
#endregion

    #region func

    /// <summary>
    /// Check is passed animation clip playing
    /// </summary>
    /// <param name="clipName"></param>
    /// <returns></returns>
    public bool IsPlaying(string clipName)
    {
        if (animation == null)
        {
            return false;
        }

        // Accepts either a short or an already-prefixed name, since GetClipFullName leaves
        // prefixed names as they are.
        return animation.IsPlaying(GetClipFullName(clipName));
    }

    /// <summary>
    /// Records the current shader of every child renderer, inactive ones included because of the
    /// true argument. Reading Renderer.material gives each renderer its own material instance, so
    /// later shader changes affect only that renderer.
    /// </summary>
    void BackupShaders(GameObject obj)
    {
        Renderer[] childArray = obj.GetComponentsInChildren<Renderer>(true);
        if (childArray != null)
        {
            for (int i = 0; i < childArray.Length; ++i)
            {
                // Skips names already recorded, so the first shader seen for a transform name wins
                // and a repeated backup never overwrites the originals.
                if (childArray[i].material != null && !_originShaders.ContainsKey(childArray[i].transform.name))
                {
                    _originShaders.Add(childArray[i].transform.name, childArray[i].material.shader);
                }
            }
        }
    }

    /// <summary>
    /// Puts back the shaders recorded by BackupShaders on every renderer whose transform name is in
    /// the map. Needs _originShaders to be non-null, which Initialize and Reset ensure before
    /// calling it.
    /// </summary>
    public void RestoreShaders(GameObject obj)
    {
        Renderer[] childArray = obj.GetComponentsInChildren<Renderer>(true);
        if (childArray != null)
        {
            for (int i = 0; i < childArray.Length; ++i)
            {
                if (childArray[i].material != null && _originShaders.ContainsKey(childArray[i].transform.name))
                {
                    childArray[i].material.shader = _originShaders[childArray[i].transform.name];
                    
                    // After the shader swap, any material exposing _ToonShade is given the shared
                    // toon cube map from ResourceManager again.
                    if (childArray[i].material.HasProperty("_ToonShade"))
                    {
                        childArray[i].material.SetTexture("_ToonShade", SingletonGameObjectBase<ResourceManager>.Instance._ToonCubeMap);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Binds the controller to its owner and prefixes. For NpcRootBase owners, the first call after
    /// construction or Reset snapshots the shaders. A repeat call without a Reset restores them
    /// instead.
    /// </summary>
    public virtual void Initialize(ObjectBase owner, string clipNamePrefix, string pathPrefix)
    {
        _owner = owner;
        _ClipNamePrefix = clipNamePrefix;
        _PathPrefix = pathPrefix;

        if (_owner is NpcRootBase)
        {
            if (_originShaders == null)
            {
                _originShaders = new Dictionary<string, Shader>();
                BackupShaders(gameObject);
            }
            else
            {
                RestoreShaders(gameObject);
            }
        }

        if (animation != null)
        {
            // AlwaysAnimate keeps clips and their animation events running even while the
            // renderers are off screen.
            animation.cullingType = AnimationCullingType.AlwaysAnimate;
        }
        
    }

    /// <summary>
    /// Hook for subclasses that load and add their clips; the base adds none.
    /// </summary>
    public virtual void LoadAnimations(bool isStatue = false)
    {
    }

    /// <summary>
    /// Returns the controller to its unbound state. Shaders are restored before the map is dropped
    /// so the model goes back to its original look, then all clips are stopped.
    /// </summary>
    public void Reset()
    {
        _owner = null;
        _ClipNamePrefix = string.Empty;
        _PathPrefix = string.Empty;
        if (_originShaders != null)
        {
            RestoreShaders(gameObject);
            _originShaders.Clear();
            _originShaders = null;
        }
       
        if (animation == null)
        {
            return;
        }

        animation.Stop();
        animation.cullingType = AnimationCullingType.AlwaysAnimate;
    }

    /// <summary>
    /// Play a current clip
    /// </summary>
    public virtual void Play()
    {
        // _currentClipName is already a full name, so it is used directly without prefixing.
        if (string.IsNullOrEmpty(_currentClipName))
        {
            return;
        }

        if (animation != null)
        {
            animation.Play(_currentClipName);
        }
    }

    /// <summary>
    /// Play a animation clip
    /// </summary>
    /// <param name="clipName"></param>
    public virtual float Play(string clipName, bool forced = false)
    {
        // Short-name overload with speed 1 and looping playback.
        return Play(clipName, 1.0f, WrapMode.Loop, forced);
    }

    public virtual float Play(string clipName, WrapMode mode, bool forced = false)
    {
        // Short-name overload with speed 1 and the given wrap mode.
        return Play(clipName, 1.0f, mode, forced);
    }

    /// <summary>
    /// Play a animation clip
    /// </summary>
    /// <param name="clipName"></param>
    /// <param name="aniSpeed">play speed</param>
    public virtual float Play(string clipName, float aniSpeed, bool forced = false)
    {
        // Short-name overload with the given speed and looping playback.
        return Play(clipName, aniSpeed, WrapMode.Loop, forced);
    }

    /// <summary>
    /// Play a animation clip
    /// </summary>
    /// <param name="clipName"></param>
    /// <param name="aniSpeed">play speed</param>
    /// <param name="mode">Anumation Play Mode</param>
    public virtual float Play(string clipName, float aniSpeed, WrapMode mode, bool forced = false)
    {
        // A null or empty name becomes an empty full name, which PlayByFullName answers with -1.
        string clipFullName = GetClipFullName(clipName);
        return PlayByFullName(clipFullName, aniSpeed, mode, forced);
    }

    /// <summary>
    /// Same flow as PlayByFullName, but it seeks to startTime before starting and throws instead of
    /// logging when the clip is missing. The result is the full scaled length, not the time
    /// remaining after startTime.
    /// </summary>
    public virtual float Play(string clipName, float aniSpeed, float startTime, WrapMode mode, bool forced = false)
    {
        string clipFullName = GetClipFullName(clipName);
        if (string.IsNullOrEmpty(clipFullName))
        {
            return -1.0f;
        }

        if (animation == null)
        {
            return -1.0f;
        }

        if (animation[clipFullName] == null)
        {
            throw new Exception("animation is nulll : " + clipFullName);
        }

        // Masks the owner's type with the Actor flag, so a nonzero result means the owner's type
        // includes Actor. Ending the actor's animation-driven movement first keeps it from
        // carrying on under the new clip.
        Constants.ObjectType type = _owner != null ? _owner._ObjectType & Constants.ObjectType.Actor : 0;

        if (_owner != null && type != 0)
        {
            Actor actor = _owner as Actor;

            if (actor != null && actor._AnimationMoving != null)
            {
                actor._AnimationMoving.AnimationMovingEnd();
            }
        }

        //set animation speed
        animation[clipFullName].speed = aniSpeed;

        //set animation wrap mode
        animation[clipFullName].wrapMode = mode;

        // The seek happens before Play or CrossFade, so the clip starts from startTime.
        animation[clipFullName].time = startTime;

        // Unforced Once clips start at once with Play, which stops other clips in the same layer;
        // other wrap modes blend in with CrossFade. Forced calls always use Play for a hard
        // switch.
        if (!forced)
        {
            //play animation
            if (mode == WrapMode.Once)
            {
                animation.Play(clipFullName);
            }
            else
            {
                animation.CrossFade(clipFullName);
            }
        }
        else
        {
            animation.Play(clipFullName);
        }

        _currentClipName = clipFullName;
        // Returns the duration in seconds at the set speed. For example, a 2.0 s clip at speed 0.5
        // returns 4.0, and at speed 1 the division is skipped and 2.0 is returned.
        if (animation[clipFullName].speed == 1)
        {
            return animation[clipFullName].length;
        }

        return animation[clipFullName].length / animation[clipFullName].speed;
    }
    
    /// <summary>
    /// Core playback path for the short-name overloads; expects an already-prefixed name. Returns
    /// -1 for an empty name, a missing component or a missing clip (logged); otherwise it returns
    /// the speed-scaled length, so callers can test for a negative result.
    /// </summary>
    public virtual float PlayByFullName(string clipFullName, float aniSpeed, WrapMode mode, bool forced = false)
    {
        if (string.IsNullOrEmpty(clipFullName))
        {
            return -1.0f;
        }

        if (animation == null)
        {
            return -1.0f;
        }

        if (animation[clipFullName] == null)
        {
            Debug.LogError("animation is nulll : " + clipFullName);
            return -1.0f;
        }

        Constants.ObjectType type = _owner != null ? _owner._ObjectType & Constants.ObjectType.Actor : 0;

        if (_owner != null && type != 0)
        {
            Actor actor = _owner as Actor;

            if (actor != null && actor._AnimationMoving != null)
            {
                actor._AnimationMoving.AnimationMovingEnd();
            }
        }

        //set animation speed
        animation[clipFullName].speed = aniSpeed;

        //set animation wrap mode
        animation[clipFullName].wrapMode = mode;

        if (!forced)
        {
            //play animation
            if (mode == WrapMode.Once)
            {
                animation.Play(clipFullName);
            }
            else
            {
                animation.CrossFade(clipFullName);
            }
        }
        else
        {
            animation.Play(clipFullName);
        }
        

        // Recorded after the clip starts, so events fired by this clip report its full name.
        _currentClipName = clipFullName;

        if (animation[clipFullName].speed == 1)
        {
            return animation[clipFullName].length;
        }

        return animation[clipFullName].length / animation[clipFullName].speed;
    }

    /// <summary>
    /// Unscaled clip length that ignores any speed set on the state; 0 when the clip or the
    /// component is missing.
    /// </summary>
    public virtual float GetClipPlayTime(string clipName)
    {
        return GetClipPlayTimeByFullName(GetClipFullName(clipName));
    }
    /// <summary>
    /// Looks the clip up through GetClip by exact name, so the caller must pass the prefixed form.
    /// </summary>
    public virtual float GetClipPlayTimeByFullName(string clipFullName)
    {
        if (animation == null)
        {
            return 0f;
        }

        AnimationClip clip = animation.GetClip(clipFullName);

        if (clip == null)
        {
            return 0f;
        }

        return clip.length;
    }
    

    /// <summary>
    /// True when a clip exists under the prefixed form of clipName.
    /// </summary>
    public virtual bool IsHaveClip(string clipName)
    {
        string aniFullClipName = GetClipFullName(clipName);
        AnimationClip clip = animation.GetClip(aniFullClipName);
        if (clip != null)
            return true;

        return false;
    }

    //Add animation clip
    protected void AddClip(AnimationClip newClip, string clipName)
    {
        // The clip is registered under exactly this name, so later lookups succeed only if it
        // matches what GetClipFullName produces for callers.
        animation.AddClip(newClip, clipName);
    }
    #endregion

    #region for fishing
    public void LoadFishingAnimation(string clipName, int pathKey)
    {
        // Loads the clip by resource key and registers it under the asset's own name, so later
        // plays must use newClip.name or a short name that prefixes to it.
        AnimationClip newClip = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, null, false) as AnimationClip;
        AddClip(newClip, newClip.name);
    }
    #endregion

    /// <summary>
    /// Examples: with prefix "npc_", "idle" becomes "npc_idle" and "npc_idle" stays unchanged. With
    /// an empty prefix any name is returned as is. A null or empty name gives an empty string. The
    /// prefix test is ordinal and therefore case-sensitive.
    /// </summary>
    public string GetClipFullName(string clipName)
    {
        if (string.IsNullOrEmpty(clipName))
        {
            return string.Empty;
        }

        if (string.IsNullOrEmpty(_ClipNamePrefix) || clipName.StartsWith(_ClipNamePrefix, StringComparison.Ordinal))
        {
            return clipName;
        }

        StringBuilder fullName = new StringBuilder();
        fullName.Append(_ClipNamePrefix);
        fullName.Append(clipName);

        return fullName.ToString();
    }

    public virtual void Stop()
    {
        // Stops every clip on the component, not only the current one.
        animation.Stop();
    }
    /// <summary>
    /// Changes the speed of the current clip only; durations already returned by Play are not
    /// recalculated.
    /// </summary>
    public virtual void SetCureentClipSpeed(float speed)
    {
        if (animation == null)
        {
            return;
        }
        animation[_currentClipName].speed = speed;
    }
    /// <summary>
    /// Seeks the current clip to the given time in seconds.
    /// </summary>
    public virtual void SetCureentClipTime(float time)
    {
        if (animation == null)
        {
            return;
        }
        animation[_currentClipName].time = time;
    }
    /// <summary>
    /// Returns 0 when nothing has been played yet or there is no Animation component.
    /// </summary>
    public virtual float GetAnimaionSpeed()
    {
        if (string.IsNullOrEmpty(_currentClipName))
        {
            return 0;
        }
        if (animation == null)
        {
            return 0;
        }
        return animation[_currentClipName].speed;
    }
    /// <summary>
    /// Sets the animations multiply speed.
    /// </summary>
    /// <param name="multiply">Multiply.</param>
    public void SetAnimationsMultiplySpeed(float multiply)
    {
    }

    #region animation event
    /// <summary>
    /// Animation-event handler. The int comes from the clip's event data and is sent to the owner's
    /// OnMessage with the current clip name; nothing happens without an owner.
    /// </summary>
    public virtual void StartAttackEvent(int keyIndex)
    {
        if (_owner != null)
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName,
               AnimationEventType.Attack, keyIndex));

    }

    public virtual void MovingStartEvent(int keyIndex)
    {
        if (_owner != null)
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName,
               AnimationEventType.MovingStart, keyIndex));
    }

    public virtual void StartAniEvent()
    {
        if (_owner != null)
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName,
                  AnimationEventType.StartAni));
    }

    public virtual void EndAniEvent()
    {
        if (_owner != null)
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName,
                AnimationEventType.EndAni));
    }

    /// <summary>
    /// The effect name is lowercased, so the receiver gets the same key however the clip's event
    /// spelled it.
    /// </summary>
    public virtual void SpwanEffectEvent(string effectName)
    {
        if (_owner != null)
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName,
                AnimationEventType.SpawnEffect, effectName.ToLower()));
    }

    public virtual void SpwanParticleEvent(string particleName)
    {
        if (_owner != null)
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName,
                AnimationEventType.SpawnParticle, particleName.ToLower()));
    }

    /// <summary>
    /// Skipped entirely while the player critical state is active; critical-time sounds go through
    /// ControlCriticalSoundOn instead.
    /// </summary>
    public virtual void PlaySoundEvent(string soundName)
    {
        if (_owner != null)
        {
            bool isCritical = SingletonGameObjectBase<QTEManager>.Instance.ReturnPlayerCritical();
            if (isCritical)
                return;

            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName,
                AnimationEventType.PlaySound, soundName.ToLower()));
        }
    }

    public virtual void MovingEndEvent(int keyIndex)
    {
        if (_owner != null)
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName,
                AnimationEventType.MovingEnd, keyIndex));
    }

    public virtual void SpasticityEvent(int keyIndex)
    {
        if (_owner != null)
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName,
                AnimationEventType.Spasticity, keyIndex));
    }


    /// <summary>
    /// Free-form event: the lowercased string is sent as an Other-type event for the owner to
    /// interpret.
    /// </summary>
    public virtual void OtherEvent(string eventType)
    {
        if (_owner != null)
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName,
                AnimationEventType.Other, eventType.ToLower()));
    }

    /// <summary>
    /// Short randomized shake with fixed values. Skipped for AI hero owners, but it still shakes
    /// when there is no owner at all.
    /// </summary>
    public void ShakeCamera()
    {
        if (_owner != null && _owner.IsAIHero())
        {
            return;
        }

        SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.001f, 0.01f);
        SingletonBase<CameraManager>.Instance._mainCamera.StartShake(0.05f, ShakeOption.Randomize);
    }

    /// <summary>
    /// The Weak, Normal, Strong and VeryStrong variants differ only in the first value given to
    /// SetCameraShakeOption (0.001, 0.002, 0.003, 0.005). Each shakes for the caller's time with
    /// decreasing amplitude.
    /// </summary>
    public void WeekShakeCamera(float time)
    {
        if (_owner != null && _owner.IsAIHero())
        {
            return;
        }

        SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.001f, 0.04f);
        SingletonBase<CameraManager>.Instance._mainCamera.StartShake(time, ShakeOption.Randomize, ShakeAmpOption.Decrease);
    }

    public void NormalkShakeCamera(float time)
    {
        if (_owner != null && _owner.IsAIHero())
        {
            return;
        }

        SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.002f, 0.04f);
        SingletonBase<CameraManager>.Instance._mainCamera.StartShake(time, ShakeOption.Randomize, ShakeAmpOption.Decrease);
    }

    public void StrongShakeCamera(float time)
    {
        if (_owner != null && _owner.IsAIHero())
        {
            return;
        }

        SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.003f, 0.04f);
        SingletonBase<CameraManager>.Instance._mainCamera.StartShake(time, ShakeOption.Randomize, ShakeAmpOption.Decrease);
    }

    /// <summary>
    /// Runs outside PvP and only when the player is not in the critical state.
    /// CriticalSkillControlCamera is its mirror for the critical state, so a clip can carry both
    /// events and only one acts.
    /// </summary>
    public void SkillControlCamera(string info)
    {
        if (_owner != null && _owner.IsAIHero())
        {
            return;
        }

        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.PvpField)
        {
            return;
        }

        bool isCritical = SingletonGameObjectBase<QTEManager>.Instance.ReturnPlayerCritical();
        if (isCritical)
        {
            return;
        }

        ControlCamera(info);          //0 = Camera Up Down, 1 = Camera Rotation y, 2 = DurationTime, 3 = Camera Revert Time
    }

    public void CriticalSkillControlCamera(string info)
    {
        if (_owner != null && _owner.IsAIHero())
        {
            return;
        }

        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.PvpField)
        {
            return;
        }

        bool isCritical = SingletonGameObjectBase<QTEManager>.Instance.ReturnPlayerCritical();
        if (!isCritical)
        {
            return;
        }

        ControlCamera(info);          //0 = Camera Up Down, 1 = Camera Rotation y, 2 = DurationTime, 3 = Camera Revert Time
    }

    /// <summary>
    /// Parses four comma-separated numbers with the invariant culture. For example, "1.5,30,0.4,2"
    /// moves the camera to local y 1.5 while keeping x and z, rotates it by 30 over 0.4 s, and
    /// reverts it 2 s later. With fewer than four fields every value stays 0; a field that is not a
    /// number throws.
    /// </summary>
    private void ControlCamera(string info)
    {
        float updown = 0, roty = 0, moTime = 0, reTime =0;

        string[] value = info.Split(',');
        if (value.Length > 3)
        {
            updown = (float)Convert.ToDouble(value[0], CultureInfo.InvariantCulture); //0 = Camera Up Down, 1 = Camera Rotation y, 2 = DurationTime, 3 = Camera Revert Time
            roty = (float)Convert.ToDouble(value[1], CultureInfo.InvariantCulture);
            moTime = (float)Convert.ToDouble(value[2], CultureInfo.InvariantCulture);
            reTime = (float)Convert.ToDouble(value[3], CultureInfo.InvariantCulture);
        }

        // The tween sets this object's local y to 0 over reTime and doubles as the revert timer.
        // For example, overlapping reverts of 2 s and 3 s raise the counter to 2; the first
        // completion drops it to 1 and returns, and the second drops it to 0 and reverts.
        if (reTime > 0)
        {
            _CameraControlIndex++;
            HOTween.To(gameObject.transform, reTime, new TweenParms().Prop("localPosition", new PlugVector3Y(0.0f, false)).OnComplete(() =>
            {
                _CameraControlIndex -= 1;
                if (_CameraControlIndex > 0)
                    return;

                SingletonBase<CameraManager>.Instance._mainCamera.RevertCamera();
            }));
        }

        // Only the height changes; the camera's current local x and z are kept.
        Vector3 pos = new Vector3(SingletonBase<CameraManager>.Instance._mainCamera._camera.transform.localPosition.x,
            updown,
            SingletonBase<CameraManager>.Instance._mainCamera._camera.transform.localPosition.z);

        SingletonBase<CameraManager>.Instance._mainCamera.StartMoveCamera(pos, moTime);
        SingletonBase<CameraManager>.Instance._mainCamera.StartRotateCamera(moTime, roty);
    }

    /// <summary>
    /// Tweens the camera's local position back to the origin over the given time, while the
    /// rotation snaps to identity at once rather than tweening.
    /// </summary>
    public void RevertControlCamera(float time)
    {
        if (SingletonBase<CameraManager>.Instance._mainCamera == null)
        {
            return;
        }

        HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera._camera.transform, time, "localPosition", 
            new Vector3(0.0f, 0.0f, 0.0f));

        SingletonBase<CameraManager>.Instance._mainCamera._camera.transform.localRotation = 
            Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
    }

    /// <summary>
    /// Parses "curtime,move[,btime]", where an empty third field gives 0, before any checks run, so
    /// malformed info throws even when no cut-in would show. The cut-in shows only for non-AI
    /// owners, outside PvP, during the player critical state.
    /// </summary>
    public void ControlSkillCutIn(string info)
    {
        float curtime = 0.0f;
        float move = 0.0f;
        float btime = 0.0f;

        string[] value = info.Split(',');
        if(value.Length > 2)
        {
            curtime = (float)Convert.ToDouble(value[0], CultureInfo.InvariantCulture);
            move = (float)Convert.ToDouble(value[1], CultureInfo.InvariantCulture);
            if(value[2] == string.Empty)
                btime = 0.0f;
            else
                btime = (float)Convert.ToDouble(value[2], CultureInfo.InvariantCulture);
        }
        else if(value.Length > 1)
        {
            curtime = (float)Convert.ToDouble(value[0], CultureInfo.InvariantCulture);
            move = (float)Convert.ToDouble(value[1], CultureInfo.InvariantCulture);
        }

        if (_owner != null && _owner.IsAIHero())
        {
            return;
        }

        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.PvpField)
        {
            return;
        }

        bool isCritical = SingletonGameObjectBase<QTEManager>.Instance.ReturnPlayerCritical();
        if (!isCritical)
        {
            return;
        }

        int cutinTextureID = 0;
        // The texture id comes from the local hero's class code, not the owner's. Classes without
        // a case leave the id at 0, and Create is still called with it.
        CharacterClassCode charClass = (CharacterClassCode)SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;
        switch(charClass)
        {
            case CharacterClassCode.CharacterClass1: cutinTextureID = 570001; break;
            case CharacterClassCode.CharacterClass2: cutinTextureID = 570002; break;
            case CharacterClassCode.CharacterClass3: cutinTextureID = 570003; break;
            case CharacterClassCode.CharacterClass4: cutinTextureID = 570004; break;
            case CharacterClassCode.CharacterClass9: cutinTextureID = 570006; break;
        }

        UISkillCutIn.Create(cutinTextureID, curtime, move, btime);
    }

    /// <summary>
    /// Forwards a PlaySound event only outside PvP and during the player critical state; a null
    /// name is ignored.
    /// </summary>
    public void ControlCriticalSoundOn(string soundName)
    {
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.PvpField)
        {
            return;
        }

        bool isCritical = SingletonGameObjectBase<QTEManager>.Instance.ReturnPlayerCritical();
        if (!isCritical)
        {
            return;
        }

        if (_owner != null)
        {
            if(soundName != null)
                _owner.OnMessage(_owner, new AnimationEvent(_currentClipName,
                   AnimationEventType.PlaySound, soundName.ToLower()));
        }
    }

    /// <summary>
    /// Outside PvP and during the critical state, turns sound back on and runs the sound manager's
    /// volume-restore coroutine with no delay. The coroutine is hosted on this MonoBehaviour, so
    /// disabling or destroying this object stops it.
    /// </summary>
    public void ControlCriticalSoundOff()
    {
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.PvpField)
        {
            return;
        }

        bool isCritical = SingletonGameObjectBase<QTEManager>.Instance.ReturnPlayerCritical();
        if (!isCritical)
        {
            return;
        }

        SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.SetActiveSound(true);
        StartCoroutine(SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.RestoreVolumeDelay(0f));
        _IsSoundControl = false;
    }

    /// <summary>
    /// Expects "fov,time,ease", where ease is an integer EaseType value. For example, "40,0.5,1"
    /// tweens fieldOfView to 40 over 0.5 s. A missing or non-positive fov sets fieldOfView straight
    /// to 25.3 instead. Acts only for a player-controlled owner, outside PvP, during the critical
    /// state.
    /// </summary>
    public void ChangeCriticalCameraFOV(string info)
    {
        if(_owner == null)
        {
            return;
        }
        else if(_owner != null)
        {
            if (_owner.IsAIHero() || _owner.IsPuppet())
            {
                return;
            }
        }
 
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.PvpField)
        {
            return;
        }

        bool isCritical = SingletonGameObjectBase<QTEManager>.Instance.ReturnPlayerCritical();
        if (!isCritical)
        {
            return;
        }

        float targetFOV = 0.0f;
        float time = 0.0f;
        EaseType ease = EaseType.Linear;
 
        string[] value = info.Split(',');
        if(value.Length > 2)
        {
            targetFOV = (float)Convert.ToDouble(value[0], CultureInfo.InvariantCulture);
            time = (float)Convert.ToDouble(value[1], CultureInfo.InvariantCulture);
            ease = (EaseType)Convert.ToInt32(value[2]);
        }

        if(targetFOV <= 0.0f)
        {
            SingletonBase<CameraManager>.Instance._mainCamera._camera.fieldOfView = 25.3f;
            return;
        }
        
        HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera._camera, time, 
            new TweenParms().Prop("fieldOfView", targetFOV).Ease(ease));
    }

    /// <summary>
    /// Non-critical mirror of ChangeCriticalCameraFOV with the same format. It has no PvP check, so
    /// in PvP only this one of the pair can act.
    /// </summary>
    public void ChangeCameraFOV(string info)
    {
        if (_owner == null)
        {
            return;
        }
        else if (_owner != null)
        {
            if (_owner.IsAIHero() || _owner.IsPuppet())
            {
                return;
            }
        }


        bool isCritical = SingletonGameObjectBase<QTEManager>.Instance.ReturnPlayerCritical();
        if (isCritical)
        {
            return;
        }
        
        float targetFOV = 0.0f;
        float time = 0.0f;
        EaseType ease = EaseType.Linear;

        string[] value = info.Split(',');
        if (value.Length > 2)
        {
            targetFOV = (float)Convert.ToDouble(value[0], CultureInfo.InvariantCulture);
            time = (float)Convert.ToDouble(value[1], CultureInfo.InvariantCulture);
            ease = (EaseType)Convert.ToInt32(value[2]);
        }

        if (targetFOV <= 0.0f)
        {
            SingletonBase<CameraManager>.Instance._mainCamera._camera.fieldOfView = 25.3f;
            return;
        }

        HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera._camera, time,
            new TweenParms().Prop("fieldOfView", targetFOV).Ease(ease));
    }

    /// <summary>
    /// Expects "distance,time,ease" and acts only when distance is nonzero and time is positive,
    /// during the critical state and outside PvP. Before tweening, it sets the camera's forward
    /// speeds and records the owner's current forward direction.
    /// </summary>
    public void ChangeCriticalCameraLookAt(string info)
    {
        if (_owner == null)
        {
            return;
        }
        else if (_owner != null)
        {
            if (_owner.IsAIHero() || _owner.IsPuppet())
            {
                return;
            }
        }

        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.PvpField)
        {
            return;
        }

        bool isCritical = SingletonGameObjectBase<QTEManager>.Instance.ReturnPlayerCritical();
        if (!isCritical)
        {
            return;
        }

        float targetLookAt = 0.0f;
        float time = 0.0f;
        EaseType ease = EaseType.Linear;

        string[] value = info.Split(',');
        if (value.Length > 2)
        {
            targetLookAt = (float)Convert.ToDouble(value[0], CultureInfo.InvariantCulture);
            time = (float)Convert.ToDouble(value[1], CultureInfo.InvariantCulture);
            ease = (EaseType)Convert.ToInt32(value[2]);
        }

        if (targetLookAt != 0.0f && time > 0.0f)
        {
            SingletonBase<CameraManager>.Instance._mainCamera._ForwardAccelerationMoveSpeed = 0.01f;
            SingletonBase<CameraManager>.Instance._mainCamera._ForwardMoveSpeed = 0.001f;
            SingletonBase<CameraManager>.Instance._mainCamera._FlolowObjectPrevFoward =
                this._owner.transform.forward;

            if (_curPlayTween != null)
            {
                HOTween.Kill(_curPlayTween);
                _curPlayTween = null;
            }
            
            _curPlayTween = HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera, time,
                new TweenParms().Prop("_LookAtDistance", targetLookAt).Ease(ease));
        }       
    }

    /// <summary>
    /// Non-critical mirror of ChangeCriticalCameraLookAt with the same format; it has no PvP check.
    /// </summary>
    public void ChangeCameraLookAt(string info)
    {
        if (_owner == null)
        {
            return;
        }
        else if (_owner != null)
        {
            if (_owner.IsAIHero() || _owner.IsPuppet())
            {
                return;
            }
        }

        bool isCritical = SingletonGameObjectBase<QTEManager>.Instance.ReturnPlayerCritical();
        if (isCritical)
        {
            return;
        }

        float targetLookAt = 0.0f;
        float time = 0.0f;
        EaseType ease = EaseType.Linear;

        string[] value = info.Split(',');
        if (value.Length > 2)
        {
            targetLookAt = (float)Convert.ToDouble(value[0], CultureInfo.InvariantCulture);
            time = (float)Convert.ToDouble(value[1], CultureInfo.InvariantCulture);
            ease = (EaseType)Convert.ToInt32(value[2]);
        }

        if (targetLookAt != 0.0f && time > 0.0f)
        {
            SingletonBase<CameraManager>.Instance._mainCamera._ForwardAccelerationMoveSpeed = 0.01f;
            SingletonBase<CameraManager>.Instance._mainCamera._ForwardMoveSpeed = 0.001f;
            SingletonBase<CameraManager>.Instance._mainCamera._FlolowObjectPrevFoward =
                this._owner.transform.forward;

            if (_curPlayTween != null)
            {
                HOTween.Kill(_curPlayTween);
                _curPlayTween = null;
            }
            
            _curPlayTween = HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera, time,
                new TweenParms().Prop("_LookAtDistance", targetLookAt).Ease(ease));
        }
    }

    /// <summary>
    /// Expects "time,ease" and tweens _LookAtDistance back to 0, then ResetCameraLookAtInfo zeroes
    /// the forward speeds. Fewer than two fields or a non-positive time does nothing.
    /// </summary>
    public void RevertCameraLookAt(string info)
    {
        if (_owner == null)
        {
            return;
        }
        else if (_owner != null)
        {
            if (_owner.IsAIHero() || _owner.IsPuppet())
            {
                return;
            }
        }

        float time = 0.0f;
        EaseType ease = EaseType.Linear;

        string[] value = info.Split(',');
        if (value.Length > 1)
        {
            time = (float)Convert.ToDouble(value[0], CultureInfo.InvariantCulture);
            ease = (EaseType)Convert.ToInt32(value[1]);
        }

        if (time > 0.0f)
        {
            if (_curPlayTween != null)
            {
                HOTween.Kill(_curPlayTween);
                _curPlayTween = null;
            }
            
            _curPlayTween = HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera, time,
                new TweenParms().Prop("_LookAtDistance", 0).Ease(ease).OnComplete(ResetCameraLookAtInfo));
        }
    }

    public void ResetCameraLookAtInfo()
    {
        if (_owner == null)
        {
            return;
        }

        // Unity's overloaded equality makes this true once the component is destroyed. The tween's
        // OnComplete can fire after that, and then it must not read the owner's transform.
        if (this == null)
        {
            return;
        }

        SingletonBase<CameraManager>.Instance._mainCamera._ForwardAccelerationMoveSpeed = 0.0f;
        SingletonBase<CameraManager>.Instance._mainCamera._ForwardMoveSpeed = 0.0f;
        SingletonBase<CameraManager>.Instance._mainCamera._LookAtDistance = 0.0f;
        SingletonBase<CameraManager>.Instance._mainCamera._FlolowObjectPrevFoward =
            this._owner.transform.forward;
    }

    public void VeryStrongShakeCamera(float time)
    {
        if (_owner == null)
        {
            return;
        }
        else if (_owner != null)
        {
            if (_owner.IsAIHero() || _owner.IsPuppet())
            {
                return;
            }
        }

        SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.005f, 0.04f);
        SingletonBase<CameraManager>.Instance._mainCamera.StartShake(time, ShakeOption.Randomize, ShakeAmpOption.Decrease);
    }

    /// <summary>
    /// Forwards the shake type to the owner, except for AI heroes and puppets.
    /// </summary>
    public void SetShakeCamera(int type)
    {
        if (_owner == null)
        {
            return;
        }
        else if (_owner != null)
        {
            if (_owner.IsAIHero() || _owner.IsPuppet())
            {
                return;
            }
        }

        if (_owner != null)
        {
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName,
                AnimationEventType.SetShakeValue, type));
        }
    }

    /// <summary>
    /// Forwards the stiffness time to the owner, except for AI heroes and puppets.
    /// </summary>
    public void SetStiffTime(float time)
    {
        if (_owner == null)
        {
            return;
        }
        else if (_owner != null)
        {
            if (_owner.IsAIHero() || _owner.IsPuppet())
            {
                return;
            }
        }

        if (_owner != null)
        {
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName,
                AnimationEventType.SetStiffTime, time));
        }
    }

    /// <summary>
    /// Expects "range,duration", for example "0.3,1.5", and starts a QTE with those values. AI
    /// heroes and puppets are filtered out only when IsPlayer is true, so non-player owners always
    /// start it.
    /// </summary>
    public void StartSlowEvent(string slowInfo)         //0 - Slow range  1 - Slow duration
    {
        if (_owner == null)
        {
            return;
        }

        if (_owner.IsPlayer())
        {
            if (_owner.IsAIHero() || _owner.IsPuppet())
            {
                return;
            }
        }

        string[] value = slowInfo.Split(',');
        if (value.Length >= 2)
        {
            float range = (float)Convert.ToDouble(value[0], CultureInfo.InvariantCulture);
            float duration = (float)Convert.ToDouble(value[1], CultureInfo.InvariantCulture);

            SingletonGameObjectBase<QTEManager>.Instance.StartQTE(range, duration);
        }
    }

    /// <summary>
    /// Runs only for hero owners that are neither AI heroes nor puppets. When the critical QTE
    /// starts and range is below 1, one effect is spawned on the owner and one on the cached bone,
    /// and both are scheduled for deletion after 0.2 s.
    /// </summary>
    public void StartPlayerCriticalEvent(string slowInfo)         //0 - Slow range  1 - Slow duration
    {
        if (_owner == null)
        {
            return;
        }

        if (_owner.IsHero())
        {
            if (_owner.IsAIHero() || _owner.IsPuppet())
            {
                return;
            }
        }
        else
        {
            return;
        }

        string[] value = slowInfo.Split(',');
        if (value.Length >= 2)
        {
            float range = (float)Convert.ToDouble(value[0], CultureInfo.InvariantCulture);
            float duration = (float)Convert.ToDouble(value[1], CultureInfo.InvariantCulture);

            bool isQte = SingletonGameObjectBase<QTEManager>.Instance.StartPlayerCriticalQTE(range, duration);
            if (isQte && range < 1.0f)
            {
                if (objectModel == null)
                {
                    // Searches the owner and its active descendants and takes the first transform
                    // whose name contains the marker. If none matches, objectModel stays null and
                    // the search runs again on the next call.
                    Transform[] childs = _owner.GetComponentsInChildren<Transform>();
                    foreach (Transform child in childs)
                    {
                        if (child.name.Contains("Bip001"))
                        {
                            objectModel = child;
                            break;
                        }
                    }
                }

                SimpleEffect playerEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(550405,
                    "AssetBundleCacheAutoDelete", _owner.transform, null);

                SimpleEffect cameraEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(570005,
                    "AssetBundleCacheAutoDelete", objectModel, null);

                // Effects are deleted by the hash code of their SimpleEffect; deletion is
                // scheduled only when both were created.
                if (playerEffect != null && cameraEffect != null)
                {
                    SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(playerEffect.GetHashCode(), 0.2f);
                    SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(cameraEffect.GetHashCode(), 0.2f);
                    playerEffect = null;
                    cameraEffect = null;
                }
            }
        }
    }

    /// <summary>
    /// Any nonzero value turns skill invincibility on and 0 turns it off; owners that are not
    /// Actors are ignored.
    /// </summary>
    public void SetSkillInvincible(int onoff)
    {
        if (_owner == null)
        {
            return;
        }

        Actor actor = _owner as Actor;
        if (actor != null)
        {
            if (onoff == 0)
            {
                actor.SetSkillInvincible(false);
            }
            else
            {
                actor.SetSkillInvincible(true);
            }
        }
    }

    public void SetOustTest(string info)
    {
        if (_owner != null)
        {
            // Unlike the string handlers above, the info string is forwarded without lowercasing.
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName,
                AnimationEventType.OustTest, info));
        }
    }
    
    /// <summary>
    /// Skipped for AI hero owners. It spawns a blink effect just in front of the camera, on the
    /// side facing the owner. For example, with the owner at the origin and the camera at
    /// (0,0,-10), the direction is (0,0,-1) and the effect sits at (0,0,-9.98) facing along that
    /// direction.
    /// </summary>
    public void HitFlash() 
    {
        if (_owner == null)
        {
            return;
        }
        else if (_owner != null)
        {
            if (_owner.IsAIHero())
            {
                return;
            }
        }

        Vector3 toPos = this.gameObject.transform.position;
        // Starts from Camera.main and is replaced by the CameraManager camera when one exists; the
        // spawn position itself always uses the CameraManager camera.
        Transform from = Camera.main.transform;

        if (SingletonBase<CameraManager>.Instance._mainCamera != null)
        {
            from = SingletonBase<CameraManager>.Instance._mainCamera.transform;
        }

        if (_owner != null)
        {
            // The owner is non-null past the early return, so its position always replaces this
            // object's.
            toPos = _owner.transform.position;
        }

        Vector3 targetDir = (from.position - toPos).normalized;

        SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.HitBlink),
            "AssetBundleCacheAutoDelete", SingletonBase<CameraManager>.Instance._mainCamera.transform.position - (targetDir * 0.02f), null, null, null);

        if (effect == null)
        {
            return;
        }

        effect.transform.forward = targetDir;

        // The TraceObject keeps the effect at a fixed offset from the camera transform, so the
        // flash stays in view while the camera moves.
        TraceObject trace = effect._RootObject.GetComponent<TraceObject>();
        if (trace == null)
            trace = effect._RootObject.AddComponent<TraceObject>();
        
        if (trace != null)
        {
            trace.SetOffset(from, (effect.transform.position - from.position));
        }
    }

    /// <summary>
    /// Any nonzero value marks the owner as detected and 0 clears it.
    /// </summary>
    public void SetDetect(int onoff) 
    {
        if (_owner != null)
        {
            _owner._IsDetect = (onoff != 0) ? true : false;
        }
    }

    /// <summary>
    /// Unlike SetCureentClipSpeed, this checks that the current clip's state exists before setting
    /// its speed.
    /// </summary>
    public void ChangeAniSpeed(float speed) 
    {
        if (animation == null)
        {
            return;
        }
        if (animation[_currentClipName] != null)
        {
            animation[_currentClipName].speed = speed;
        }
    }
#endregion

    protected void Update()
    {
        if (_IsPlay)
        {
            // Play with no clip name plays the component's default clip; the flag is then cleared
            // so it plays once per request.
            animation.Play();

            _IsPlay = false;
        }
    }
}
