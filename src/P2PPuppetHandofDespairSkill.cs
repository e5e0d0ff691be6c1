/// <summary>
/// Subclass with only a constructor; all behavior comes from HandofDespairSkill.
/// </summary>
public class P2PPuppetHandofDespairSkill : HandofDespairSkill {
	public P2PPuppetHandofDespairSkill() { }
}
