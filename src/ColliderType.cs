/// <summary>
/// Collider shapes Capsule at 1 and Box at 2, with None as zero.
/// </summary>
public enum ColliderType
{
	None,
	Capsule,
	Box
}
