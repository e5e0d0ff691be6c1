/*
 * Drives two Unity Animation components together: the body animation held by the base controller,
 * and a second Animation found on a bone branch under the pelvis, here called the tail. Clips for
 * both are loaded from ResourceManager by integer key, and the lobby scenes load only a short
 * prefix of each key list. Every body play request is mirrored onto the tail by adding "tail_" to
 * the clip name, and stop, speed and time changes go to both. SetHairAnimation must resolve
 * _tailAnimation before any tail work, so both play paths re-run it on each call.
 */
using UnityEngine;

public class AssassinAnimationController : AnimationControllerBase
{
    /// <summary>
    /// Resource keys for body clips, read in array order. LoadAnimations starts at the body
    /// Animation's current clip count, so a later call picks up after the clips an earlier call
    /// added.
    /// </summary>
    int[] animKeyBody =  {
                            1250000,
                            1250001,
                            1250002,
                            1250003,
                            1250004,
                            1250005,
                            1250006,
                            1250007,
                            1250008,
                            1250009,
                            1250010,
                            1250011,
                            1250012,
                            1250013,
                            1250014,
                            1250015,
                            1250016,
                            1250017,
                            1250018,
                            1250019,
                            1250020,
                            1250021,
                            1250022,
                            1250023,
                            1250024,
                            1250025,
                            1250026,
                            1250027,
                            1250028,
                            1250029,
                            1250030,
                            1250031,
                            1250032,
                            1250033,
                            1250034,
                            1250035
                        };

    /// <summary>
    /// Tail counterpart of animKeyBody, walked the same way against the tail Animation's clip
    /// count.
    /// </summary>
    int[] animKeyTail = {
                            1255000,
                            1255001,
                            1255002,
                            1255003,
                            1255004,
                            1255005,
                            1255006,
                            1255007,
                            1255008,
                            1255009,
                            1255010,
                            1255011,
                            1255012,
                            1255013,
                            1255014,
                            1255015,
                            1255016,
                            1255017,
                            1255018,
                            1255019,
                            1255020,
                            1255021,
                            1255022,
                            1255023,
                            1255024,
                            1255025,
                            1255026,
                            1255027,
                            1255028,
                            1255029,
                            1255030,
                            1255031,
                            1255032,
                            1255033,
                            1255034,
                            1255035
                        };

    /// <summary>
    /// Cap on how many clips per list load in MyVillage and CharacterSelect. LoadAnimations lowers
    /// it to 1 for a statue.
    /// </summary>
    readonly int DEFAULT_ANIM_COUNT = 5;

    /// <summary>
    /// Records the clip name passed to the four-argument Play overload.
    /// </summary>
    protected string _trimClipName;

    /// <summary>
    /// Full name ("tail_" plus the body clip name) of the last tail clip started.
    /// SetCureentClipSpeed and SetCureentClipTime use it to reach the tail's current state.
    /// </summary>
    public string _CurrentTailClipName { get; protected set; }
    /// <summary>
    /// Joined to body clip names by GetHairClipFullName; set to "tail_" in Initialize.
    /// </summary>
    public string _TailClipNamePrefix { get; protected set; }


    protected string _tailPathPrefix;
    protected GameObject _tailObj;

    /// <summary>
    /// Animation on the first non-spine child of the pelvis bone, or null when SetHairAnimation
    /// finds none. Every tail operation in this class checks for null and then does nothing.
    /// </summary>
    protected Animation _tailAnimation;

    public AssassinAnimationController()
    {
    }
    
    /// <summary>
    /// The base setup runs first, then the tail prefix is fixed and the tail Animation is located,
    /// so tail names resolve from the first Play on.
    /// </summary>
    public override void Initialize(ObjectBase owner, string clipNamePrefix, string pathPrefix)
    {
        base.Initialize(owner, clipNamePrefix, pathPrefix);
        _TailClipNamePrefix = "tail_";

        _tailPathPrefix = "SP1/" + "Characters/" + "player/Assassin/animation/";

        SetHairAnimation();
    }

    /// <summary>
    /// Loads the missing body clips, then the missing tail clips. Example: in CharacterSelect with
    /// no clips yet, indices 0–4 load and the loop breaks at 5; a later call in another scene
    /// starts at clip count 5 and loads indices 5–35.
    /// </summary>
    public override void LoadAnimations(bool isStatue = false)
    {
        bool isAiLobby = false;
        // Both lobby-type scenes limit loading to the first defaultAnimCount keys.
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == global::SceneType.MyVillage ||
            SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == global::SceneType.CharacterSelect)
        {
            isAiLobby = true;
        }

        int defaultAnimCount = DEFAULT_ANIM_COUNT;

        // isStatue matters only together with isAiLobby, because the cap is tested only inside the
        // lobby check. A statue outside these scenes loads every key.
        if(isStatue)
        {
            defaultAnimCount = 1;
        }

        AnimationClip animClip = null;
        // Starting from GetClipCount skips keys whose clips an earlier call added. A key that
        // yields no clip is passed over without stopping the loop.
        for (int i = animation.GetClipCount(); i < animKeyBody.Length; ++i)
        {
            if (isAiLobby && i >= defaultAnimCount)
            {
                break;
            }
			animClip = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(animKeyBody[i]) as AnimationClip;
            if (animClip == null)
            {
                continue;
            }
            // Clips are registered under the asset's own name, so later lookups use that name, not
            // the key.
            animation.AddClip(animClip, animClip.name);
        }

        // With no tail Animation, only body clips are loaded.
        if (_tailAnimation == null)
            return;

        for (int i = _tailAnimation.GetClipCount(); i < animKeyTail.Length; ++i)
        {
            if (isAiLobby && i >= defaultAnimCount)
            {
                break;
            }

			animClip = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(animKeyTail[i]) as AnimationClip;
            if (animClip == null)
            {
                continue;
            }
            _tailAnimation.AddClip(animClip, animClip.name);
        }
    }

    /// <summary>
    /// Adds one tail clip by resource key, outside the animKeyTail list. The clip is registered
    /// under the loaded asset's own name rather than clipName.
    /// </summary>
    public void LoadTailAnimation(string clipName, int pathKey)
    {
        if( _tailAnimation == null )
            return;

		AnimationClip animClip = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey) as AnimationClip;
        if (animClip == null)
            return;
        _tailAnimation.AddClip(animClip, animClip.name);
    }

    /// <summary>
    /// Under the "Bip001 Pelvis" bone, picks the first child not named "Bip001 Spine". If the
    /// pelvis is missing, _tailAnimation keeps its previous value. If no other child exists, it is
    /// set to null. A chosen child without an Animation also leaves it null.
    /// </summary>
    void SetHairAnimation()
    {
        Transform findPoint = GameUtil.FindTransformByName(transform, "Bip001 Pelvis");
        if (findPoint == null)
            return;

        int childCount = findPoint.GetChildCount();
        Transform hairObj = null;
        for (int i = 0; i < childCount; ++i)
        {
            if (findPoint.GetChild(i).name == "Bip001 Spine")
                continue;

            hairObj = findPoint.GetChild(i);
            break;
        }

        if(hairObj == null)
        {
            _tailAnimation = null;
            return;
        }
        else
        {
            _tailAnimation = hairObj.GetComponent<Animation>();
        }        
    }

    /// <summary>
    /// Plays the body clip through the base class, always unforced, then starts the matching tail
    /// clip with the caller's forced flag. For example, "skill_000" also plays "tail_skill_000".
    /// Returns the body length and discards the tail result.
    /// </summary>
    public override float Play(string clipName, float aniSpeed, WrapMode mode, bool forced = false)
    {
        _trimClipName = clipName;
        float length = base.Play(clipName, aniSpeed, mode, false);
        string fullName = GetHairClipFullName(clipName);
        PlayByFullHairName(fullName, aniSpeed, mode, forced);
        return length;
    }

    /// <summary>
    /// Also starts both clips at startTime. Re-locates the tail Animation first. Skips tail
    /// playback when the name is empty, no tail exists or the tail lacks the clip, and still
    /// returns the body length in those cases.
    /// </summary>
    public override float Play(string clipName, float aniSpeed, float startTime, WrapMode mode, bool forced = false)
    {
        float length = base.Play(clipName, aniSpeed, startTime, mode, forced);
        SetHairAnimation();

        string fullName = GetHairClipFullName(clipName);
        if (string.IsNullOrEmpty(fullName))
            return length;

        if (_tailAnimation == null)
            return length; 

        if (_tailAnimation[fullName] == null)
        {
            Debug.LogError("animation is nulll : " + fullName);
            return length;
        }

        _tailAnimation[fullName].speed = aniSpeed;
        _tailAnimation[fullName].wrapMode = mode;
        // Setting time on the tail state keeps it aligned with the body clip, which the base
        // started at the same startTime.
        _tailAnimation[fullName].time = startTime;
        
        // An unforced Once clip starts at once, while other wrap modes blend in with CrossFade. A
        // forced clip always starts at once.
        if (!forced)
        {
            if (mode == WrapMode.Once)
                _tailAnimation.Play(fullName);
            else
                _tailAnimation.CrossFade(fullName);
        }
        else
        {
            _tailAnimation.Play(fullName);
        }

        // Recorded only after playback starts, so a failed lookup leaves the previous tail clip as
        // the target of speed and time changes.
        _CurrentTailClipName = fullName;

        return length;
    }

    /// <summary>
    /// Plays a tail clip by its full prefixed name and returns its duration at the given speed.
    /// Returns -1 if the name is empty, no tail Animation exists or the clip is missing.
    /// </summary>
    public float PlayByFullHairName(string clipFullName, float aniSpeed, WrapMode mode, bool forced = false)
    {
        SetHairAnimation();

        if (string.IsNullOrEmpty(clipFullName))
            return -1;

        if (_tailAnimation == null)
            return -1;

        if (_tailAnimation[clipFullName] == null)
        {
            Debug.LogError("animation is nulll : " + clipFullName);
            return -1;
        }

        _tailAnimation[clipFullName].speed = aniSpeed;
        _tailAnimation[clipFullName].wrapMode = mode;

        if (!forced)
        {
            if (mode == WrapMode.Once)
                _tailAnimation.Play(clipFullName);
            else
                _tailAnimation.CrossFade(clipFullName);
        }
        else
        {
            _tailAnimation.Play(clipFullName);
        }

        _CurrentTailClipName = clipFullName;

        // Duration is length divided by speed, so a 2 s clip at speed 2 returns 1 s; speed 1 skips
        // the division. A speed of 0 divides a float by zero and gives infinity for a non-zero
        // length.
        if (_tailAnimation[clipFullName].speed == 1.0f)
            return _tailAnimation[clipFullName].length;
        else
            return _tailAnimation[clipFullName].length / _tailAnimation[clipFullName].speed;
    }

    /// <summary>
    /// Returns empty for a null or empty clip name, which both play paths treat as no tail clip.
    /// </summary>
    public string GetHairClipFullName(string clipName)
    {
        if (string.IsNullOrEmpty(clipName))
            return string.Empty;

        return _TailClipNamePrefix + clipName;
    }


    /// <summary>
    /// Stops the body through the base, and all tail clips if a tail exists.
    /// </summary>
    public override void Stop()
    {
        base.Stop();

        if (_tailAnimation != null)
            _tailAnimation.Stop();
    }

    /// <summary>
    /// Applies the speed to the body's current clip and to the tail clip last started by a play
    /// call.
    /// </summary>
    public override void SetCureentClipSpeed(float speed)
    {
        if (animation != null)
            animation[_currentClipName].speed = speed;
        if (_tailAnimation != null)
            _tailAnimation[_CurrentTailClipName].speed = speed;
    }

    /// <summary>
    /// Same pairing as SetCureentClipSpeed, moving both current clips to the same time.
    /// </summary>
    public override void SetCureentClipTime(float time)
    {
        if (animation != null)
            animation[_currentClipName].time = time;
        if (_tailAnimation != null)
            _tailAnimation[_CurrentTailClipName].time = time;
    }

    public void PlaySound(string evt)
    {
    }
}
