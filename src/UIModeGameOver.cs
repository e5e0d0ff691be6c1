/*
 * Shows a game-over banner that animates itself and then removes its own container. Create builds
 * the container and calls Setup, which anchors the middle container and starts one HOTween
 * Sequence. The sequence waits 0.1 s, drops the banner to local position (0, 80, -10) and plays a
 * scale pulse with the end sound. It then holds, slides the banner out to x 2000, waits 0.1 s and
 * runs a callback that destroys the container by its default name.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIModeGameOver : UIContainerBase
{
	protected UnityEngine.Transform _middleCenterContainer;
	protected PackedSprite _imgGameOver;
	
	protected float _animationTime = 0.5f;
	private Constants.ModeUIType _type;

	public static string GetDefaultName()
	{
		return "UIModeGameOver";
	}

	public static UIModeGameOver Create(Constants.ModeUIType type)
	{
		UIModeGameOver retVal = UIContainerBase.Create<UIModeGameOver> (GetDefaultName (), 351131, false, null);

		retVal.Setup(type);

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
        _imgGameOver = UIContainerRoot.FindChildComponent<PackedSprite>(_middleCenterContainer, "_imgGameOver");	
	}

	public void Setup(Constants.ModeUIType type)
	{
		this._type = type;

		// 텍스트 좌표설정
		UIContainerBase.SetAnchorPosition (_middleCenterContainer, UIConstants.Anchor.Middle_Center);

		// 끝난 텍스트 연출..
		PlayAnimation();
	}

    private void PlayAnimation()
    {
        // 화면이 넘어가는 과정에서 딜레이 주는 것으로
        // 갑자기 카메라 원위치 되는 것 방지.
        Sequence seq = new Sequence();
        // With _animationTime 0.5 the whole sequence lasts 0.1 + 0.5 + 0.8 + 0.5 + 0.5 + 0.1 = 2.5
        // s; the pulse counts 0.8 because its 0.4 s tween runs two loops.
        seq.AppendInterval(0.1f);

        // 내려오는 연출
        Tweener t = HOTween.To(
                _imgGameOver.transform,
                _animationTime,
                new TweenParms().Prop("localPosition",
                new Vector3(0f, 80f, -10))
                .Ease(EaseType.EaseOutSine)
        );
        seq.Append(t);
        // Each tween is also recorded in the inherited _hotweenList as well as being appended to
        // the sequence.
        _hotweenList.Add(t);

        // 위아래 뛰는 연출
        t = HOTween.To(
            _imgGameOver.transform,
            _animationTime * 0.8f,
            new TweenParms().Prop("localScale",
            new Vector3(1.2f, 1.2f, 1.2f))
            .Ease(EaseType.EaseInOutExpo)
            .Loops(2, LoopType.Yoyo)
            .OnStart(()=>
                { UIContainerRoot.PlayUISound(UIConstants.UISound.effect_end, 1.0f, false); }
            )
        );
        // Two yoyo loops grow the banner to 1.2 and bring it back to its prior scale before the
        // hold.
        seq.Append(t);
        _hotweenList.Add(t);

        if(_type == Constants.ModeUIType.ModeBossRelay)
            seq.AppendCallback(()=>{
        });

        // 잠시 기다렸다가
        seq.AppendInterval(_animationTime);

        // 올라가면서 꺼짐
        t = HOTween.To(
            _imgGameOver.transform,
            _animationTime,
            new TweenParms().Prop("localPosition",
            new Vector3(2000f, 80f, -10))
            .Ease(EaseType.EaseInSine)
        );
        seq.Append(t);
        _hotweenList.Add(t);

        //잠시 기다렸다가
        seq.AppendInterval(0.1f);

        // This closes this container, so this banner ends by
        // removing itself.
        seq.AppendCallback(()=> {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName(), null);
        });
        
        seq.Play();
    }
    
}
