/// <summary>
/// Subclass with only a constructor; all behavior comes from ShroudCutterSkill.
/// </summary>
public class P2PPuppetShroudCutterSkill : ShroudCutterSkill {
	public P2PPuppetShroudCutterSkill() { }
}
