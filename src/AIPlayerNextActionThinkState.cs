/*
 * Decides an AI player's next action each time the state is entered. It returns to the user if
 * required; otherwise it picks a usable skill or a plain attack, then either moves into range or
 * starts that action. The pick is kept in fields when the owner is sent to move-to-attack. A later
 * entry therefore reuses the same choice until ResetValue clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

public class AIPlayerNextActionThinkState : AIPlayerStateBase {
	public AIPlayerNextActionThinkState(Player owner):base(owner){}
	
	protected int _pickSkillCode;
	protected float _detectDistance;
	
	protected Constants.ObjectState _pickStateKey = Constants.ObjectState.None;
	
	//같은 어택 거리로
	public int GetAbleSkillCode()
	{
		// Collects every usable skill with a positive required level whose reach covers the
		// target, and returns one at random, or 0 if none fit. Reach defaults to 3. It is read
		// from the third slash-separated ai_skill field only when there are more than six fields.
		int skillCode = 0;
		float targetDistance = (_owner._TargetObject.transform.position - _owner.transform.position).sqrMagnitude;
		
		List<int> tmp = new List<int>();
		
		foreach(Skill skillInfo in _owner._MySkills.Values)
		{
			int needLv = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(skillInfo._MyCode, "need_lv");
			
			if(skillInfo.IsUseAble() && 0 < needLv)
			{
				float f = 3;
				
				string aiSkill = (string)SingletonGameObjectBase<DataTable>.Instance.GetData(skillInfo._MyCode, "ai_skill");
				string[] aiSkills = aiSkill.Split('/');
				
				if(6 < aiSkills.Length)
				{	f = System.Convert.ToSingle(aiSkills[2]);}
				
				
				// Both sides are squared, so a reach of 4 accepts targets up to a squared distance
				// of 16.
				if(f * f >= targetDistance)
				{	tmp.Add(skillInfo._MyCode);	}
			}
		}
		
		if(0 < tmp.Count)
		{	skillCode = tmp[UnityEngine.Random.Range(0, tmp.Count)]; }
		else
		{	skillCode = 0;	}
		
		return skillCode;
	}
	
	#region base method
	override public void Enter()
	{
		if(_owner.ReturnToUser())
		{
			ResetValue();	
			_owner._ThreatLevelList.ClearList();
			_owner.ChangeTarget(null);
			_owner.ChangeState(Constants.ObjectState.ActorMoveToTarget);
			return;
		}
		
		if (_owner._TargetObject != null)
		{
			if (_pickStateKey == Constants.ObjectState.None)
			{
				if (_owner._isAbleSkillAction)
				{
					//어택 사정거리
					 _pickSkillCode = GetAbleSkillCode();
					
					if (_pickSkillCode > 0)
					{
						UISkillBar uiSkillBar = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISkillBar.GetDefaultName()) as UISkillBar;
						
						if(uiSkillBar != null)
						{
							UISkillBar.SkillSlot slot = uiSkillBar.GetSkillSlot(_pickSkillCode);
							
							// A picked skill whose skill bar slot is flagged unusable falls back
							// to a plain attack.
							if(slot != null && slot._isSkillAble == false)
							{	_pickSkillCode = 0;	}
						}
					}
				}	

				if (_pickSkillCode == 0 )
				{
					_pickStateKey = Constants.ObjectState.ActorAttack;
					
					_detectDistance = _owner._DetectAttackRange;
				}
				else
				{
					_pickStateKey = Constants.ObjectState.ActorSkillAction;

					// The skill's AI use range is scaled by 0.01 to match the flat distance it is
					// compared with below.
					_detectDistance = _owner._MySkills[_pickSkillCode]._AiSkillUseRange * .01f;
				}
			}
			
			//target에서 어택 사정거리
			float distance = GameUtil.FlatDistace(_owner.transform.position, _owner._TargetObject.transform.position);
			
			if(_detectDistance < distance)
			{
				_owner.ChangeState(Constants.ObjectState.ActorMoveToAttack, true, _detectDistance);
				return;
			}
			
			if(_pickSkillCode != 0)
			{	
				_owner.SetUsingSkill(_pickSkillCode);
				
				_owner.ResetAutoUseSkillRate();
			}
			
			_owner.ChangeState(_pickStateKey, true, _pickSkillCode);
			ResetValue();
		}
		else
		{
			_owner.ChangeState(Constants.ObjectState.ActorFollowMove);
			ResetValue();
		}
	}
	
	protected void ResetValue()
	{
		_pickStateKey = Constants.ObjectState.None;
		_pickSkillCode = 0;
		_detectDistance = 0f;	
	}
	#endregion
}
