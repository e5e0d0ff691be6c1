using UnityEngine;

/************************************************************************************
///@brief FireElementalGlobalState
///@detail global state class of fire elemental monster
*************************************************************************************/
public class FireElementalGlobalState : ElementalBaseGlobalState
{
	//constructor
	/************************************************************************************
	///@brief
	///@param (MonsterRootBase) owner
	///@return none
	///@detail 
	*************************************************************************************/
	public FireElementalGlobalState(MonsterRootBase owner)
		:
			base(owner)
	{
	}
}

/************************************************************************************
///@brief FireElementalStartState
///@detail start state class of fire elemental monster
*************************************************************************************/
public class FireElementalStartState : ElementalBaseStartState
{
	//constructor
	/************************************************************************************
	///@brief
	///@param (MonsterRootBase) owner
	///@return none
	///@detail 
	*************************************************************************************/
	public FireElementalStartState(MonsterRootBase owner)
		:
			base(owner)
	{
	}

	/************************************************************************************
	///@brief
	///@param none
	///@return none
	///@detail 
	*************************************************************************************/
	public override void Enter()
	{
		base.Enter();
	}

	/************************************************************************************
	///@brief
	///@param none
	///@return none
	///@detail 
	*************************************************************************************/
	public override void Update()
	{
		base.Update();
	}
}

/************************************************************************************
///@brief FireElementalIdleState
///@detail idle state class of fire elemental monster
*************************************************************************************/
public class FireElementalIdleState : ElementalBaseIdleState
{
	//constructor
	/************************************************************************************
	///@brief
	///@param (MonsterRootBase) owner
	///@return none
	///@detail 
	*************************************************************************************/
	public FireElementalIdleState(MonsterRootBase owner)
		:
			base(owner)
	{
	}
}

/************************************************************************************
///@brief FireElementalPrepareCombatState
///@detail PrepareCombat state class of fire elemental monster
*************************************************************************************/
public class FireElementalPrepareCombatState : ElementalBasePrepareCombatState
{
	//constructor
	/************************************************************************************
	///@brief
	///@param (MonsterRootBase) owner
	///@return none
	///@detail 
	*************************************************************************************/
	public FireElementalPrepareCombatState(MonsterRootBase owner)
		:
			base(owner)
	{
	}
}

/************************************************************************************
///@brief FireElementalSkill1State
///@detail skill1 state class of fire elemental monster
*************************************************************************************/
public class FireElementalSkill1State : ElementalSkill1State
{
	public FireElementalSkill1State(MonsterRootBase owner)
		:
			base(owner)
	{
	}

}

/************************************************************************************
///@brief FireElementalSkill2State
///@detail skill2 state class of fire elemental monster
*************************************************************************************/
public class FireElementalSkill2State : ElementalSkill2State
{
	/************************************************************************************
	///@brief
	///@param (MonsterRootBase) owner
	///@return none
	///@detail 
	*************************************************************************************/
	public FireElementalSkill2State(MonsterRootBase owner)
		: base(owner)
	{
	
	}
}

/************************************************************************************
///@brief FireElementalSkill3State
///@detail skill3 state class of fire elemental monster
*************************************************************************************/
public class FireElementalSkill3State : ElementalSkill3State
{
	public FireElementalSkill3State(MonsterRootBase owner)
		:
			base(owner)
	{
	}
}

/************************************************************************************
///@brief FireElementalAttackDelayState
///@detail AttackDelay state class of fire elemental monster
*************************************************************************************/
public class FireElementalAttackDelayState : ElementalBaseAttackDelayState
{
	/************************************************************************************
	///@brief
	///@param (MonsterRootBase) owner
	///@return none
	///@detail 
	*************************************************************************************/
	public FireElementalAttackDelayState(MonsterRootBase owner)
		: base(owner)
	{
	}
}

/************************************************************************************
///@brief FireElementalNextActionThinkState
///@detail NextActionThink state class of fire elemental monster
*************************************************************************************/
public class FireElementalNextActionThinkState : ElementalBaseNextActionThinkState
{
	/************************************************************************************
	///@brief
	///@param (MonsterRootBase) owner
	///@return none
	///@detail 
	*************************************************************************************/
	public FireElementalNextActionThinkState(MonsterRootBase owner)
		: base(owner)
	{
	}
}

/************************************************************************************
///@brief FireElementalDieState
///@detail die state class of fire elemental monster
*************************************************************************************/
public class FireElementalDieState : ElementalBaseDieState
{
	/************************************************************************************
	///@brief
	///@param (MonsterRootBase) owner
	///@return none
	///@detail 
	*************************************************************************************/
	public FireElementalDieState(MonsterRootBase owner) : base(owner)
	{
	}
}
/************************************************************************************
///@brief FireElementalIntroState
///@detail Introduce Monsters state class of fire elemental monster
*************************************************************************************/
public class FireElementalIntroState : ElementalBaseIntroState
{
	/************************************************************************************
	///@brief
	///@param (MonsterRootBase) owner
	///@return none
	///@detail 
	*************************************************************************************/
	public FireElementalIntroState(MonsterRootBase owner) : base(owner)
	{
	}

}
