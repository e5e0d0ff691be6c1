using UnityEngine;

namespace Constants
{
	/// <summary>
	/// Camera offsets from the followed object (or the village camera's position) for each camera
	/// mode.
	/// </summary>
	public static class GameCamera
	{
		public static readonly Vector3 FieldFollowLookAtPos = new Vector3(0f, 11f, -8f);
		public static readonly Vector3 PvPFollowLookAtPos = new Vector3(0f, 13f, -9.5f);
		public static readonly Vector3 BossRaidLookAtPos = new Vector3(0f, 14f, -10f);
		public static readonly Vector3 BossRelayLookAtPos = new Vector3(0f, 12f, -9f);
		public static readonly Vector3 VillageFollowLookAtPos = new Vector3(0f, 9f, -9f);
		public static readonly Vector3 CharacterMaxZoomLookAtPos = new Vector3(0f, 2.5f, -4f);
		public static readonly Vector3 VillageEditorModePos = new Vector3(0f, 30f, -20f);
		public static readonly Vector3 DefaultQuickMoveModeLookAtPos = new Vector3(0f, 15f, -12f);
	}
}
