/// <summary>
/// Subclass with only a constructor; all behavior comes from SpiralCrashSkill.
/// </summary>
public class P2PPuppetSpiralCrashSkill : SpiralCrashSkill {
	public P2PPuppetSpiralCrashSkill() { }
}
