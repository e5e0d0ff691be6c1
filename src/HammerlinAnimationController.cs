/*
 * Drives a Hammerlin character's body animation through the base controller and mirrors each
 * played clip on a separate hair Animation found on a child transform. Initialize locates the hair
 * component. LoadAnimations then fills the body and hair components from two parallel resource-key
 * arrays, loading fewer clips in the village and character-select scenes. Play forwards to the
 * base, then plays the same clip name with a "hair_" prefix on the hair component. Stop and the
 * speed and time setters act on both components so they stay in step.
 */
using UnityEngine;
using Constants;
using OBTARIX;

public class HammerlinAnimationController : AnimationControllerBase
{
    protected string _trimClipName;

    /// <summary>
    /// Resource keys for body clips, loaded in array order. The component's current clip count is
    /// used as the index to resume from.
    /// </summary>
    private int[] animKeyBody = new int[]
    {
1240000, 1240001, 1240002, 1240003, 1240004, 1240005, 1240006, 1240007, 1240008, 1240009,
1240010, 1240011, 1240012, 1240013, 1240014, 1240015, 1240016, 1240017, 1240018, 1240019,
1240020, 1240021, 1240022, 1240023, 1240024, 1240025, 1240026, 1240027, 1240028, 1240029, 
1240030, 1240031, 1240032, 1240033, 1240034, 1240035, 1240036,
    };

    /// <summary>
    /// Resource keys for hair clips, indexed the same way as the body keys but against the hair
    /// component's clip count.
    /// </summary>
    private int[] animKeyHair = new int[]
    {
1244000, 1244001, 1244002, 1244003, 1244004, 1244005, 1244006, 1244007, 1244008, 1244009, 
1244010, 1244011, 1244012, 1244013, 1244014, 1244015, 1244016, 1244017, 1244018, 1244019, 
1244020, 1244021, 1244022, 1244023, 1244024, 1244025, 1244026, 1244027, 1244028, 1244029, 
1244030, 1244031, 1244032, 1244033, 1244034, 1244035, 1244036,
    };
    /// <summary>
    /// How many clips from the start of each key array are loaded in limited scenes; statues lower
    /// it to one.
    /// </summary>
    private readonly int DEFAULT_ANIM_COUNT = 5;

    /// <summary>
    /// Full name, prefix included, of the last hair clip started by PlayByFullHairName. The speed
    /// and time setters index the hair component with it.
    /// </summary>
    public string _CurrentHairClipName {get; protected set;}
    public string _HairClipNamePrefix {get; protected set;}

    protected string _hairPathPrefix;
    protected GameObject _hairObj;
    /// <summary>
    /// Stays null when no child named hammerlin_hair001 exists. The hair methods check for null and
    /// skip the hair work.
    /// </summary>
    protected Animation _hairAnimation;

    public override void Initialize(ObjectBase owner, string clipNamePrefix, string pathPrefix)
    {
        // Base setup runs first. The hair prefix is then fixed to "hair_" whatever clipNamePrefix
        // is, since that argument only reaches the base.
        base.Initialize(owner, clipNamePrefix, pathPrefix);

        _HairClipNamePrefix = "hair_";
        _hairPathPrefix = "SP/" + "Characters/" + "player/hammerlin/animation/";

        SetHairAnimation();
    }

    public override void LoadAnimations(bool isStatue = false)
    {
        bool isLimited = false;
		// Village and character-select scenes load only the first few clips.
		if(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.MyVillage ||
			SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.CharacterSelect)
        {
            isLimited = true;
        }

        int DefaulCount = DEFAULT_ANIM_COUNT;
        if(isStatue)
        {
            DefaulCount = 1;
        }

        AnimationClip ac = null;
        // Starting at the current clip count makes repeated calls incremental. In a limited scene
        // with no clips loaded, this loads indices 0 to 4, or only index 0 for a statue. A later
        // call outside those scenes with 5 clips present loads indices 5 to 36.
        for(int i = animation.GetClipCount(); i < animKeyBody.Length; i++)
        {
            if(isLimited && i >= DefaulCount) break;
            
            ac = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(animKeyBody[i]) as AnimationClip;
            // A key that yields no clip is skipped without stopping the loop.
            if(null == ac)
            {
                
                continue;
            }
            animation.AddClip(ac, ac.name);
        }

        // Without a hair component, only body clips are loaded.
        if(null == _hairAnimation) return;

        for(int i = _hairAnimation.GetClipCount(); i < animKeyHair.Length; i++)
        {
            if(isLimited && i >= DefaulCount) break;
            
            ac = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(animKeyHair[i]) as AnimationClip;
            if(null == ac)
            {
                continue;
            }
            _hairAnimation.AddClip(ac, ac.name);
        }
    }

    private void SetHairAnimation()
    {
        // Searches below this object's transform by name. When nothing is found, _hairAnimation is
        // left unchanged.
        var trans = GameUtil.FindTransformByName(transform, "hammerlin_hair001");
        if(null == trans) { return;}

        _hairAnimation = trans.GetComponent<Animation>();
    }

    public void LoadHairAnimation(string clipName, int pathKey)
    {
        if(_hairAnimation == null)
            return;
        
        AnimationClip ac = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey) as AnimationClip;
        if(null == ac)
            return;

        // Registered under the clip asset's own name.
        _hairAnimation.AddClip(ac, ac.name);
    }

    private Animation HairAnimation()
    {
        if(_hairAnimation == null)
            SetHairAnimation();

        return _hairAnimation;
    }

    public override float Play(string clipName, float aniSpeed, WrapMode mode, bool forced = false)
    {
        _trimClipName = clipName;

        // The body always plays unforced; forced only affects the hair clip.
        float ret = base.Play(clipName, aniSpeed, mode, false);

        // For example, "attack_001" becomes "hair_attack_001". The hair play's duration is
        // discarded and the body duration is returned.
        string hairFullClipName = GetHairClipFullName(_trimClipName);

        PlayByFullHairName(hairFullClipName, aniSpeed, mode, forced);

        return ret;
    }


    public float PlayByFullHairName(string clipFullName, float aniSpeed, WrapMode mode, bool forced = false)
    {
        // The hair component is looked up again on every play.
        SetHairAnimation();

        if(string.IsNullOrEmpty(clipFullName)) return -1;

        if(null == _hairAnimation) { return -1; }
        // Returns -1 when there is no name, no hair component or no clip of that name; only the
        // missing clip is logged.
        if(null == _hairAnimation[clipFullName])
        {
            Debug.LogError("animation is nulll : " + clipFullName);
            return -1f;
        }

        _hairAnimation[clipFullName].speed = aniSpeed;
        _hairAnimation[clipFullName].wrapMode = mode;

        if(!forced)
        {

            // Unforced Once clips start at once, while other wrap modes blend in with CrossFade.
            if(WrapMode.Once == mode)
                _hairAnimation.Play(clipFullName);
            else
                _hairAnimation.CrossFade(clipFullName);

        }
        else
        {
            _hairAnimation.Play(clipFullName);
        }

        _CurrentHairClipName = clipFullName;

        // Returns the real play time: a 2-second clip at speed 0.5 reports 4 seconds.
        if(1.0f == _hairAnimation[clipFullName].speed) return _hairAnimation[clipFullName].length;
        else
            return _hairAnimation[clipFullName].length / _hairAnimation[clipFullName].speed;
    }

    public string GetHairClipFullName(string clipName)
    {
        return string.IsNullOrEmpty(clipName) ? string.Empty : _HairClipNamePrefix + clipName;
    }

    public override void Stop()
    {
        base.Stop();
        if(_hairAnimation != null)
            _hairAnimation.Stop();
    }

    public override void SetCureentClipSpeed(float speed)
    {
        // The body is indexed by the base's current clip name and the hair by the last hair clip
        // name.
        if(null != animation)
            animation[_currentClipName].speed = speed;


        if(null != _hairAnimation)
            _hairAnimation[_CurrentHairClipName].speed = speed;
    }

    public override void SetCureentClipTime(float time)
    {
        if(null != animation)
            animation[_currentClipName].time = time;


        if(null != _hairAnimation)
            _hairAnimation[_CurrentHairClipName].time = time;
    }

    public void PlaySound(string evt)
    {
    }
}
