/// <summary>
/// Subclass with only a constructor; all behavior comes from ShadowBindSkill.
/// </summary>
public class P2PPuppetShadowBindSkill : ShadowBindSkill {
	public P2PPuppetShadowBindSkill() { }
}
