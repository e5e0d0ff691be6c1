/*
 * Dims the screen with a background and pins chosen transforms to a given z so they stand out from
 * it. At most one instance is used: Create reuses the existing container if there is one. Setup
 * restores any earlier targets, records the original positions of the new ones and lets LateUpdate
 * hold their z at _zPosition every frame. ReleaseFocus puts the targets back and destroys the
 * container, either at once or when the fade ends.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary> 스포트라이트 효과 화면 </summary>
public class UIFocusScreen : UIContainerBase
{
	#region 변수
	protected UIButton _btnBlock;
	protected UIButton _btnBackGround;
	protected Transform[] _targets;
	protected Vector3[] _oriPositions;
	/// <summary>
	/// The z each target is held at; the screen itself sits 10 units further along z.
	/// </summary>
	protected float _zPosition;
	#endregion

	#region 함수
	/// <summary> 대표 정적 함수 처리 </summary>
	public static string GetDefaultName()
	{
		return "UIFocusScreen";
	}

	/// <summary> 생성자 </summary>
	public static UIFocusScreen Create(Transform[] targets, float zPosition, float startAlpha, float endAlpha, float fadeTime, bool isInputBlock)
	{
		UIFocusScreen ret = null;
		// A second Create call reconfigures the existing screen instead of stacking a new one.
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
		{
			ret = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIFocusScreen;
		}

		else
		{
			ret = Create<UIFocusScreen>(GetDefaultName(), 0351118);
		}

		ret.Setup(targets, zPosition, startAlpha, endAlpha, fadeTime, isInputBlock);
		return (ret);
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	/// <summary> 2.Phase 캐싱 시작전 리소스 연산 처리 </summary>
	protected override void _Awake()
	{
	}
	/// <summary> 3.Phase 캐싱 처리 </summary>
	protected override void SetChild()
	{
		_btnBlock			= UIContainerRoot.FindChildComponent<UIButton>(transform, "_btnBlock");
		_btnBackGround		= UIContainerRoot.FindChildComponent<UIButton>(transform, "_btnBackGround");
	}

	/// <summary> 4.Phase 초기세팅 UI구성 </summary>
	protected void Setup(Transform[] targets, float zPosition, float startAlpha, float endAlpha, float fadeTime, bool isInputBlock)
	{
		// 등장
		Open();
		// 이전 타겟 정리
		ReleaseOldTarget();

		// 입력 블록 활성화 결정
		_btnBlock.gameObject.SetActive(isInputBlock);

		// 위치 및 알파값 설정
		_zPosition = zPosition;
		transform.position = new Vector3(0, 0, _zPosition + 10);
		_btnBackGround.SetColor(new Color(1f, 1f, 1f, startAlpha));
		if (fadeTime > 0f)
		{
			// Any fade still running on the background is killed before the new one starts, and
			// each tween is added to _hotweenList.
			HOTween.Kill(_btnBackGround);
			Tweener t1 = HOTween.To(_btnBackGround, fadeTime, new TweenParms().Prop("Color", new Color(1f, 1f, 1f, endAlpha)));
			_hotweenList.Add(t1);
		}

		// 높이 설정이 필요한 타겟 설정
		_targets = targets;
		_oriPositions = new Vector3[_targets.Length];
		for (int i = 0; i < _oriPositions.Length; i++)
		{
			_oriPositions[i] = _targets[i].position;
		}

		// Called directly so the targets move in this frame rather than waiting for Unity's
		// LateUpdate.
		LateUpdate();
	}
	#endregion

	#region 내부 함수
	void LateUpdate()
	{
		if (_targets == null) return;
		Vector3 vtemp;
		for (int i = 0; i < _targets.Length; i++)
		{
			if (_targets[i] != null)
			{
				vtemp			= _targets[i].position;
				vtemp.z			= _zPosition;
				_targets[i].position = vtemp;
			}			
		}
	}

	protected void ReleaseOldTarget()
	{
		if (_targets == null) return;
		for (int i = 0; i < _targets.Length; i++)
		{
			if (_targets[i] != null)
			{
				// The full saved position is restored, so any x or y movement since Setup is
				// reverted too. _targets is then cleared, so later calls do nothing.
				_targets[i].position = _oriPositions[i];
			}
		}

		_targets = null;
	}
	#endregion

	#region 외부 함수
	public void ReleaseFocus(float fadeTime = 0f, float endAlpha = 0f)
	{
		// Targets go back at once, while the background may still fade before the container is
		// destroyed.
		Close();
		ReleaseOldTarget();

		if (fadeTime > 0f)
		{
			HOTween.Kill(_btnBackGround);
			Tweener t1 = HOTween.To(_btnBackGround, fadeTime, new TweenParms().Prop("Color", new Color(1f, 1f, 1f, endAlpha)).OnComplete(CompleteRelease));
			_hotweenList.Add(t1);
		}		

		else CompleteRelease();
	}

	protected void CompleteRelease()
	{
		// A destroyed Unity object compares equal to null, so if the object is gone before the
		// fade completes, the destroy call is skipped.
		if (this != null)
		{
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
		}	
	}
	#endregion
}
