/// <summary>
/// Subclass with only a constructor; all behavior comes from TrampleSkill.
/// </summary>
public class P2PPuppetTrampleSkill : TrampleSkill {
	public P2PPuppetTrampleSkill() { }
}
