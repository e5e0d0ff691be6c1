/*
 * Shows a blinking UI guide over a target taken from the first entry of a quest parameter set,
 * optionally narrowed to a child found by path. Unless a custom size is requested, the guide size
 * is read from that child's sprite or button dimensions. UIGuideBlink.Create is called even when
 * no target resolves, and then gets a null object.
 */
using UnityEngine;

public class QuestTriggerAction_ShowUIGuideBlink : QuestTriggerActionBase
{
	[SerializeField]
	protected QuestTriggerObjectParameters _targetParameter = null;		// 타겟.

	[SerializeField]
	protected Vector3 _offset = Vector3.zero;							// 오프셋.

	[SerializeField]
	protected Vector2 _size = Vector2.zero;								// 크기.

	[SerializeField]
	protected UIGuideBlink.ImgType _imgType;

	[SerializeField]
	protected bool _isUseCustomSize = false;

	[SerializeField]
	protected float _aliveTime = 1.0f;									// 생존 시간.

	[SerializeField]
	protected string _path = "none";

	[SerializeField]
	protected string _uidName = string.Empty;

	protected override void TriggerActionProccess()
	{
		GameObject targetObject = null;

		if (_targetParameter != null)
		{
			Component targetComponent = _targetParameter.GetFirstParameter() as Component;

			if (targetComponent != null)
			{
				targetObject = targetComponent.gameObject;

				// If the path finds no child, the component's own object stays the target and the
				// size is not read at all.
				Transform childTarget = GameUtil.FindChildByPath(targetComponent.transform, _path);
				if (childTarget != null)
				{
					targetObject = childTarget.gameObject;

					// The size is copied only when exactly one of PackedSprite, BTButton or
					// UIButton sits on the child; any other mix, or a zero width or height, keeps
					// the current _size. The copy overwrites the serialized field, so a later run
					// starts from the last size read.
					if (_isUseCustomSize == false)
					{
						PackedSprite sprite = null;
						sprite = sprite = childTarget.GetComponent<PackedSprite>();

						BTButton btButton = childTarget.GetComponent<BTButton>();
						UIButton btuiButton = childTarget.GetComponent<UIButton>();

						if (sprite != null && btButton == null && btuiButton == null)
						{
							if (_path != "_imgCharacterBg" && sprite.width != 0 && sprite.height != 0)		// _imgCharacterBg 는 예외 처리 필요.
								_size = new Vector2(sprite.width, sprite.height);
						}
						else if (sprite == null && btButton != null && btuiButton == null)
						{
							if (btButton.width != 0 && btButton.height != 0)
								_size = new Vector2(btButton.width, btButton.height);
						}
						else if (sprite == null && btButton == null && btuiButton != null)
						{
							if (btuiButton.width != 0 && btuiButton.height != 0)
								_size = new Vector2(btuiButton.width, btuiButton.height);
						}
					}
				}
			}
		}

		// targetObject is null here when the parameter set is missing or its first entry is not a
		// Component.
		UIGuideBlink.Create(_uidName, targetObject, _offset, _size, _aliveTime, _imgType);
	}
}
