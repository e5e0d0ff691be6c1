using UnityEngine;

/// <summary>
/// What it takes to show one floating combat number later (see CombatValueOrderController and
/// AsyncCreateManager.AddCombatShowInfo): the arguments of UICtnCombatValueBase.Create.
/// </summary>
public class CombalValueShow
{
	public class ShowInfo
	{
		public UICtnCombatValueBase.UIType _UIType;
		public float _LifeTime;
		public ObjectBase _Object;
		public Vector3? _Offset;
		public Vector3? _SpawnPosition;
		public int _Value;
		public UICtnCombatValueBase.MoveType _MoveType;
		public float _PixelDelta;
		public bool _Scale;
		public bool _Shake;
	}
}
