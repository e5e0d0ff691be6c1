/*
 * Compares the hero's normal level with a threshold, using the operator chosen in _comparisonType,
 * and starts _InTimeChecker when the comparison holds. The threshold is _level, or, when
 * _formulaLevel is positive, a value read through GameDefines.getDataValueToFloat. With no hero,
 * nothing is checked.
 */
using UnityEngine;
using Constants;

////////////////////////////////////////////////////////////////////////////////////////////////////

public class QuestTriggerCondition_HeroLevel : QuestTriggerConditionBase
{
	[SerializeField]
	private int _level;

	[SerializeField]
	private ComparisonType _comparisonType;

	/// <summary>
	/// Zero or less leaves _level as set in the inspector.
	/// </summary>
	[SerializeField]
	private int _formulaLevel;

	////////////////////////////////////////////////////////////////////////////////////////////////////

	protected override void CheckCondition()
	{
		if( SingletonGameObjectBase<CharacterManager>.Instance._Hero != null )
		{
			// The looked-up value is truncated to int and written into _level itself, so it
			// replaces the inspector value for this check and later ones.
			if (_formulaLevel > 0)
				_level = (int)GameDefines.getDataValueToFloat( _formulaLevel );

			switch( _comparisonType )
			{
			// Low and High are strict: with _level 10, level 9 passes Low and 11 passes High,
			// while level 10 passes only Equal, Equal_Low and Equal_High.
			case ComparisonType.Low:
				{
					if( SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel < _level )
					{
						_InTimeChecker.Start();
					}
				}
				break;

			case ComparisonType.Equal:
				{
					if( SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel == _level )
					{
						_InTimeChecker.Start();
					}
				}
				break;

			case ComparisonType.High:
				{
					if( SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel > _level )
					{
						_InTimeChecker.Start();
					}
				}
				break;

			case ComparisonType.Unequal:
				{
					if( SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel != _level )
					{
						_InTimeChecker.Start();
					}
				}
				break;

			case ComparisonType.Equal_Low:
				{
					if( SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel <= _level )
					{
						_InTimeChecker.Start();
					}
				}
				break;

			case ComparisonType.Equal_High:
				{
					if( SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel >= _level )
					{
						_InTimeChecker.Start();
					}
				}
				break;
			}
		} 
	} // CheckCondition ()
} // QuestTriggerCondition_HeroLevel
