/*
 * Completes when a chosen UIButton receives a configured input event. The button is either the
 * first parameter component itself or a child at a path under it. An input delegate on the button
 * wraps each input in a UIInputEvent and sends it to QuestManager. OnMessage then accepts only
 * UIInputEvents for that button with the matching event type. The delegate is removed when this
 * component is destroyed.
 */
using UnityEngine;

public class QuestTriggerCondition_ClickUIButton : QuestTriggerConditionBase
{
	[SerializeField]
	protected QuestTriggerParameters _questTriggerPrameters = null;

	[SerializeField]
	protected string _uiButtonPath = null;

	[SerializeField]
	protected POINTER_INFO.INPUT_EVENT _inputEvent = POINTER_INFO.INPUT_EVENT.TAP;

	protected UIButton _targetButton = null;

	public override void StartProcess()
	{
		SetTargetButton();
	}
	
	protected override void CheckCondition()
	{
		// Lookup is retried on every poll until a button is found, which covers UI that appears
		// after StartProcess.
		if(_targetButton == null)
			SetTargetButton();
	}
	
	private void SetTargetButton()
	{
		if(_questTriggerPrameters == null)
			return;
		
		Component comp = _questTriggerPrameters.GetFirstParameter() as Component;
		if(comp != null)
		{
			if(!string.IsNullOrEmpty(_uiButtonPath))
			{
				_targetButton = GameUtil.GetComponentByPath<UIButton>(comp.transform, _uiButtonPath);
			}
			else
			{
				// With no path, the first parameter must itself be a UIButton; otherwise the cast
				// yields null and nothing is hooked.
				_targetButton = comp as UIButton;
			}
		}

		if(_targetButton != null)
		{
			_targetButton.AddInputDelegate(OnClickButton);
		}
	}
	
	public override bool OnMessage(object sender, BaseEvent evt)
	{
		bool ret = false;

		if(evt == null)
			return ret;

		switch(evt._commonEventType)
		{
		case CommonEventType.UIInputEvent:
		{
			UIInputEvent uiInputEvent = evt as UIInputEvent;
			if(uiInputEvent != null)
			{
				// Events from other buttons, and other input types on this button, leave the
				// checker untouched.
				if(_targetButton != null && _targetButton == uiInputEvent._targetButton)
				{
					if(uiInputEvent._InputEvent == _inputEvent)
					{
						ret = true;
						_InTimeChecker.Start();
					}
				}
			}
		}
			break;

		default:
			break;
		}

		return ret;
	}

	protected void OnClickButton(ref POINTER_INFO prt)
	{
		UIInputEvent evt = new UIInputEvent(_targetButton, prt.evt);
		SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, evt);
	}

	private void OnDestroy()
	{
		OnDestory();
	}

	protected void OnDestory()
	{
		if (_targetButton != null)
			_targetButton.RemoveInputDelegate(OnClickButton);
	}
}
