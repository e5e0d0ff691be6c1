/// <summary>
/// Roll skill subclass with only a constructor; all behavior comes from AssassinRollSkill.
/// </summary>
public class P2PPuppetAssassinRollSkill : AssassinRollSkill {
	public P2PPuppetAssassinRollSkill() { }
}
