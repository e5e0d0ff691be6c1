using UnityEngine;

namespace Constants
{
	/// <summary>
	/// Lets the player turn a camera by dragging one finger sideways. It acts only between Init and
	/// Reset; a new drag starts where the finger first touches.
	/// </summary>
	public class ViewController
	{
		private const float RotateDegreesPerPixel = 0.2f;

		private CameraControllerBase _owner;
		private bool _isDragging;
		private Vector2 _lastPosition;

		public bool _IsInit { get; private set; }

		public ViewController(CameraControllerBase owner)
		{
			_owner = owner;
		}

		public void Init()
		{
			_IsInit = true;
			_isDragging = false;
		}

		public void Reset()
		{
			_IsInit = false;
			_isDragging = false;
		}

		public void HandleUpdate()
		{
			if (!_IsInit || _owner == null)
				return;

			Touch[] touches = Input.touches;
			if (touches.Length != 1)
			{
				_isDragging = false;
				return;
			}

			Vector2 position = touches[0].position;
			if (_isDragging)
			{
				float deltaX = position.x - _lastPosition.x;
				_owner.transform.Rotate(0f, deltaX * RotateDegreesPerPixel, 0f, Space.World);
			}
			_lastPosition = position;
			_isDragging = true;
		}
	}
}
