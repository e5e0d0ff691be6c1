/// <summary>
/// Subclass with only a constructor; all behavior comes from IllusionofDeathSkill.
/// </summary>
public class P2PPuppetIllusionofDeathSkill : IllusionofDeathSkill {
	public P2PPuppetIllusionofDeathSkill() { }
}
