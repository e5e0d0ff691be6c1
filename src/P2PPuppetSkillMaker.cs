/// <summary>
/// Builds a puppet skill for a skill code. It reads the code's "script_name" from the data table,
/// prefixes it with "P2PPuppet", resolves that type by name and creates it, allowing non-public
/// constructors. For example, "QuakeSkill" becomes P2PPuppetQuakeSkill. It returns null when the
/// entry is missing or empty, or when the type cannot be found.
/// </summary>
public class P2PPuppetSkillMaker
{
    //-----------------------------------------------------------------------------------------------
    public static Skill MakeSkillByScript(int skillCode)
    {
        Skill result = default(Skill);

        object value = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skillCode, "script_name");
        if (value == null)
            return null;

        string script = value as string;
        if (string.IsNullOrEmpty(script))
            return null;

        script = "P2PPuppet" + script;
        System.Type scriptType = TypesConstants.GetType(script);
        if (scriptType == null)
            return null;

        value = (Skill)System.Activator.CreateInstance(scriptType, true);
        if (value == null)
            return null;

        result = value as Skill;

        return result;
    }
}
