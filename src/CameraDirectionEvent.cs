/*
 * Describes one camera direction step: the kind of motion, a target resolved to a Vector3, a move
 * value, a delay, a HOTween ease type and an animation key. The constructor stamps the event as
 * CameraEventType.Direction. TargetInfo subclasses decide how the target becomes a Vector3.
 * Position and look-to read the target transform's world position, rotation reads its Euler
 * angles, and a fixed vector is returned as is.
 */
using UnityEngine;

public class CameraDirectionEvent : CameraEventBase
{
	public enum DirectionType
	{
		None,
		Position,
		Rotation,
		LookTo,
		PlayAnimation,
	}

	public enum TargetType
	{
		TargetObject,
		TargetVector,
		None,
	}

	public DirectionType _DirectionType;
	public TargetInfo _TargetInfo;
	public ChangeValueInfo _MoveValueInfo;
	public float _DelayTime;
	public Holoville.HOTween.EaseType _EasingType;
	/// <summary>
	/// Stays 0 unless a key is passed to the constructor.
	/// </summary>
	public int _animaitionKey;

	public CameraDirectionEvent(DirectionType directionType, TargetInfo targetInfo, ChangeValueInfo moveValueInfo, float delayTime, Holoville.HOTween.EaseType easingType, int animationKey = 0)
	{
		this._cameraEventType = CameraEventType.Direction;
		this._DirectionType = directionType;
		this._TargetInfo = targetInfo;
		this._MoveValueInfo = moveValueInfo;
		this._DelayTime = delayTime;
		this._EasingType = easingType;
		this._animaitionKey = animationKey;
	}

	public class TargetInfo
	{
		public TargetInfo(TargetType targetType, Transform targetObject, Vector3 targetVector)
		{
			this._TargetType = targetType;
			this._TargetObject = targetObject;
			this._TargetVector = targetVector;
		}

		public TargetType _TargetType { get; protected set; }

		public Transform _TargetObject { get; protected set; }

		public Vector3 _TargetVector { get; protected set; }

		/// <summary>
		/// The base class returns the zero vector for every target; only the subclasses read the
		/// object or the vector.
		/// </summary>
		public virtual Vector3 GetTargetValue()
		{
			return new Vector3(0.0f, 0.0f, 0.0f);
		}
	}

	public class PositionTargetInfo : TargetInfo
	{
		public PositionTargetInfo(TargetType targetType, Transform targetObject, Vector3 targetVector) : base(targetType, targetObject, targetVector)
		{
		}

		public override Vector3 GetTargetValue()
		{
			switch (this._TargetType)
			{
				case TargetType.TargetObject:
					{
						// Unity's null check also treats a destroyed Transform as null. In that
						// case, as with TargetType.None, the switch falls through to the zero
						// vector.
						if (this._TargetObject != null)
						{
							return this._TargetObject.transform.position;
						}
					}
					break;
				case TargetType.TargetVector:
					{
						return this._TargetVector;
					}
			}

			return new Vector3(0.0f, 0.0f, 0.0f);
		}
	}

	public class RotationTargetInfo : TargetInfo
	{
		public RotationTargetInfo(TargetType targetType, Transform targetObject, Vector3 targetVector) : base(targetType, targetObject, targetVector)
		{
		}

		public override Vector3 GetTargetValue()
		{
			switch (this._TargetType)
			{
				case TargetType.TargetObject:
					{
						if (this._TargetObject != null)
						{
							// Returns the world rotation as Euler angles in degrees, which Unity
							// gives in the 0 to 360 range.
							return this._TargetObject.transform.rotation.eulerAngles;
						}
					}
					break;
				case TargetType.TargetVector:
					{
						return this._TargetVector;
					}
			}

			return new Vector3(0.0f, 0.0f, 0.0f);
		}
	}

	public class LookToTargetInfo : TargetInfo
	{
		public LookToTargetInfo(TargetType targetType, Transform targetObject, Vector3 targetVector) : base(targetType, targetObject, targetVector)
		{
		}

		public override Vector3 GetTargetValue()
		{
			switch (this._TargetType)
			{
				case TargetType.TargetObject:
					{
						if (this._TargetObject != null)
						{
							// The look-at point is the target's world position, the same value
							// PositionTargetInfo returns.
							return this._TargetObject.transform.position;
						}
					}
					break;
				case TargetType.TargetVector:
					{
						return this._TargetVector;
					}
			}

			return new Vector3(0.0f, 0.0f, 0.0f);
		}
	}

	[System.Serializable]
	public class ChangeValueInfo
	{
		/// <summary>
		/// Stored from the constructor's moveValueType argument.
		/// </summary>
		public bool _IsSpeedBase;
		public float _Value;

		public ChangeValueInfo(bool moveValueType, float value)
		{
			this._IsSpeedBase = moveValueType;
			this._Value = value;
		}
	}
}
