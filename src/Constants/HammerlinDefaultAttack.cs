using UnityEngine;

namespace Constants
{
	/// <summary>
	/// 해머린 기본 공격 속도 정의
	/// </summary>
	public class HammerlinDefaultAttack 
	{
		/// <summary>
		/// 일반 공격시 카메라 흔들림 진폭
		/// </summary>
		public static float NormalAmp = 0.001f;
		
		/// <summary>
		/// 일반 공격시 카메라 흔들림 시간
		/// </summary>
		public static float NormalTime = 0.05f;


		/// <summary>
		/// 강화된 공격시 카메라 흔들림 진폭
		/// </summary>
		public static float SmashAmp = 0.0025f;
		
		/// <summary>
		/// 강화된 공격시 카메라 흔들림 시간
		/// </summary>
		public static float SmashTime = 0.05f;

		/// <summary>
		/// 해머린 경직 시간
		/// </summary>
		public static float MaxSpasticityTime = 0.08f;


		/// <summary>
		/// 경직되는 몬스터가 있을 시 해머린의 기본 경직 시간
		/// </summary>
		public static float ObjectSpasticityTime = 0.08f;
		
		/// <summary>
		/// 해머린의 적용되는 기본 경직 시간
		/// </summary>
		public static float DefaultSpasticityTime = 0.01f;

		/// <summary>
		/// 해머린 경직 틱
		/// </summary>
		public static float DeltaSpasticityTime = (MaxSpasticityTime - DefaultSpasticityTime) * 0.25f;
	}
}
