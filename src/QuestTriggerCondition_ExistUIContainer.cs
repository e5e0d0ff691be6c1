/*
 * Asks UIControlManager whether the UI container named _targetUIName exists and starts
 * _InTimeChecker when the answer matches _isExist. When presence is expected, the container itself
 * is stored in _questTriggerParameters; when absence is expected, the parameters are left empty.
 */
using UnityEngine;
using Constants;

////////////////////////////////////////////////////////////////////////////////////////////////////

public class QuestTriggerCondition_ExistUIContainer : QuestTriggerConditionBase
{
	[SerializeField]
	protected QuestTriggerParameters _questTriggerParameters;

	[SerializeField]
	protected string _targetUIName;

	[SerializeField]
	protected bool _isExist	= true;

	////////////////////////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// 상속받은 클래스와 부모 클래스 각각에서 override된 클래스를 호출해주려면 사용.
	/// </summary>
	public override void StartProcess()
	{

	} // StartProcess ()

	////////////////////////////////////////////////////////////////////////////////////////////////////

	protected override void CheckCondition()
	{
		// Clearing up front means a failed check leaves no container from an earlier pass in the
		// parameters.
		if( _questTriggerParameters != null )
		{
			_questTriggerParameters.Clear();
		}
		if( _isExist == true )
		{
			if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( _targetUIName ) == true )
			{
				// Fetched only after IsExistUIContainer confirmed the name, so the stored
				// parameter is the container found by that name.
				UIContainerBase targetUI	= SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( _targetUIName );

				if( _questTriggerParameters != null )
				{
					_questTriggerParameters.SetParameter( targetUI );
				}

				_InTimeChecker.Start();
			}
		}
		else
		{
			if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( _targetUIName ) == false )
			{
				if( _questTriggerParameters != null )
				{
					_questTriggerParameters.Clear();
				}

				_InTimeChecker.Start();
			}
		}
	} // CheckCondition ()
} // QuestTriggerCondition_ExistUIContainer
