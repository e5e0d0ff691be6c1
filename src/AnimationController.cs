/// <summary>
/// Values shared by the animation controllers: the normal clip speed that the player's attack
/// speed changes are measured against.
/// </summary>
public static class AnimationController
{
	public const float AnimationDefaultSpeed = 1f;
}
