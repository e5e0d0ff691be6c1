/*
 * Defines serializable conditions that are polled through MatchTrigger. The base returns false,
 * and each subclass checks one piece of game state: the current scene type, the current stage and
 * area, a stage's clear record, the selected NPC or an open UI container. A match invokes callBack
 * through CallBack and returns true, though the NPC trigger can return true without the callback.
 * TriggerBase also compares instances by trigger type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TriggerBase : IComparer< TriggerBase >
{
    [SerializeField]
    public TriggerType _TriggerType;
	[SerializeField]
	
	/// 인스턴스 해시 코드 변수
	public int _TriggerInstanceID { get; protected set; }
	
	/// 목표 달성시 Call되는 콜벡
	public System.Action callBack;
	
	public int Compare( TriggerBase x, TriggerBase y )
	{
		return x._TriggerType.CompareTo( y._TriggerType );
	}
	
	/// <summary>
	/// Runs the callback only if one is assigned. Every matching subclass goes through here.
	/// </summary>
	protected void CallBack()
	{
		if ( callBack != null )
			callBack();
	}
	
	/// <summary>
	/// The default never matches; subclasses override it with their own test.
	/// </summary>
	public virtual bool MatchTrigger()
	{
		return false;
	}
}

[System.Serializable]
public class TriggerGetItem : TriggerBase 
{
	[SerializeField]
	
	/// 아이템 Index
	public int	itemIndex;

	[SerializeField]
	
	/// 아이템 갯수
	public int	itemCount;
	
	/// <summary>
	/// No latch is kept, so the callback fires again on every poll while the scene stays BossRaid.
	/// The scene-type triggers below behave the same way.
	/// </summary>
	public override bool MatchTrigger()
	{
		if( SingletonGameObjectBase< SceneManager >.Instance._CurrentSceneType.Equals( SceneType.BossRaid ) )
		{
			CallBack();
			return true;
		}
		else
		{
			return false;
		}
	}
}

[System.Serializable]
public class TriggerGetSkill : TriggerBase
{
	[SerializeField]
	
	///스킬 인덱스
	public int	skillIndex;
	
	public override bool MatchTrigger()
	{
		if( SingletonGameObjectBase< SceneManager >.Instance._CurrentSceneType.Equals( SceneType.BossRaid ) )
		{
			CallBack();
			return true;
		}
		else
		{
			return false;
		}
	}
}

[System.Serializable]
public class TriggerInBossRaidMode : TriggerBase
{
	public override bool MatchTrigger()
	{
		if( SingletonGameObjectBase< SceneManager >.Instance._CurrentSceneType.Equals( SceneType.BossRaid ) )
		{
			CallBack();
			return true;
		}
		else
		{
			return false;
		}
	}
}

[System.Serializable]
public class TriggerInBossRelayMode : TriggerBase
{
	public override bool MatchTrigger()
	{
		
		if( SingletonGameObjectBase< SceneManager >.Instance._CurrentSceneType.Equals( SceneType.ModeBossRelay ) )
		{
			CallBack();
			return true;
		}
		else
		{
			return false;
		}
	}
}

[System.Serializable]
public class TriggerInInfinityMode : TriggerBase
{
	public override bool MatchTrigger()
	{
		if( SingletonGameObjectBase< SceneManager >.Instance._CurrentSceneType.Equals( SceneType.ModeInfinity ) )
		{
			CallBack();
			return true;
		}
		else
		{
			return false;
		}
	}
}

[System.Serializable]
public class TriggerInPvpMode : TriggerBase
{
	public override bool MatchTrigger()
	{
		if( SingletonGameObjectBase< SceneManager >.Instance._CurrentSceneType.Equals( SceneType.PvpField ) )
		{
			CallBack();
			return true;
		}
		else
		{
			return false;
		}
	}
}

[System.Serializable]
public class TriggerInSquare : TriggerBase
{

	/// <summary>
	/// Never matches and never calls the callback.
	/// </summary>
	public override bool MatchTrigger()
	{
		return false;
	}
}

[System.Serializable]
public class TriggerInVillage : TriggerBase
{
	public override bool MatchTrigger()
	{
		
		if( SingletonGameObjectBase< SceneManager >.Instance._CurrentSceneType.Equals( SceneType.MyVillage ) )
		{
			CallBack();
			return true;
		}
		else
		{
			return false;
		}
	}
}

[System.Serializable]
public class TriggerNpcInteraction : TriggerBase
{
	
	/// NPC Object 코드
	[SerializeField]
	public int	objectCode;
	[SerializeField]
	public Constants.InterectionType _interectionType;
	
	/// <summary>
	/// Reads the object currently held by the interaction selecter. With nothing selected, the
	/// trigger does not match.
	/// </summary>
	public override bool MatchTrigger()
	{
		ObjectBase Obj = SingletonGameObjectBase< InterectionObjectSelecter >.Instance.CurrectSelectedObj;
		if ( Obj == null )
		{
			return false;
		}
		
		// Requires an NPC whose object code equals objectCode. Such a match returns true even when
		// _interectionType is not among its possible interactions, but the callback fires only
		// when it is.
		if ( Obj._ForceGroup.Equals( Constants.ForceGroupType.Npc ) )
		{
			if ( Obj._ObjectCode.Equals( objectCode ) )
			{
				List< Constants.InterectionType >  interactionTypes = Obj._ObjectInterectionController.GetPossibleInterectionTypes();

				if( interactionTypes.Contains( _interectionType ) )
				{
					CallBack();
				}

				return true;
			}
		}
		
		return false;
	}
}

[System.Serializable]
public class TriggerTargetDungeon : TriggerBase 
{
	[SerializeField]
	
	///대표 스테이지 인덱스
	public int	areaCode;
	
	[SerializeField]
	
	///타겟 스테이지 코드
	public int	stageCode;
	
	public override bool MatchTrigger()
	{
		// Both the current stage code and the current area code must equal the configured values,
		// so a stage match in another area fails.
		if ( SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode.Equals( stageCode ) )
		{
			if ( SingletonGameObjectBase<StageManager>.Instance.GetCurrentAreaCode().Equals( areaCode ) )
			{
				CallBack();
				return true;
			}
		}
		return false;
	}
} 

[System.Serializable]
public class TriggerTargetDungeonClear : TriggerBase 
{
	[SerializeField]
	
	///대표 스테이지 인덱스
	public int	areaCode;
	
	[SerializeField]
	
	///타겟 스테이지 코드
	public int	stageCode;
	
	[SerializeField]
	
	///타겟 스테이지 클리어 횟수
	public int	stageClearCount;
	
	public override bool MatchTrigger()
	{
		// Looks up the stored clear record for stageCode, not the current stage. It matches when
		// the record exists, the stage maps to an area code above 0, and the clear count reaches
		// stageClearCount, for example 3 clears against a required 3.
		StageInfo info = SingletonGameObjectBase<StageManager>.Instance.FindStageClearInfo( stageCode );
		
		if ( info != null 
			&& SingletonGameObjectBase<StageManager>.Instance.GetAreaCode( stageCode ) > 0 
			&& info.Clear >= stageClearCount )
		{
			CallBack();
			return true;
		}		
		return false;
	}
} 

[System.Serializable]
public class TriggerUiOpen : TriggerBase
{
	[SerializeField]
	public UIConstants.TitleUI uiName;

	public override bool MatchTrigger()
	{
		// The enum value is passed as its name string, so the container has to be registered under
		// exactly that name.
		if ( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(uiName.ToString()) == true )
		{
			CallBack();
			return true;
		}		
		
		return false;
	}
}
