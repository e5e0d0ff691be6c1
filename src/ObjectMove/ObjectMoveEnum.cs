/*
 * Declares the self-movement contract for game objects and the kinds of move it covers. An
 * implementer moves along a direction, toward a position or toward an ObjectBase, rotates toward a
 * position or object, stops, and is advanced through Update, with _IsMoving reporting progress.
 * The MoveType values name these same kinds of move.
 */
namespace ObjectMove
{
    public interface ISelfMove
    {
        bool _IsMoving { get; }

        /// <summary>
        /// The speed is nullable and defaults to null, so callers may omit it and leave the speed
        /// to the implementation.
        /// </summary>
        void MoveToDirectionConstVel(UnityEngine.Vector3 moveDir, float? speed = null);

        void MoveToTargetPositionConstVel(UnityEngine.Vector3 targetPos, float completeDistance, float? speed = null);

        /// <summary>
        /// completeDistance is the distance from the target at which the move is treated as
        /// finished.
        /// </summary>
        void MoveToTargetObject(ObjectBase targetObject, float completeDistance, float? speed = null);

        void MoveToTargetPosition(UnityEngine.Vector3 targetPos, float completeDistance, float? speed = null, bool isLookAt = true);

        /// <summary>
        /// Rotation takes an angular speed and a completeAngle at which the turn counts as done.
        /// </summary>
        void RotateToTargetPosition(UnityEngine.Vector3 targetPos, float angularSpeed, float completeAngle);

        void RotateToTargetObject(ObjectBase targetObject, float angularSpeed, float completeAngle);

        void Stop();

        void Update();
    }

    public enum MoveType
    {
        None,
        MoveToTargetObject,
        MoveToTargetPosition,
        RotateToTargetPosition,
        RotateToTargetObject,
        MoveToDirectionConstVel,
        MoveToPostionConstVel,
    }
}
