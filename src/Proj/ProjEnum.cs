/*
 * Projectile enums: type, movement, whether life ends by length or time, whether it counts, and
 * how hits apply.
 */
namespace Proj
{
    public enum Type
    {
        /// <summary>
        /// Type starts at 1, so a default 0 names no member.
        /// </summary>
        Normal = 1,
        Effect,
    }

    public enum MoveType
    {
        None = 0,
        Straight,
        Induce,
    }

    public enum LifeType
    {
        Length = 0,
        Time,
    }

    public enum LifeCountType
    {
        NonCount = 0,
        Count,
    }

    public enum HitType
    {
        Overlap = 0,
        Once,
    }
}
