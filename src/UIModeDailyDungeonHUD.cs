/*
 * Runs the daily dungeon's in-play HUD. Create builds the container and calls Setup, which shows
 * the score panel only for the Gold and Powder types. The option button and the back key both lead
 * to OnClickOption, which stops Time.timeScale, pauses ModeDailyDungeonManager and opens a yes/no
 * popup. Cancel resumes play. OK resumes time, requests the dungeon result and, on success, moves
 * to the village and reopens the difficulty selection once that scene loads. _isShowPopup blocks a
 * second popup until one of the answers clears it.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using System;
using UnityEngine;

public class UIModeDailyDungeonHUD : UIContainerBase
{
    public const string DefaultName = "UIModeDailyDungeonHUD";

    private Transform _trPropMode;
    private UIButton _btnOption;
    private SpriteText _txtScore;

    private bool _isShowPopup = false;
    /// <summary>
    /// Scale saved on pause and restored on resume; it starts at 1, so a resume before any pause
    /// sets normal speed.
    /// </summary>
    private float _PrevTimeScale = 1f;

    public static UIModeDailyDungeonHUD Create(ModeDailyDungeonConstants.DungeonType type)
    {
        UIModeDailyDungeonHUD ui = UIContainerBase.Create<UIModeDailyDungeonHUD>(DefaultName, 580002);

        ui.Setup(type);

        return ui;
    }

    #region Member Func

    /// <summary>
    /// 핸들링 overwrite를 막는다..
    /// </summary>
	protected override void SetActivatedInputBack()
	{
	}

    /// <summary>
    /// 백버튼 핸들링
    /// </summary>
    public override void OnInputBack()
    {
        // The back key only acts while the option button is active in the hierarchy, so
        // SetOptionButtonActivate(false) also turns off back-key pausing.
        if (this._btnOption.gameObject.activeInHierarchy == true)
        {
            OnClickOption();
        }
    }

    protected override void SetChild()
    {
        base.SetChild();

        // _txtScore is looked up under the "_goldMode" panel, so hiding that panel in Setup hides
        // the score too.
        UIContainerRoot.SetChildComponent<Transform>(transform, ref _trPropMode, "_goldMode");
        UIContainerRoot.SetChildComponent<SpriteText>(_trPropMode, ref _txtScore, "_txtScore");

        UIContainerRoot.SetChildComponent<UIButton>(transform, ref _btnOption, "_btnOption");
        _btnOption.SetInputDelegate(OnClickOption);

        SingletonGameObjectBase<ChatManager>.Instance.Enter(SceneType.ModeDailyDungeon);
        SingletonGameObjectBase<ChatManager>.Instance.CreateUI(Chat.ChatSize.Small, true);
    }

    public void Setup(ModeDailyDungeonConstants.DungeonType type)
    {
        switch (type)
        {
            case ModeDailyDungeonConstants.DungeonType.Gold:
            case ModeDailyDungeonConstants.DungeonType.Powder:
                this._trPropMode.gameObject.SetActive(true);
                _txtScore.Text = "0";
                break;
            case ModeDailyDungeonConstants.DungeonType.Material_1:
            case ModeDailyDungeonConstants.DungeonType.Material_2:
                this._trPropMode.gameObject.SetActive(false);
                break;
        }
    }

    public void SetPropScoreText()
    {
        // Reads NormalScore from the manager on each call; the text is visible only for Gold and
        // Powder.
        _txtScore.Text = SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.NormalScore.ToString();
    }

    private void SetTimeScale(bool onoff)
    {
        if (onoff == true)
        {
            Time.timeScale = _PrevTimeScale;

            // 일시 정지 해제
            SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.SetPause(false);
            return;
        }
        else
        {
            // The scale is saved only when above zero, so a pause while already paused keeps the
            // earlier value: 1.5 is saved and set to 0, the next pause sees 0 and keeps 1.5, and
            // resume restores 1.5.
            if (Time.timeScale > 0)
                _PrevTimeScale = Time.timeScale;
            Time.timeScale = 0;

            // 일시 정지
            SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.SetPause(true);
        }
    }

    public void OnClickOption(bool pauseState = false)
    {
        if (_isShowPopup == true)
            return;

        // Pausing happens before the pauseState check, so OnClickOption(true) stops time and the
        // manager without opening a popup, and nothing here resumes it.
        SetTimeScale(false);

        if (!pauseState)
        {
            UIContainerRoot.PlayClickAction(this._btnOption.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            _isShowPopup = true;
            UISystemPopUp.Show(
                new SystemPopupInfo(
                        mentCode: 920867003, // 메인으로 돌아 가시겠습니까?
                        okEvent: ReturnToVillage,
                        cancelEvent: ReturnToGamePlay,
                        okTextCode: UISystemPopUp.ButtonTextCode.OK,
                        cancelTextCode: UISystemPopUp.ButtonTextCode.Cancel
                    ), false);
        }
    }

    // 현재 단계의 결과를 보여주고 난이도 선택창 으로 이동
    private void ReturnToVillage()
    {
        this._isShowPopup = false;
        SetTimeScale(true);

        // On failure nothing else runs, and the player stays in the dungeon with time already
        // resumed.
        SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.RequestDailyDungeonResult(false, (isSuccess) =>
            {
                if (isSuccess == true)
                {
                    // The load callback is registered before ChangeState so it is in place when
                    // the village finishes loading; it opens the difficulty selection whatever
                    // isSuccess2 reports.
                    SingletonGameObjectBase<SceneManager>.Instance.AddSceneLoadCompleteAction((SceneType sceneType) =>
                        {
                            if (sceneType == SceneType.MyVillage)
                            {
                                SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.RequestDailyDungeonInform((isSuccess2) =>
                                    {
                                        UIDailyDungeon.Create(UIDailyDungeon.UIType.DifficultySelect);
                                    });
                            }
                        });

                    SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.MyVillage);
                }
            });
    }

    // 팝업 닫히면 게임으로 다시 돌아가니 아무것도 안함.
    private void ReturnToGamePlay()
    {
        this._isShowPopup = false;
        SetTimeScale(true);
    }

    /// <summary>
    /// 옵션 버튼 활성화 유무를 세팅한다.
    /// </summary>
    /// <param name="isActive"></param>
    public void SetOptionButtonActivate(bool isActive)
    {
        this._btnOption.gameObject.SetActive(isActive);
    }

    private void OnClickOption(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Only a tap acts; other pointers are detargeted before the shared handler runs with
            // pauseState false.
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            OnClickOption();
        }
    }

    #endregion
}
