/*
 * Looks inside an open UI container for a scroll list at a child path, then checks that the entry
 * at a given index exists and, optionally, has a given name. On a match, the entry's transform is
 * stored in _questTriggerParameters and _InTimeChecker starts. Otherwise the parameters stay
 * cleared.
 */
using UnityEngine;
using Constants;

////////////////////////////////////////////////////////////////////////////////////////////////////

public class QuestTriggerCondition_ExistUIScrollSlot : QuestTriggerConditionBase
{
	[SerializeField]
	protected QuestTriggerParameters _questTriggerParameters;

	[SerializeField]
	protected string _targetUIName;

	[SerializeField]
	protected string _scrollPath;

	[SerializeField]
	protected int _index;

	/// <summary>
	/// Left empty, any entry at _index matches; otherwise the entry's GameObject name must equal it
	/// exactly.
	/// </summary>
	[SerializeField]
	protected string _itemName;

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
		if( _questTriggerParameters != null )
		{
			_questTriggerParameters.Clear();
		}
		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( _targetUIName ) == true )
		{
			UIContainerBase targetUI	= SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( _targetUIName );
			// _scrollPath is resolved relative to the container's transform; a null result ends
			// the check.
			Transform uiScrollTransform	= GameUtil.FindChildByPath( targetUI.transform, _scrollPath );
			if( uiScrollTransform != null )
			{
				UIScrollList uiScrollList	= uiScrollTransform.GetComponent<UIScrollList>();
				if( uiScrollList != null )
				{
					// _index is passed straight to GetItem, and the check continues only when an
					// entry comes back.
					IUIListObject listObject	= uiScrollList.GetItem( _index );
					if( listObject != null )
					{
						if( _itemName == string.Empty || listObject.name == _itemName )
						{
							if( _questTriggerParameters != null )
							{
								_questTriggerParameters.SetParameter( listObject.transform );
							}
							_InTimeChecker.Start();
						}
					}
				}
			}
		}
	} // CheckCondition ()
} // QuestTriggerCondition_ExistUIScrollSlot
