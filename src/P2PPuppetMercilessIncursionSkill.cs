/// <summary>
/// Subclass with only a constructor; all behavior comes from MercilessIncursionSkill.
/// </summary>
public class P2PPuppetMercilessIncursionSkill : MercilessIncursionSkill {
	public P2PPuppetMercilessIncursionSkill() { }
}
