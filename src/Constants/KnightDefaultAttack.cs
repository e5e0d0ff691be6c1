namespace Constants
{
public class KnightDefaultAttack
{
	/// <summary>
	/// Short hit-stop given to an object the knight's default attack strikes; the same as the
	/// other classes' default attacks.
	/// </summary>
	public static float ObjectSpasticityTime = 0.08f;
}
}
