using UnityEngine;

// field play를 위한 시작 사인을 만듭니다.
public class FieldPlayStarter : MonoBehaviour
{
    /// <summary>
    /// Ensures Init runs exactly once, on the first frame.
    /// </summary>
    bool bInit = false; // update 내 호출을 위한 제어

    // Use this for initialization
    void Awake()
    {
        // Set in Awake so the test mode is already in place before any Start or the first Update
        // reads it.
        SingletonBase<GameInfo>.Instance._GamePlayType = GamePlayType.Test;
    }

    // Use this for initialization
    void Start ()
    {
	
	}

    // 메니저 생성
    void Init()
    {

        // test 라면 테스트용도의 객체를 생성 해준다.
        if (SingletonBase<GameInfo>.Instance._GamePlayType == GamePlayType.Test)
        {
            // 필드 객체 생성
            SingletonGameObjectBase<FieldPlayManager>.Instance.SettingTest(this.transform);                     
        }

        // Touching the instance creates the PickChecker singleton before field play starts.
        SingletonBase<PickChecker>.Instance.DoNothing();
        SingletonGameObjectBase<FieldPlayManager>.Instance.InitFieldPlay();

        InitUI();
    }

    void InitUI()
    {
        // * ui btnpause
        UIBtnPause.Create();

        // * UIInput Buttons
        SingletonGameObjectBase<InputController>.Instance.CreateInputButtons();

        // * Potion
        UIPotionSlot.Create();
    }

    // Update is called once per frame
    void Update ()
    {
	    // Init is deferred to the first Update so every object's Awake and Start have already run.
	    if( !bInit )
        {
            Init();
            bInit = true;
        }                
	}
}
