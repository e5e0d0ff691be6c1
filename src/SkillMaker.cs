/*
 * Creates a skill instance from the class name stored in the skill's "script_name" table column.
 * It returns null when that name is missing, empty or not a known type. Init is not called here,
 * so the result still needs Init before use.
 */
using System;
using Global;
public class SkillMaker
{

	#region public zone
	public static Skill MakeSkillByScript(int skillCode)
	{
		Skill tempSkill = null;

		object scriptFileName = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skillCode, "script_name");

        if (scriptFileName == null)
        {
            return null;
        }

		string fileNameString = scriptFileName as string;
		if (string.IsNullOrEmpty(fileNameString))
        {
            return null;
        }

        Type type = TypesConstants.GetType(fileNameString);

        if (type == null)
        {
            return null;
        }

		// Passing true lets Activator use a non-public parameterless constructor.
		scriptFileName = (Skill)Activator.CreateInstance(type, true);

		if (scriptFileName == null)
        {
            return null;
        }

        tempSkill = scriptFileName as Skill;

        return tempSkill;
    }
	#endregion public zone
}
