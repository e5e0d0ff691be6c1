/*
 * Counts quest progress from game events. A CompleteContainer holds one CompleteFunctor built from
 * a CompleteCondition. The constructor maps the condition's complete type to a single
 * CommonEventType. InterceptEvent then drops events of other types and events for conditions that
 * are already complete, filters monster kills by code, adds one to _CurrentProgress, lets the
 * condition check itself, and calls _UpdateFunc. Because the event type is fixed at construction,
 * the condition's complete type must already be set when the container is made.
 */
using System;

/// <summary>
/// Ties a quest completion condition to the game event that advances it. Each matching event
/// counts one step of progress; then the update hook runs (the quest list is asked again so the
/// server's count is shown).
/// </summary>
public class CompleteContainer
{
	public class CompleteFunctor
	{
		public CompleteCondition	_Condition			{ get; private set; }
		public CommonEventType		_ReceiveEventType	{ get; private set; }
		/// <summary>
		/// _UpdateFunc is an optional public hook that runs after every counted step. When it is
		/// null, that step is skipped.
		/// </summary>
		public Action				_UpdateFunc;

		public CompleteFunctor(CompleteCondition condition)
		{
			_Condition			= condition;
			// The event type is read once here, so a later change to _CompleteType does not change
			// which events this functor listens to.
			_ReceiveEventType	= GetEventType(condition._CompleteType);
		}

		public void InterceptEvent(BaseEvent evt)
		{
			// Once _IsCompleteCondition is true, further events are ignored, so progress stops
			// growing after completion.
			if (evt == null || _Condition._IsCompleteCondition || evt._commonEventType != _ReceiveEventType)
				return;

			if (!IsTarget(evt))
				return;

			// Every accepted event counts as exactly one step, whatever it carries. For example, a
			// condition needing 5 kills completes after five matching MonsterDie events.
			_Condition._CurrentProgress++;
			_Condition.CheckProgress();

			if (_UpdateFunc != null)
				_UpdateFunc();
		}

		/// <summary>
		/// A monster kill counts only for the condition's monster when it names one.
		/// </summary>
		private bool IsTarget(BaseEvent evt)
		{
			MonsterDieEvent monsterDie = evt as MonsterDieEvent;
			// A _FirstCompleteCode of 0 or less lets any monster count. With code 100, a kill of
			// object 100 counts and a kill of 101 does not. Events that are not monster kills
			// always pass.
			if (monsterDie != null && _Condition._FirstCompleteCode > 0)
				return monsterDie._objectCode == _Condition._FirstCompleteCode;

			return true;
		}

		private static CommonEventType GetEventType(QuestConstants.QuestCompleteType completeType)
		{
			switch (completeType)
			{
				case QuestConstants.QuestCompleteType.Talking_Npc:			return CommonEventType.Talk;
				case QuestConstants.QuestCompleteType.Stage_Clear:			return CommonEventType.LeaveStageEvent;
				case QuestConstants.QuestCompleteType.Kill_Monster:			return CommonEventType.MonsterDie;
				case QuestConstants.QuestCompleteType.Item_Extract_All:		return CommonEventType.ItemExtractAll;
				// All five extract grades share ItemExtractGrade, and IsTarget checks only monster
				// kills. An ItemExtractGrade event therefore advances every grade's condition
				// alike.
				case QuestConstants.QuestCompleteType.Item_Extract_Green:
				case QuestConstants.QuestCompleteType.Item_Extract_Blue:
				case QuestConstants.QuestCompleteType.Item_Extract_Purple:
				case QuestConstants.QuestCompleteType.Item_Extract_Gold:
				case QuestConstants.QuestCompleteType.Item_Extract_Red:		return CommonEventType.ItemExtractGrade;
				case QuestConstants.QuestCompleteType.Item_Levelup:			return CommonEventType.ItemLevelUp;
				case QuestConstants.QuestCompleteType.Item_Evolve_All:
				case QuestConstants.QuestCompleteType.Item_Evolve_B:
				case QuestConstants.QuestCompleteType.Item_Evolve_A:
				case QuestConstants.QuestCompleteType.Item_Evolve_S:
				case QuestConstants.QuestCompleteType.Item_Evolve_SS:
				case QuestConstants.QuestCompleteType.Item_Evolve_SSS:		return CommonEventType.ItemEvolve;
				case QuestConstants.QuestCompleteType.Item_Enchant:			return CommonEventType.ItemEnchant;
				case QuestConstants.QuestCompleteType.Item_OptionChange:	return CommonEventType.ItemOptionChange;
				case QuestConstants.QuestCompleteType.Skill_Levelup:		return CommonEventType.SkillLevelUp;
				case QuestConstants.QuestCompleteType.Skill_Evolve_All:		return CommonEventType.SkillEvolveAll;
				case QuestConstants.QuestCompleteType.Pet_Levelup:			return CommonEventType.PetLevelUp;
				case QuestConstants.QuestCompleteType.Pet_Evolve_All:
				case QuestConstants.QuestCompleteType.Pet_Evolve_Green:
				case QuestConstants.QuestCompleteType.Pet_Evolve_Blue:
				case QuestConstants.QuestCompleteType.Pet_Evolve_Purple:
				case QuestConstants.QuestCompleteType.Pet_Evolve_Orange:	return CommonEventType.PetEvolve;
				case QuestConstants.QuestCompleteType.Pet_Enchant_All:
				case QuestConstants.QuestCompleteType.Pet_Enchant_2:
				case QuestConstants.QuestCompleteType.Pet_Enchant_3:
				case QuestConstants.QuestCompleteType.Pet_Enchant_4:
				case QuestConstants.QuestCompleteType.Pet_Enchant_5:		return CommonEventType.PetEnchant;
				case QuestConstants.QuestCompleteType.Rune_Compose_All:
				case QuestConstants.QuestCompleteType.Rune_Compose_D:
				case QuestConstants.QuestCompleteType.Rune_Compose_C:
				case QuestConstants.QuestCompleteType.Rune_Compose_B:
				case QuestConstants.QuestCompleteType.Rune_Compose_A:
				case QuestConstants.QuestCompleteType.Rune_Compose_S:
				case QuestConstants.QuestCompleteType.Rune_Compose_SS:
				case QuestConstants.QuestCompleteType.Rune_Compose_SSS:		return CommonEventType.RuneCompose;
				case QuestConstants.QuestCompleteType.Play_InfiniteBattel:	return CommonEventType.PlayInfiniteBattle;
				case QuestConstants.QuestCompleteType.Play_BossRelay:		return CommonEventType.PlayBossRelay;
				case QuestConstants.QuestCompleteType.Play_BossRaid:		return CommonEventType.PlayBossRaid;
				case QuestConstants.QuestCompleteType.Play_SyncPvP:			return CommonEventType.PlaySyncPvP;
				case QuestConstants.QuestCompleteType.Play_AsyncPvP_1:
				case QuestConstants.QuestCompleteType.Play_AsyncPvP_2:		return CommonEventType.PlayAsyncPvP;
				case QuestConstants.QuestCompleteType.Play_DailyDungeon:	return CommonEventType.PlayDailyDungeon;
			}
			// Complete types not listed above get None, so such a condition advances only on
			// events whose type is also None.
			return CommonEventType.None;
		}
	}

	public CompleteFunctor _CompleteFunctor { get; private set; }

	public CompleteContainer(CompleteCondition condition)
	{
		// The container creates its functor once, and _CompleteFunctor cannot be replaced from
		// outside.
		_CompleteFunctor = new CompleteFunctor(condition);
	}
}
