/*
 * Plays body clips and matching bow clips together, using a second Animation component found on
 * the first child of the "weapon_l" transform. Initialize sets the "bow_" prefix. LoadAnimations
 * adds clips to both Animations by resource key and locates the bow Animation, which Play, Stop
 * and the speed and time setters then use. Play turns a body clip name into its bow counterpart
 * and starts both, and the setters apply the same value to the current body clip and the current
 * bow clip.
 */
using UnityEngine;
using System;
using Constants;

public class ArcherAnimationController : AnimationControllerBase
{
    protected string _trimClipName;
    protected string _bowPathPrefix;
    protected GameObject _bowObj;
    protected Animation _bowAnimation;

    /// <summary>
    /// Body clip resource keys. LoadAnimations starts at the index equal to the body Animation's
    /// current clip count, so with 5 clips already present, loading begins at index 5.
    /// </summary>
    private int[] animKeyBody = new int[]{1220000, 1220001, 1220002, 1220003, 1220004, 1220005, 1220006, 1220007, 1220008, 1220009, 1220010, 1220011, 1220012, 1220013, 1220014, 1220015, 1220016, 1220017, 1220018, 1220019, 1220020, 1220021, 1220022, 1220023, 1220024, 1220025, 1220026, 1220027, 1220028, 1220029, 1220030};
    private int[] animKeyBow = new int[]{1222000, 1222001, 1222002, 1222003, 1222004, 1222005, 1222006, 1222007, 1222008, 1222009, 1222010, 1222011, 1222012, 1222013, 1222014, 1222015, 1222016, 1222017, 1222018, 1222019, 1222020, 1222021, 1222022, 1222023, 1222024, 1222025, 1222026, 1222027, 1222028, 1222029, 1222030};
    /// <summary>
    /// Clip cap used only in village and character-select scenes; a statue lowers it to 1.
    /// </summary>
    private readonly int DEFAULT_ANIM_COUNT = 5;

    public ArcherAnimationController()
    {
    }
    public string _CurrentBowClipName { get; protected set; }
    public string _BowClipNamePrefix { get; protected set; }
    public override void Initialize(ObjectBase owner, string clipNamePrefix, string pathPrefix)
    {
        base.Initialize(owner, clipNamePrefix, pathPrefix);
        _BowClipNamePrefix = "bow_";
        _bowPathPrefix = string.Concat("Characters/", "Player/Archer/Animation/");
    }
    public override void LoadAnimations(bool isStatue = false)
    {
        // Outside MyVillage and CharacterSelect nothing is capped, and every remaining key in both
        // arrays is tried, even for a statue.
        bool isLimited = false;
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.MyVillage || SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.CharacterSelect)
        {
            isLimited = true;
        }
        int maxCount = DEFAULT_ANIM_COUNT;
        if (isStatue)
        {
            maxCount = 1;
        }
        AnimationClip clip = null;
        // Example: in a limited scene with 2 clips loaded and no statue, indices 2 to 4 are tried
        // and then the loop stops.
        for (int i = animation.GetClipCount(); i < animKeyBody.Length; i++)
        {
            if (isLimited && i >= maxCount)
            {
                break;
            }
            clip = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(animKeyBody[i], null, false) as AnimationClip;
            if (clip == null)
            {
                // A key that loads nothing is skipped, so it adds no clip and the clip count grows
                // by less than the number of keys tried.
                continue;
            }
            animation.AddClip(clip, clip.name);
        }
        // If "weapon_l" is not found, _bowAnimation keeps its earlier value for the bow loop
        // below.
        Transform weaponTransform = GameUtil.FindTransformByName(transform, "weapon_l");
        if (weaponTransform != null)
        {
            _bowAnimation = weaponTransform.GetChild(0).GetComponent<Animation>();
        }
        // Same resume-and-cap scheme as the body loop, counted against the bow Animation's own
        // clips.
        for (int j = _bowAnimation.GetClipCount(); j < animKeyBow.Length; j++)
        {
            if (isLimited && j >= maxCount)
            {
                break;
            }
            clip = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(animKeyBow[j], null, false) as AnimationClip;
            if (clip == null)
            {
                continue;
            }
            _bowAnimation.AddClip(clip, clip.name);
        }
    }
    public override float Play(string clipName, float aniSpeed, WrapMode mode, bool forced = false)
    {
        _trimClipName = clipName;
        // The body clip is never forced. The forced flag reaches only the bow clip, and the
        // returned length is the body clip's.
        float length = base.Play(clipName, aniSpeed, mode, false);
        // For example, "idle_001" becomes "bow_idle_001"; a null or empty name becomes empty, and
        // the bow call then returns -1.
        string bowClipName = GetBowClipFullName(clipName);
        PlayByFullBowName(bowClipName, aniSpeed, mode, forced);
        return length;
    }
    public void NoBowPlay(string clipName, float aniSpeed, WrapMode mode, bool forced = false)
    {
        base.Play(clipName, aniSpeed, mode, false);
    }
    public float PlayByFullBowName(string clipFullName, float aniSpeed, WrapMode mode, bool forced = false)
    {
        if (string.IsNullOrEmpty(clipFullName))
        {
            // -1 is the "nothing played" result, also used when there is no bow Animation.
            return -1f;
        }
        // A request for "bow_idle_002" plays "bow_idle_001", so no clip under the first name is
        // looked up.
        if (clipFullName == "bow_idle_002")
        {
            clipFullName = "bow_idle_001";
        }
        if (_bowAnimation == null)
        {
            return -1f;
        }
        if (_bowAnimation[clipFullName] == null)
        {
            throw new Exception(string.Concat(new string[]
            {
                "animation is nulll : " + clipFullName
            }));
        }
        _bowAnimation[clipFullName].speed = aniSpeed;
        _bowAnimation[clipFullName].wrapMode = mode;
        // Unforced: Once clips start at once and other wrap modes cross-fade from the current
        // clip. Forced: every mode starts at once.
        if (!forced)
        {
            if (mode == WrapMode.Once)
            {
                _bowAnimation.Play(clipFullName);
            }
            else
            {
                _bowAnimation.CrossFade(clipFullName);
            }
        }
        else
        {
            _bowAnimation.Play(clipFullName);
        }
        _CurrentBowClipName = clipFullName;
        // Playback time is the clip length divided by speed; for example, a length of 2 at speed
        // 0.5 gives 4 seconds.
        if (_bowAnimation[clipFullName].speed == 1f)
        {
            return _bowAnimation[clipFullName].length;
        }
        return _bowAnimation[clipFullName].length / _bowAnimation[clipFullName].speed;
    }
    public string GetBowClipFullName(string clipName)
    {
        return string.IsNullOrEmpty(clipName) ? string.Empty : _BowClipNamePrefix + clipName;
    }
    public override void Stop()
    {
        base.Stop();
        _bowAnimation.Stop();
    }
    /// <summary>
    /// Uses the last clip names recorded by the body and bow play calls, so both stay in step.
    /// </summary>
    public override void SetCureentClipSpeed(float speed)
    {
        if (animation != null)
        {
            animation[_currentClipName].speed = speed;
        }
        if (_bowAnimation != null)
        {
            _bowAnimation[_CurrentBowClipName].speed = speed;
        }
    }
    /// <summary>
    /// Seeks the current body clip and the current bow clip to the same time.
    /// </summary>
    public override void SetCureentClipTime(float time)
    {
        if (animation != null)
        {
            animation[_currentClipName].time = time;
        }
        if (_bowAnimation != null)
        {
            _bowAnimation[_CurrentBowClipName].time = time;
        }
    }
    public void PlaySound(string evt)
    {
    }
}
