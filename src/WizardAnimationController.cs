/*
 * Plays the wizard's body animation and a parallel hair animation in step. Initialize finds the
 * hair Animation on a child transform. LoadAnimations adds body and hair clips by resource key,
 * loading fewer in the village and character-select scenes. Play plays the body clip and then the
 * hair clip named "hair_" plus the same name. Stop and the speed and time setters act on both
 * components, so body and hair stay matched.
 */
using UnityEngine;
using OBTARIX;

public class WizardAnimationController : AnimationControllerBase
{
    protected string _trimClipName;
    protected string _hairPathPrefix;

    public string _CurrentHairClipName { get; protected set; }

    public string _HairClipNamePrefix { get; protected set; }

    public override void Initialize( ObjectBase owner, string clipNamePrefix, string pathPrefix )
    {
        base.Initialize( owner, clipNamePrefix, pathPrefix );
        
        _HairClipNamePrefix = "hair_";
        _hairPathPrefix = string.Concat( "Characters/", "Player/Wizard/Animation/" );
        SetHairAnimation();
    }

    #region AnimationLoad

    protected GameObject _hairObj;
    protected Animation _hairAnimation;

    #region wizard animation
    int [] animKeyBody = new int[]{ 1230000, 1230001, 1230002, 1230003, 1230004, 1230005, 1230006, 1230007, 1230008, 1230009, 1230010, 1230011, 1230012, 1230013, 1230014, 1230015,
        1230016, 1230017, 1230018, 1230019, 1230020, 1230021, 1230022, 1230023, 1230024, 1230025, 1230026, 1230027, 1230028, 1230029, 1230030, 1230031, 1230032, 1230033, 1230034
    };//animKey
    
    int [] animKeyHair = new int[]{ 1233000, 1233001, 1233002, 1233003, 1233004, 1233005, 1233006, 1233007, 1233008, 1233009, 1233010, 1233011, 1233012, 1233013, 1233014, 1233015,
        1233016, 1233017, 1233018, 1233019, 1233020, 1233021, 1233022, 1233023, 1233024, 1233025, 1233026, 1233027, 1233028, 1233029, 1233030, 1233031, 1233032, 1233033, 1233034
    };//animKey
    #endregion wizard animation

    /// <summary>
    /// Clip cap in MyVillage and CharacterSelect. Statues use 1 instead.
    /// </summary>
    readonly int DEFAULT_ANIM_COUNT = 5;

    public override void LoadAnimations( bool isStatue = false )
    {
        bool isFlag = false;
        if ( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.MyVillage ||
             SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.CharacterSelect)
            isFlag = true;

        int loadCount = DEFAULT_ANIM_COUNT;
        if ( isStatue )
            loadCount = 1;

        AnimationClip clip = null;
        // Loading starts at the number of clips already on the component, so a repeat call resumes
        // past earlier entries. Example: in the village with 5 clips loaded, the loop breaks at
        // once.
        for ( int i = animation.GetClipCount(); i < animKeyBody.Length; i++ )
        {
            if ( isFlag && i >= loadCount )
                break;

            clip = SingletonGameObjectBase< ResourceManager >.Instance.LoadResource( animKeyBody[i] ) as AnimationClip;
            if ( clip == null )
                continue;

            animation.AddClip( clip, clip.name );
        }

        // Without a hair component only body clips are loaded.
        if ( _hairAnimation == null )
            return;

        for ( int i = _hairAnimation.GetClipCount(); i < animKeyHair.Length; i++ )
        {
            if ( isFlag && i >= loadCount )
                break;

            clip = SingletonGameObjectBase< ResourceManager >.Instance.LoadResource( animKeyHair[i] ) as AnimationClip;
            if ( clip == null )
                continue;

            _hairAnimation.AddClip( clip, clip.name );
        }
    }
  
    /// <summary>
    /// When the named child is missing, the previous _hairAnimation is kept.
    /// </summary>
    private void SetHairAnimation()
    {
        var hair = GameUtil.FindTransformByName( transform, "wizard_hair_001" );
        if ( hair == null )
            return;

        _hairAnimation = hair.gameObject.GetComponent< Animation >();
    }

    public void LoadHairAnimation( string clipName, int pathKey )
    {
        if ( _hairAnimation == null )
            return;

        var clip = SingletonGameObjectBase< ResourceManager >.Instance.LoadResource( pathKey ) as AnimationClip;
        if ( clip == null )
            return;
        _hairAnimation.AddClip( clip, clip.name );
    }

    /// <summary>
    /// Looks the component up again only while none is held.
    /// </summary>
    private Animation HairAnimation()
    {
        if ( _hairAnimation == null )
            SetHairAnimation(); // 다른 곳에서 display off 시키더라도 새로 체크해 줌.
        return _hairAnimation;
    }

    #endregion AnimationLoad

    #region public action

    /// <summary>
    /// The body clip is always played unforced. Only the hair clip receives the forced flag. The
    /// body duration is returned.
    /// </summary>
    public override float Play( string clipName, float aniSpeed, WrapMode mode, bool forced = false ) // 강제를 실행시킨다 하더라도, 업데이트 딜레이 때문에 calc 발생 가능함.
    {
        _trimClipName = clipName;
        var time = base.Play( clipName, aniSpeed, mode );
        var hairClipName = GetHairClipFullName( clipName );
        PlayByFullHairName( hairClipName, aniSpeed, mode, forced );
        return time;
    }

    /// <summary>
    /// The hair component is looked up again on every call. The method returns -1 for an empty
    /// name, no hair component, or a missing clip, and the missing clip is also logged.
    /// </summary>
    public float PlayByFullHairName( string clipFullName, float aniSpeed, WrapMode mode, bool forced = false )
    {
        SetHairAnimation();
        if ( string.IsNullOrEmpty( clipFullName ) )
            return -1f;
        
        if ( _hairAnimation == null )
            return -1f;
        if(_hairAnimation[clipFullName] == null)
        {
            Debug.LogError("animation is nulll : " + clipFullName);
            return -1f;
        }
        _hairAnimation[ clipFullName ].speed = aniSpeed;
        _hairAnimation[ clipFullName ].wrapMode = mode;

        // Unforced Once clips restart at once, and other wrap modes cross-fade. Forced always
        // plays directly.
        if ( !forced )
        {
            if ( mode == WrapMode.Once )
            {
                _hairAnimation.Play( clipFullName );
            }
            else
            {
                _hairAnimation.CrossFade( clipFullName );
            }
        }
        else
        {
            _hairAnimation.Play( clipFullName );
        }
        
        _CurrentHairClipName = clipFullName;
        if ( _hairAnimation[ clipFullName ].speed == 1f ) // 이건 꼭 필요함. speed 1 이고 트랜지션 다른 연결일때 length / 1 이면 오차가 발생할 수 있으니
            return _hairAnimation[ clipFullName ].length;
        // Example: length 1.2 at speed 2 returns 0.6.
        return _hairAnimation[ clipFullName ].length / _hairAnimation[ clipFullName ].speed;
    }

    /// <summary>
    /// Example: "attack_001" becomes "hair_attack_001". Null or empty gives an empty string.
    /// </summary>
    public string GetHairClipFullName( string clipName )
    {
        return string.IsNullOrEmpty( clipName ) ? string.Empty : _HairClipNamePrefix + clipName;

    }

    public override void Stop()
    {
        base.Stop();
        if ( _hairAnimation != null )
        {
            _hairAnimation.Stop();
        }
    }

    /// <summary>
    /// Applies the speed to the current body and hair clips together.
    /// </summary>
    public override void SetCureentClipSpeed( float speed )
    {
        if ( animation != null )
        {
            animation[ _currentClipName ].speed = speed;
        }
        if ( _hairAnimation != null )
        {
            _hairAnimation[ _CurrentHairClipName ].speed = speed;
        }
    }

    /// <summary>
    /// Sets the same playback time on the current body and hair clips so they stay aligned.
    /// </summary>
    public override void SetCureentClipTime( float time )
    {
        if ( animation != null )
        {
            animation[ _currentClipName ].time = time;
        }
        if ( _hairAnimation != null )
        {
            _hairAnimation[ _CurrentHairClipName ].time = time;
        }
    }
    #endregion

    #region sound

    public void PlaySound( string evt )
    {      
    }
    #endregion sound
}
