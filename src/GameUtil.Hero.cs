using System.Collections.Generic;
using UnityEngine;
using Constants;

/// <summary>
/// GameUtil: helpers about the hero of the current character.
/// </summary>
public static partial class GameUtil
{
	/// <summary>
	/// Keeps where the hero stands in its own village, read back by the village on its next load.
	/// </summary>
	public static void SaveMyPosition()
	{
		if (SingletonGameObjectBase<SceneManager>.IsRelease()
			|| SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.MyVillage)
			return;

		if (SingletonGameObjectBase<CharacterManager>.IsRelease())
			return;

		Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
		if (hero == null || hero._ActorRoot == null)
			return;

		Vector3 position = hero._ActorRoot.transform.position;
		PlayerPrefs.SetFloat("MyPosX", position.x);
		PlayerPrefs.SetFloat("MyPosY", position.y);
		PlayerPrefs.SetFloat("MyPosZ", position.z);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The skill whose damage the skill window shows for a class: the hero's learned form of the
	/// skill's line, or the skill itself.
	/// </summary>
	public static int CalSkillCode(HeroClassCode classCode, int skillCode)
	{
		if (SingletonGameObjectBase<CharacterManager>.IsRelease())
			return skillCode;

		Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
		if (hero == null || hero._Info._CharacterClassCode != (int)classCode)
			return skillCode;

		int learned = GetPlayerAlreadyLearnedSkillCode(hero._SkillController.GetActiveSkillList(), skillCode);
		return learned > 0 ? learned : skillCode;
	}

	/// <summary>
	/// Whether a learned skill can be trained one level further: its level is below the hero's
	/// level and the hero has the gold for it (price_gold per level).
	/// </summary>
	public static bool IsPracticeSkill(int skillCode)
	{
		Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
		if (hero == null)
			return false;

		List<CharacterSkill> skills = hero._SkillController.GetActiveSkillList();
		for (int i = 0; i < skills.Count; ++i)
		{
			if (skills[i] == null || skills[i]._Code != skillCode)
				continue;

			int heroLevel = hero._LevelDatas[LevelType.Normal]._CurrentLevel;
			if (skills[i]._Level >= heroLevel)
				return false;

			int price = GetTableDataToInt(skillCode, "price_gold") * skills[i]._Level;
			return hero._Info._Gold._Value >= price;
		}

		return false;
	}

	/// <summary>
	/// Attack of the hero for a PvP match: the middle of its attack range.
	/// </summary>
	public static int GetOffense()
	{
		Player player = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
		return player == null ? 0 : (int)((player._MinNormalAtk + player._MaxNormalAtk) * 0.5f);
	}

	public static int GetDefense()
	{
		Player player = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
		return player == null ? 0 : (int)player.GetStatusValue(ObjectStatusType.Total_Def);
	}
}
