/*
 * Drives the intro, login and character-select screens automatically on a persistent object,
 * acting once per scene type after that scene finishes loading. _CompleteStep records the last
 * scene handled so each step fires only once, and reaching any other scene type destroys the
 * object.
 */
using UnityEngine;

public class AutoLogin : MonoBehaviour
{
    public string _ID;
    public int _characterIndex;

    private SceneType _CompleteStep;

    public bool _IsAuto = true;

    private void Awake()
    {
        // Survives scene loads so the same instance can carry the flow from intro through
        // character select.
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        if (_IsAuto == false)
            return;

        if (SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene == false)
            return;

        switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
        {
            case SceneType.None:
                break;
            case SceneType.Intro:
                // If the start panel is not open yet, _CompleteStep is left unchanged and the
                // check repeats next frame.
                if (_CompleteStep != SceneType.Intro)
                {
                    if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIStartGame.GetDefaultName()))
                    {
                        UIStartGame startGamePanel = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIStartGame.GetDefaultName()) as UIStartGame;
                        startGamePanel.OnClickStart();
                        _CompleteStep = SceneType.Intro;
                    }
                }
                break;

            case SceneType.Login:
                if (_CompleteStep != SceneType.Login)
                {
                    // An empty _ID leaves this step pending, so login is attempted every frame
                    // until an ID is set.
                    if (string.IsNullOrEmpty(_ID) == false)
                    {
                        ProtocolManager.Instance.userProtocol.RequestLogin(_ID, this.ReceiveLoginComplete);
                        _CompleteStep = SceneType.Login;
                    }
                }
                break;
            case SceneType.CharacterSelect:
                {
                    if (_CompleteStep != SceneType.CharacterSelect)
                    {
                        Constants.LobbyCharacterInfo info = SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterByIndex(_characterIndex);
                        // A sequence of zero or less skips starting the character but still marks
                        // the step done, so it is not retried.
                        if (info._Sequence > 0)
                        {
                            SingletonGameObjectBase<CharacterSelector>.Instance.StartCharacter(info._Sequence);
                        }

                        _CompleteStep = SceneType.CharacterSelect;
                    }
                }
                break;
            default:
                // Any scene outside the handled ones ends automation by destroying this object.
                Destroy(gameObject);
                break;
        }
    }

    private void ReceiveLoginComplete(bool isSuccess)
    {
        if (isSuccess)
        {
            this.RequestInformQuest();
        }
    }

    private void RequestInformQuest()
    {
    }
}
