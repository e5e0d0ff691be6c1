namespace Constants
{
	/// <summary>
	/// A target a skill holds stiff (hit-stop); Skill keeps a list of them.
	/// </summary>
	public class StiffInfo
	{
	}
}
