/*
 * Tests whether the hero, or spawned world objects with a given code, are present, and records
 * what it finds in _questTriggerParameters. With _IsPlayer set, it stores the hero's _ActorRoot.
 * Otherwise it clears the parameters, asks Constans for the code's category, and looks up either
 * one building or a list of objects through ObjectManager. Each matching spawned object is added
 * as a trigger target, and the timer starts when at least one matched.
 */
using System.Collections.Generic;
using UnityEngine;
using Constants;

////////////////////////////////////////////////////////////////////////////////////////////////////

public class QuestTriggerCondition_ExistObjectBase : QuestTriggerConditionBase
{
	[SerializeField]
	protected QuestTriggerParameters _questTriggerParameters;

	[SerializeField]
	protected int _TargetCode;

	/// <summary>
	/// When true, _TargetCode is ignored and only the hero is checked.
	/// </summary>
	[SerializeField]
	protected bool _IsPlayer;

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
		if( _IsPlayer == true)
		{
            if ( SingletonGameObjectBase<CharacterManager>.Instance._Hero != null && SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null)
            {
                _questTriggerParameters.SetParameter( SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot );
				_InTimeChecker.Start();
			}
		}
		else
		{
			// Clearing first keeps targets from an earlier check out of this one, since the code
			// below only ever adds targets.
			if( _questTriggerParameters != null)
			{
				_questTriggerParameters.Clear();
			}
			// The category decides whether one building or a list of objects is searched.
			CodeTableCategory targetCodeCategory	= Constans.GetCategory( _TargetCode );
			switch( targetCodeCategory )
			{
			case CodeTableCategory.Building:
				{
					BuildingBase building           = SingletonGameObjectBase<ObjectManager>.Instance.FindBuilding( _TargetCode );

					if( building != null && building._IsSpawned == true)
					{
						if( _questTriggerParameters != null)
						{
							_questTriggerParameters.AddTriggerTargetObject( building );
						}
                        _InTimeChecker.Start();                      
					}
				}
				break;

			default:
				{
					List< ObjectBase > objectBaseList	= SingletonGameObjectBase<ObjectManager>.Instance.FindObjectList<ObjectBase>( _TargetCode );
					int spawnedObjectCount				= 0;
					// Example: three objects with the code, one of them not spawned and one a
					// minion actor, give spawnedObjectCount 1 and one added target.
					for( int i = 0; i < objectBaseList.Count; ++i )
					{
						if( objectBaseList[i] != null && objectBaseList[i]._IsSpawned == true )
						{
							Actor actor	= objectBaseList[i] as Actor;
							if( actor != null )
							{
								// Minion actors are skipped: they neither count nor become
								// targets.
								if( actor._IsMinion == false )
								{
									++spawnedObjectCount;
									if( _questTriggerParameters != null )
									{
										_questTriggerParameters.AddTriggerTargetObject( objectBaseList[i] );
									}									
								}
							}
							else
							{
								++spawnedObjectCount;
								if( _questTriggerParameters != null )
								{
									_questTriggerParameters.AddTriggerTargetObject( objectBaseList[i] );
								}
							}
						}
					}

					if( spawnedObjectCount > 0 )
					{
                        _InTimeChecker.Start();
					}
				}
				break;
			}
		}
	} // CheckCondition ()

    /// <summary>
    /// Replaces the matched code; the next CheckCondition uses the new one.
    /// </summary>
    public void SetTartgetObjectCode(  int code )
    {
        _TargetCode = code; 
    }

} // QuestTriggerCondition_ExistObjectBase
