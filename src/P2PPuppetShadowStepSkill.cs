/// <summary>
/// Subclass with only a constructor; all behavior comes from ShadowStepSkill.
/// </summary>
public class P2PPuppetShadowStepSkill : ShadowStepSkill {
	public P2PPuppetShadowStepSkill() { }
}
