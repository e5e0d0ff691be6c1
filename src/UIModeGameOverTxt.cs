/*
 * Shows a localized game-over message on a background banner, animates it and then removes its own
 * container. Both Create overloads build the container and call Setup; the shorter one passes 0
 * for msgType. Setup anchors the middle container, fills the text from the table code through
 * LocalizationUtil.GetMent and starts the sequence. The sequence has the same steps as the plain
 * game-over banner but runs faster and plays no sound. It ends with a callback that destroys the
 * container by its default name.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIModeGameOverTxt : UIContainerBase
{
	protected UnityEngine.Transform _middleCenterContainer;
	protected PackedSprite _imgGameOverBg;
	protected SpriteText _txtGameOver;
	
	protected float _animationTime = 0.35f;
	private Constants.ModeUIType _type;

	public static string GetDefaultName()
	{
		return "UIModeGameOverTxt";
	}

	public static UIModeGameOverTxt Create(int tableCode, Constants.ModeUIType type)
	{
        UIModeGameOverTxt retVal = UIContainerBase.Create<UIModeGameOverTxt> (GetDefaultName (), 351132, false, null);

		retVal.Setup(tableCode, type, 0);

		return retVal;
	}

    // 보스 릴레이 전용
    public static UIModeGameOverTxt Create(int tableCode, Constants.ModeUIType type, int msgType)
    {
        UIModeGameOverTxt retVal = UIContainerBase.Create<UIModeGameOverTxt>(GetDefaultName(), 351132, false, null);

        retVal.Setup(tableCode, type, msgType);

        return retVal;
    }

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack=false;
	}

	protected override void SetChild()
	{
		base.SetChild ();

		_middleCenterContainer = transform.FindChild("_middleCenterContainer");
        _imgGameOverBg = UIContainerRoot.FindChildComponent<PackedSprite>(_middleCenterContainer, "_imgGameOverBg");
        // The text is a child of the background sprite, so it moves and scales with every tween
        // applied to the background.
        _txtGameOver = UIContainerRoot.FindChildComponent<SpriteText>(_imgGameOverBg.transform, "_txtGameOver");
	}

	public void Setup(int tableCode, Constants.ModeUIType type, int msgType)
	{
		this._type = type;

		// 텍스트 좌표설정
		UIContainerBase.SetAnchorPosition (_middleCenterContainer, UIConstants.Anchor.Middle_Center);

		// 텍스트 보여주기
		_txtGameOver.Text = LocalizationUtil.GetMent (tableCode);

		// 끝난 텍스트 연출..
		PlayAnimation(msgType);
	}

    private void PlayAnimation(int msgType)
    {
        // 화면이 넘어가는 과정에서 딜레이 주는 것으로
        // 갑자기 카메라 원위치 되는 것 방지.
        Sequence seq = new Sequence();
        // With _animationTime 0.35 the sequence lasts 0.1 + 0.35 + 0.56 + 0.35 + 0.35 + 0.1 = 1.81
        // s, the pulse being two yoyo loops of 0.28 s each.
        seq.AppendInterval(0.1f);

        // 내려오는 연출
        Tweener t = HOTween.To(
                _imgGameOverBg.transform,
                _animationTime,
                new TweenParms().Prop("localPosition",
                new Vector3(0f, 80f, -10))
                .Ease(EaseType.EaseOutSine)
        );
        seq.Append(t);
        _hotweenList.Add(t);

        // 위아래 뛰는 연출
        t = HOTween.To(
            _imgGameOverBg.transform,
            _animationTime * 0.8f,
            new TweenParms().Prop("localScale",
            new Vector3(1.2f, 1.2f, 1.2f))
            .Ease(EaseType.EaseInOutExpo)
            .Loops(2, LoopType.Yoyo)

        );
        // The pulse grows the banner to 1.2 and returns it to its prior scale before the hold.
        seq.Append(t);
        _hotweenList.Add(t);

        // 잠시 기다렸다가
        seq.AppendInterval(_animationTime);

        // 올라가면서 꺼짐
        t = HOTween.To(
            _imgGameOverBg.transform,
            _animationTime,
            new TweenParms().Prop("localPosition",
            new Vector3(2000f, 80f, -10))
            .Ease(EaseType.EaseInSine)
        );
        seq.Append(t);
        _hotweenList.Add(t);
                
        //잠시 기다렸다가
        seq.AppendInterval(0.1f);

        seq.AppendCallback(()=> {
            // Runs after the final 0.1 s delay, once the banner has slid out to x 2000.
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName(), null);
        });
        
        seq.Play();
    }
}
